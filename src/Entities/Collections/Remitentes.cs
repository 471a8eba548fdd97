using System.Collections.Generic;
using DocumentoAlvevik.DataAccess;

namespace DocumentoAlvevik.Entities.Collections
{
    /// <summary>
    /// Sender list, persisted as a whole to GlobalConfiguration.RemitentesXmlFile.
    /// </summary>
    public class Remitentes : List<Remitente>
    {
        public void Save()
        {
            ManagerDAL.Save(this, GlobalConfiguration.RemitentesXmlFile);
        }

        /// <summary>
        /// Replaces the contents in place, so existing bindings keep this instance.
        /// </summary>
        public Remitentes Load()
        {
            this.Clear();
            this.AddRange((Remitentes)ManagerDAL.Load(GlobalConfiguration.RemitentesXmlFile, typeof(Remitentes)));
            return this;
        }
    }
}
