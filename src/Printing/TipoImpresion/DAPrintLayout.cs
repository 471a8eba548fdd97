/*
 * Builds the text blocks drawn on one letter page for one sender and one recipient. The
 * constructor picks a coordinates file and a background image by print type, then loads the
 * PrintingCoords through ManagerDAL. It places every StringPrint at its start point from those
 * coordinates, and after that the blocks can only be read.
 */
using DocumentoAlvevik.DataAccess;
using DocumentoAlvevik.Entities;
using DocumentoAlvevik.Printing.ConfigurationCoords;

namespace DocumentoAlvevik.Printing.TipoImpresion
{
    /// <summary>
    /// What is drawn on the background of one letter. Printer.BuildDocument draws every public
    /// property as a StringPrint, so only the text blocks are properties.
    /// </summary>
    public class DAPrintLayout
    {
        /// <summary>
        /// These are public fields, not properties, so the property-based drawing described on the
        /// class does not treat them as text blocks.
        /// </summary>
        public PrintingCoords printingCoords;
        public string ImageBackground;

        public DAPrintLayout(EnumTipoImpresion tipoImpresion, Remitente remitente, Destinatario destinatario, string printerName)
        {
            // Every value other than Preimpreso, including one outside the enum, falls to the
            // blank-sheet coordinates and background.
            if (tipoImpresion == EnumTipoImpresion.Preimpreso)
            {
                // The coordinates are read from XML on every construction, so a missing or
                // unreadable file throws out of the constructor.
                this.printingCoords = (PrintingCoords)ManagerDAL.Load(GlobalConfiguration.PrintingCoordsPreimpreso, typeof(PrintingCoords));
                this.ImageBackground = GlobalConfiguration.BackgroundFormularioPreimpreso;
            }
            else
            {
                this.printingCoords = (PrintingCoords)ManagerDAL.Load(GlobalConfiguration.PrintingCoordsHojaBlanco, typeof(PrintingCoords));
                this.ImageBackground = GlobalConfiguration.BackgroundHojaBlanco;
            }

            // Must follow the load above, since every start position comes from printingCoords.
            this.BloqueRemitente = this.Bloque(this.printingCoords.RemitenteStart, remitente);
            this.BloqueDestinatario = this.Bloque(this.printingCoords.DestinatarioStart, destinatario);

            this.TipoNroDocumento = new StringPrint();
            this.TipoNroDocumento.StartPosition = this.printingCoords.TipoNroDocumentoStart;
            // The two parts are joined with one space: TipoDocumento "X" and NumeroDocumento "123"
            // give "X 123".
            this.TipoNroDocumento.Strings.Add(remitente.TipoDocumento + " " + remitente.NumeroDocumento);

            this.AclaracionFirmaCargo = new StringPrint();
            this.AclaracionFirmaCargo.StartPosition = this.printingCoords.AclaracionFirmaCargoStart;
            this.AclaracionFirmaCargo.Strings.Add(remitente.AclaracionFirma);
            this.AclaracionFirmaCargo.Strings.Add(remitente.Cargo);
        }

        public StringPrint BloqueRemitente { get; private set; }
        public StringPrint BloqueDestinatario { get; private set; }
        public StringPrint TipoNroDocumento { get; private set; }
        public StringPrint AclaracionFirmaCargo { get; private set; }

        /// <summary>
        /// Name, address, then postal code, locality and province split by tabs into three columns.
        /// </summary>
        private StringPrint Bloque(System.Drawing.Point inicio, Persona persona)
        {
            StringPrint bloque = new StringPrint();
            bloque.StartPosition = inicio;
            bloque.Strings.Add(persona.Nombre);
            bloque.Strings.Add(persona.Domicilio);
            // A null part concatenates as empty, so both tabs stay: CodigoPostal "5000", Localidad
            // "A" and Provincia "B" give "5000\tA\tB".
            bloque.Strings.Add(persona.CodigoPostal + "\t" + persona.Localidad + "\t" + persona.Provincia);
            return bloque;
        }
    }
}
