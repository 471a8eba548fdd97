using System.Windows.Forms;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DocumentoAlvevik.Presentation
{
    /// <summary>
    /// Tipo de Dispositivo de Exportacion
    /// </summary>
    public enum EnumDevice
    {
        /// <summary>
        /// Archivo tipo Pdf
        /// </summary>
        PDF = 0,
        /// <summary>
        /// Impresora
        /// </summary>
        Printer = 1,
    }
}
