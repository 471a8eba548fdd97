using System;
using System.Collections.Generic;
using System.ComponentModel;
using DocumentoAlvevik.Entities;

namespace DocumentoAlvevik.Entities.Collections
{
    /// <summary>
    /// Saved letters, kept as one list that serializes to CartasDocumentosXmlFile and can be bound
    /// to a grid through IBindingList.
    /// </summary>
    public class CartaDocumentosSaveAs : List<CartaDocumentoSaveAs>,  IBindingList 
    {
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        /// <summary>
        /// Refills this same instance rather than replacing it, so controls bound to it stay
        /// attached, and ListChanged tells them to read it again. The list is cleared first; if the
        /// stored collection comes back null, AddRange throws and the list stays empty.
        /// </summary>
        public object Load()
        {
            this.Clear();
            this.AddRange((CartaDocumentosSaveAs)DocumentoAlvevik.DataAccess.ManagerDAL.
                Load(GlobalConfiguration.CartasDocumentosXmlFile, typeof(CartaDocumentosSaveAs)));
            if (this.ListChanged != null)
                this.ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            return this;
        }

        /// <summary>
        /// Persists the whole list at once, not single entries.
        /// </summary>
        public void Save()
        {
            
            DocumentoAlvevik.DataAccess.ManagerDAL.
            Save(this, GlobalConfiguration.CartasDocumentosXmlFile);
        }

        #region IBindingList Members

        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public object AddNew()
        {
            CartaDocumentoSaveAs carta = new CartaDocumentoSaveAs();
            this.Add(carta);
            if (this.ListChanged != null)
                this.ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemAdded, this.Count - 1));
            return carta;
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

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            this.sortDirection = direction;
            this.sortProperty = property;
            // Compares the requested property as text, culture-sensitive, with null first, and
            // reverses the order for a descending sort. List.Sort is not stable, so entries with
            // equal values may swap places.
            this.Sort(delegate(CartaDocumentoSaveAs d1, CartaDocumentoSaveAs d2)
            {
                int orden = string.Compare(Convert.ToString(property.GetValue(d1)), Convert.ToString(property.GetValue(d2)));
                return direction == ListSortDirection.Descending ? -orden : orden;
            });
            if (this.ListChanged != null)
                this.ListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return this.sortProperty != null; }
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
            get { return this.sortDirection; }
        }

        public PropertyDescriptor SortProperty
        {
            get { return this.sortProperty; }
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
