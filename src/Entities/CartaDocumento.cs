/*
 * Holds one letter's data as a plain object that XmlSerializer writes and reads. It carries the
 * letter's name, the display names of its sender and recipient, lists of senders and recipients, a
 * path to the RTF body file, and a print type. Every property reads and writes its backing field
 * directly, with no checks.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace DocumentoAlvevik.Entities
{
    public class CartaDocumento
    {
        private string _nombre;
        private string _nombreRemitente;
        private string _nombreDestinatario;

        /// <summary>
        /// Both lists start empty, so a new instance serializes with no items rather than null. A
        /// setter can still replace either list with null.
        /// </summary>
        private List<Remitente> _remitentes = new List<Remitente>();
        private List<Destinatario> _destinatarios = new List<Destinatario>();
        private string _cuerpoRtfPath;
        /// <summary>
        /// XmlSerializer also writes public fields, so this one is stored as an element under its
        /// own field name.
        /// </summary>
        public Printing.TipoImpresion.EnumTipoImpresion enumTipoImpresion;

        [XmlElement(ElementName="Nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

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

        /// <summary>
        /// XmlElement on a list makes each Remitente its own "Remitentes" element, with no element
        /// wrapping the list.
        /// </summary>
        [XmlElement(ElementName="Remitentes")]
        public List<Remitente> Remitentes
        {
            get { return _remitentes; }
            set { _remitentes = value; }
        }

        [XmlElement(ElementName="Destinatarios")]
        public List<Destinatario> Destinatarios
        {
            get { return _destinatarios; }
            set { _destinatarios = value; }
        }

        [XmlElement(ElementName = "CuerpoRtfPath")]
        public string CuerpoRtfPath
        {
            get { return _cuerpoRtfPath; }
            set { _cuerpoRtfPath = value; }
        }

    }
}
