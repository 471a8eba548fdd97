using System.Drawing;

namespace DocumentoAlvevik.Printing.ConfigurationCoords
{
    /// <summary>
    /// Layout of one print mode, in pixels of its background image: where each text block starts,
    /// where the body goes, and how many body lines fit at each font size.
    /// </summary>
    public class PrintingCoords
    {
        public int MaxLines8pts;
        public int MaxLines10pts;
        public int MaxLines11pts;

        /// <summary>
        /// Distance from one line of a block to the next.
        /// </summary>
        public int Multiplicador;

        /// <summary>
        /// Offsets of the locality and province columns from the postal code.
        /// </summary>
        public int FormularioPreimpresoSeparacion1;
        public int FormularioPreimpresoSeparacion2;

        public int BodyX;
        public int BodyY;

        public Point RemitenteStart;
        public Point DestinatarioStart;
        public Point TipoNroDocumentoStart;
        public Point AclaracionFirmaCargoStart;
    }
}
