using System.Collections.Generic;
using DocumentoAlvevik.DataAccess;

namespace DocumentoAlvevik.Entities.Collections
{
    /// <summary>
    /// Recipient list, persisted as a whole to GlobalConfiguration.DestinatariosXmlFile.
    /// </summary>
    public class Destinatarios : List<Destinatario>
    {
        public void Save()
        {
            ManagerDAL.Save(this, GlobalConfiguration.DestinatariosXmlFile);
        }

        /// <summary>
        /// Replaces the contents in place, so existing bindings keep this instance.
        /// </summary>
        public Destinatarios Load()
        {
            this.Clear();
            this.AddRange((Destinatarios)ManagerDAL.Load(GlobalConfiguration.DestinatariosXmlFile, typeof(Destinatarios)));
            return this;
        }
    }
}
