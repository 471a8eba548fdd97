/*
 * A serializable record of a saved letter. XmlSerializer writes each public property as a child
 * element named by its XmlElement attribute, so renaming a property keeps old files readable while
 * changing an ElementName does not. The sender and recipient are kept twice, as full objects and
 * by name.
 */
using System.Xml.Serialization;

namespace DocumentoAlvevik.Entities
{
    /// <summary>
    /// A saved letter: its name, one sender, one recipient and the RTF file of its body.
    /// </summary>
    public class CartaDocumentoSaveAs
    {
        private string _nombre;
        private string _nombreRemitente;
        private string _nombreDestinatario;
        private Remitente _remitente;
        private Destinatario _destinatario;
        private string _cuerpoRtfPath;

        [XmlElement(ElementName = "Nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        /// <summary>
        /// Copied from Remitente.Nombre when the letter is saved. The saved-letters list re-checks
        /// senders by comparing this text, not the stored object.
        /// </summary>
        [XmlElement(ElementName = "NombreRemitente")]
        public string NombreRemitente
        {
            get { return _nombreRemitente; }
            set { _nombreRemitente = value; }
        }

        [XmlElement(ElementName = "NombreDestinatario")]
        public string NombreDestinatario
        {
            get { return _nombreDestinatario; }
            set { _nombreDestinatario = value; }
        }

        [XmlElement(ElementName = "Remitente")]
        public Remitente Remitente
        {
            get { return _remitente; }
            set { _remitente = value; }
        }

        [XmlElement(ElementName = "Destinatario")]
        public Destinatario Destinatario
        {
            get { return _destinatario; }
            set { _destinatario = value; }
        }

        /// <summary>
        /// Holds only the path of the body's RTF file, not the body itself.
        /// </summary>
        [XmlElement(ElementName = "CuerpoRtfPath")]
        public string CuerpoRtfPath
        {
            get { return _cuerpoRtfPath; }
            set { _cuerpoRtfPath = value; }
        }
    }
}
