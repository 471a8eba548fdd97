using System.Xml.Serialization;

namespace DocumentoAlvevik.Entities
{
    /// <summary>
    /// Body template: a name and the RTF file that holds the body.
    /// </summary>
    public class Plantilla
    {
        private string _nombre;
        private string _rtfPath;

        [XmlElement(ElementName = "Nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        [XmlElement(ElementName = "RtfPath")]
        public string RtfPath
        {
            get { return _rtfPath; }
            set { _rtfPath = value; }
        }
    }
}
