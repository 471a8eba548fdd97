/*
 * Persona holds a postal identity: name, street address, postal code, town and province. Remitente
 * adds a document type and number, a printed name under the signature, and a role. Every property
 * is written as an XML attribute, so each person serializes as a single element. XmlSerializer
 * leaves out an attribute whose value is null.
 */
using System.Xml.Serialization;

namespace DocumentoAlvevik.Entities
{
    public class Persona
    {
        private string _nombre;
        private string _domicilio;
        private string _codigoPostal;
        private string _localidad;
        private string _provincia;

        [XmlAttribute(AttributeName = "Nombre")]
        public string Nombre
        {
            get { return _nombre; }
            set { _nombre = value; }
        }

        [XmlAttribute(AttributeName = "Domicilio")]
        public string Domicilio
        {
            get { return _domicilio; }
            set { _domicilio = value; }
        }

        [XmlAttribute(AttributeName = "CodigoPostal")]
        public string CodigoPostal
        {
            get { return _codigoPostal; }
            set { _codigoPostal = value; }
        }

        [XmlAttribute(AttributeName = "Localidad")]
        public string Localidad
        {
            get { return _localidad; }
            set { _localidad = value; }
        }

        [XmlAttribute(AttributeName = "Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { _provincia = value; }
        }
    }

    /// <summary>
    /// ExcelHelper.ImportRemitentes fills all nine fields, uppercased, with the four added here cut
    /// to 6, 15, 35 and 35 characters. The earlier-version import sets only the five Persona fields
    /// and leaves these four null.
    /// </summary>
    public class Remitente:Persona
    {
        private string _tipoDocumento;
        private string _numeroDocumento;
        private string _aclaracionFirma;
        private string _cargo;

        [XmlAttribute(AttributeName = "TipoDocumento")]
        public string TipoDocumento
        {
            get { return _tipoDocumento; }
            set { _tipoDocumento = value; }
        }

        [XmlAttribute(AttributeName = "NumeroDocumento")]
        public string NumeroDocumento
        {
            get { return _numeroDocumento; }
            set { _numeroDocumento = value; }
        }

        [XmlAttribute(AttributeName = "AclaracionFirma")]
        public string AclaracionFirma
        {
            get { return _aclaracionFirma; }
            set { _aclaracionFirma = value; }
        }

        [XmlAttribute(AttributeName = "Cargo")]
        public string Cargo
        {
            get { return _cargo; }
            set { _cargo = value; }
        }
    }
}
