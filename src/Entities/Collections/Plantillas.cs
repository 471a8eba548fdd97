/*
 * Keeps the list of Plantilla items and exposes it to Windows Forms data binding through
 * IBindingList. Save and Load go through ManagerDAL and the file named by
 * GlobalConfiguration.PlantillasXmlFile. Only Load, AddNew and ApplySort raise ListChanged. Items
 * added or removed through the inherited List methods raise no event, so bound controls see those
 * changes only after the next Reset. Indexing, Find and RemoveSort throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DocumentoAlvevik.Entities;
using DocumentoAlvevik.DataAccess;

namespace DocumentoAlvevik.Entities.Collections
{
    public class Plantillas : List<Plantilla>, IBindingList 
    {
        /// <summary>
        /// Stays null until the first ApplySort, and IsSorted reads it. No method shown here sets
        /// it back to null.
        /// </summary>
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        public void Save()
        {
            // Writes the whole list in one call.
            ManagerDAL.Save(this, GlobalConfiguration.PlantillasXmlFile);
        }

        /// <summary>
        /// Replaces the contents in place rather than creating a new list, so existing bindings
        /// keep this instance, and ListChanged tells them to read it again. Returns this to allow
        /// chaining.
        /// </summary>
        public Plantillas Load()
        {
            this.Clear();
            this.AddRange((Plantillas)ManagerDAL.Load(GlobalConfiguration.PlantillasXmlFile, typeof(Plantillas)));
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            return this;
        }

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public object AddNew()
        {
            Plantilla plantilla = new Plantilla();
            // Add appends at the end, so the new item's index is Count - 1.
            Add(plantilla);
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, Count - 1));
            return plantilla;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        /// <summary>
        /// Sorts by the requested property as text, culture-sensitive, in the requested direction.
        /// The property and direction are stored and reported back through SortProperty and
        /// SortDirection.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            sortDirection = direction;
            sortProperty = property;
            Sort(delegate(DocumentoAlvevik.Entities.Plantilla p1, DocumentoAlvevik.Entities.Plantilla p2)
            {
                // Both values are compared as culture-sensitive text, not as numbers. For example
                // "10" sorts before "9". A null value becomes an empty string and sorts first when
                // ascending.
                int orden = string.Compare(Convert.ToString(property.GetValue(p1)), Convert.ToString(property.GetValue(p2)));
                // Negating the comparison reverses the order without a second comparer. List.Sort
                // is not stable, so items with equal keys may change places.
                return direction == ListSortDirection.Descending ? -orden : orden;
            });
            if (ListChanged != null)
                ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return sortProperty != null; }
        }

        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get { return sortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return sortProperty; }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return true; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        #endregion
    
}
}
