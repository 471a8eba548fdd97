/*
 * Tests Printer's PDF output and its printer path, using the sender and recipient lists held in
 * GlobalConfiguration.CartaDocumento. Those lists are static and shared, so the constructor resets
 * them to one sender and one recipient before each test. The editor's text control supplies the
 * letter body to both Printer methods.
 */
using System.IO;
using DocumentoAlvevik.Core.Printing;
using DocumentoAlvevik.Entities;
using PdfSharp.Pdf.IO;
using Xunit;

namespace DocumentoAlvevik.Tests
{
    public class ImpresionTests
    {
        public ImpresionTests()
        {
            Entorno.Preparar();
            GlobalConfiguration.CartaDocumento.Remitentes.Clear();
            GlobalConfiguration.CartaDocumento.Destinatarios.Clear();
            GlobalConfiguration.CartaDocumento.Remitentes.Add(new Remitente { Nombre = "ESTUDIO GÓMEZ", Domicilio = "BELGRANO 900", CodigoPostal = "5000", Localidad = "CÓRDOBA", Provincia = "CÓRDOBA", TipoDocumento = "DNI", NumeroDocumento = "20123456", AclaracionFirma = "MARÍA GÓMEZ", Cargo = "APODERADA" });
            GlobalConfiguration.CartaDocumento.Destinatarios.Add(new Destinatario { Nombre = "BANCO DEL SUR", Domicilio = "CORRIENTES 1234", CodigoPostal = "1043", Localidad = "CABA", Provincia = "BUENOS AIRES" });
        }

        [Fact]
        public void PrintToPDF_TresPaginasOficioPorCartaUnaCartaPorDestinatario()
        {
            // A second recipient, with a tab inside its address, makes two letters; at three pages
            // each, the PDF must have 6 pages.
            GlobalConfiguration.CartaDocumento.Destinatarios.Add(new Destinatario { Nombre = "JUAN PÉREZ", Domicilio = "SAN MARTÍN\t55", CodigoPostal = "5500", Localidad = "MENDOZA", Provincia = "MENDOZA" });
            usrTextEdit editor = new usrTextEdit();
            editor.SetTextControl("Por la presente intimo a usted a regularizar la deuda.");
            // Backslashes are turned into forward slashes before the file name is joined on.
            string pdf = Path.Combine(GlobalConfiguration.TempPath.Replace('\\', '/'), "carta.pdf");

            Printer.PrintToPDF(editor.GetTextControl(), pdf);

            PdfSharp.Pdf.PdfDocument documento = PdfReader.Open(pdf, PdfDocumentOpenMode.Import);
            Assert.Equal(6, documento.PageCount);
            // The last page must be 1008 points tall, which is 14 inches at 72 points per inch;
            // the last argument compares to 0 decimal places.
            Assert.Equal(1008, documento.Pages[5].Height.Point, 0);
        }

        [Fact]
        public void PrintToPrinter_CancelarElAvisoNoImprimeNada()
        {
            int antes = Entorno.Trabajos();
            // The dialogs are answered OK and then Cancel. Exactly two must appear, and the count
            // of print jobs must stay as it was.
            using (Contestador contestador = new Contestador(System.Windows.Forms.DialogResult.OK, System.Windows.Forms.DialogResult.Cancel))
            {
                Printer.PrintToPrinter(new usrTextEdit().GetTextControl());
                Assert.Equal(2, contestador.Vistos.Count);
            }
            Assert.Equal(antes, Entorno.Trabajos());
        }
    }
}
