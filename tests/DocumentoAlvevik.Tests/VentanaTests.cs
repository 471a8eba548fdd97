/*
 * Drives the main window frmPrincipal through its controls, as a user would, and checks the
 * editor, the lists, printing, PDF export and saved letters and templates. Each test starts from
 * one saved sender, two saved recipients and a freshly shown window with print mode 0 selected,
 * and Dispose closes the window afterwards. Text goes in through Escribir, and dialog boxes are
 * answered in order by a Contestador. Reiniciar rebuilds the window from what Program.Inicializar
 * loads, which is how persistence across a restart is tested.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DocumentoAlvevik.Entities;
using DocumentoAlvevik.Printing.TipoImpresion;
using PdfSharp.Pdf.IO;
using Xunit;

namespace DocumentoAlvevik.Tests
{
    public class VentanaTests : IDisposable
    {
        /// <summary>
        /// Replaced on every Reiniciar, so a reference to the form taken earlier would point to a
        /// disposed window.
        /// </summary>
        private frmPrincipal ventana;

        public VentanaTests()
        {
            // The seeded lists are saved as well as added, so a Reiniciar reloads the same sender
            // and recipients from the files.
            Entorno.Preparar();
            GlobalConfiguration.Remitentes.Clear();
            GlobalConfiguration.Remitentes.Add(new Remitente { Nombre = "ESTUDIO GÓMEZ", Domicilio = "BELGRANO 900", CodigoPostal = "5000", Localidad = "CÓRDOBA", Provincia = "CÓRDOBA", TipoDocumento = "DNI", NumeroDocumento = "20123456", AclaracionFirma = "MARÍA GÓMEZ", Cargo = "APODERADA" });
            GlobalConfiguration.Remitentes.Save();
            GlobalConfiguration.Destinatarios.Clear();
            GlobalConfiguration.Destinatarios.Add(new Destinatario { Nombre = "BANCO DEL SUR", Domicilio = "CORRIENTES 1234", CodigoPostal = "1043", Localidad = "CABA", Provincia = "BUENOS AIRES" });
            GlobalConfiguration.Destinatarios.Add(new Destinatario { Nombre = "JUAN PÉREZ", Domicilio = "SAN MARTÍN 55", CodigoPostal = "5500", Localidad = "MENDOZA", Provincia = "MENDOZA" });
            GlobalConfiguration.Destinatarios.Save();
            this.Abrir();
            // Index 0 is the HojaBlanco mode, as the first test checks.
            this.ventana.cmbTipoImpresion.SelectedIndex = 0;
        }

        public void Dispose()
        {
            // xUnit calls this after each test, so every test gets its own window.
            this.ventana.Dispose();
        }

        private void Abrir()
        {
            this.ventana = new frmPrincipal();
            this.ventana.Show();
        }

        /// <summary>
        /// Closes the window and opens it again on what the start loads from the files.
        /// </summary>
        private void Reiniciar()
        {
            this.ventana.Dispose();
            Program.Inicializar();
            this.Abrir();
        }

        private void Escribir(string texto)
        {
            // Setting SelectedText inserts at the caret the way typing does; DoEvents then
            // processes the messages the change queued.
            this.ventana.usrTextEdit.txtTexto.SelectedText = texto;
            Application.DoEvents();
        }

        [Fact]
        public void ModoDeImpresion_HabilitaElEditorYVuelveAlAnteriorSiElTextoNoEntra()
        {
            Assert.True(this.ventana.usrTextEdit.txtTexto.Enabled);
            Assert.Equal(string.Empty, this.ventana.usrTextEdit.txtTexto.Text);
            Assert.Equal(EnumTipoImpresion.HojaBlanco, GlobalConfiguration.CartaDocumento.enumTipoImpresion);

            // 42 lines fit in mode 0 but not in mode 1. Switching raises one message, answered OK,
            // and the combo goes back to index 0 with the mode and the text unchanged.
            this.Escribir(string.Join("\n", Enumerable.Repeat("linea", 42)));
            using (Contestador contestador = new Contestador(DialogResult.OK))
            {
                this.ventana.cmbTipoImpresion.SelectedIndex = 1;
                Assert.Single(contestador.Vistos);
            }

            Assert.Equal(0, this.ventana.cmbTipoImpresion.SelectedIndex);
            Assert.Equal(EnumTipoImpresion.HojaBlanco, GlobalConfiguration.CartaDocumento.enumTipoImpresion);
            Assert.Contains("linea", this.ventana.usrTextEdit.GetTextControl());
            // At font index 0 the same 42 lines leave 13, so that size holds 55 lines; no dialog
            // is expected here.
            this.ventana.cmbTamanioFuente.SelectedIndex = 0;
            Assert.Equal("13", this.ventana.usrTextEdit.txtLeftLinesCount.Text);
        }

        [Fact]
        public void TamanioDeFuente_CadaCambioDejaLasLineasDelCuerpoComoEstaban()
        {
            this.Escribir("Hola mundo");
            // Walks through size changes in both directions; after each one, the single line of
            // text must still be one line.
            foreach (int indice in new[] { 0, 1, 2, 1, 0, 1 })
            {
                this.ventana.cmbTamanioFuente.SelectedIndex = indice;
                Application.DoEvents();
                Assert.Equal(1, this.ventana.usrTextEdit.txtTexto.LineCount);
            }

            Assert.Equal("Hola mundo", this.ventana.usrTextEdit.txtTexto.Text);
            // The loop ends on index 1, where 44 − 1 = 43 lines remain.
            Assert.Equal("43", this.ventana.usrTextEdit.txtLeftLinesCount.Text);
        }

        [Fact]
        public void TamanioDeFuente_SeMideConElLimiteDelNuevoTamanioYVuelveAlAnteriorSiElTextoNoEntra()
        {
            this.Escribir(string.Join("\n", Enumerable.Range(1, 42).Select(i => "l" + i)));
            string texto = this.ventana.usrTextEdit.txtTexto.Text;
            // 42 lines at the starting font index 1 leave 2, so that size holds 44 lines.
            Assert.Equal("2", this.ventana.usrTextEdit.txtLeftLinesCount.Text);

            using (Contestador contestador = new Contestador(DialogResult.OK))
            {
                // Index 2 can't hold the text, so one message is shown and the combo returns to
                // index 1.
                this.ventana.cmbTamanioFuente.SelectedIndex = 2;
                Assert.Single(contestador.Vistos);
            }

            Assert.Equal(1, this.ventana.cmbTamanioFuente.SelectedIndex);
            // \fs22 is the RTF control word for 11-point text. No run of the rejected size may be
            // left, and the plain text and the count stay as they were.
            Assert.DoesNotContain(@"\fs22", this.ventana.usrTextEdit.txtTexto.Rtf);
            Assert.Equal(texto, this.ventana.usrTextEdit.txtTexto.Text);
            Assert.Equal("2", this.ventana.usrTextEdit.txtLeftLinesCount.Text);

            this.ventana.cmbTamanioFuente.SelectedIndex = 0;
            Assert.Equal(0, this.ventana.cmbTamanioFuente.SelectedIndex);
            // \fs16 is 8-point text; at index 0 the 42 lines leave 13.
            Assert.Contains(@"\fs16", this.ventana.usrTextEdit.txtTexto.Rtf);
            Assert.Equal("13", this.ventana.usrTextEdit.txtLeftLinesCount.Text);
        }

        [Fact]
        public void Importar_AgregaALasListasLoQueTraenLasPlanillas()
        {
            File.Copy("Datos/Remitentes.xls", GlobalConfiguration.TargetRemitenteXls, true);
            File.Copy("Datos/Destinatarios.xls", GlobalConfiguration.TargetDestinatarioXls, true);

            this.ventana.btnImportarRemitentes.PerformClick();
            this.ventana.btnImportarDestinatarios.PerformClick();

            // The seeded sender stays at index 0 with the spreadsheet's sender after it, and the 2
            // seeded recipients plus the 2 spreadsheet rows make 4.
            Assert.Equal("ESTUDIO GÓMEZ", ((Remitente)this.ventana.clbRemitentes.Items[1]).Nombre);
            Assert.Equal(4, this.ventana.clbDestinatarios.Items.Count);
        }

        [Fact]
        public void Imprimir_UnTrabajoDeTresHojasOficioPorCarta()
        {
            // The job is looked for as a new PDF file in HOME/PDF. The files already there are
            // listed first, so only a new one counts.
            string carpeta = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(carpeta);
            string[] antes = Directory.GetFiles(carpeta);
            this.Escribir("Por la presente intimo a usted.");
            this.ventana.clbRemitentes.SetItemChecked(0, true);
            this.ventana.clbDestinatarios.SetItemChecked(1, true);

            using (new Contestador(DialogResult.OK, DialogResult.OK))
                this.ventana.btnImprimir.PerformClick();

            string[] nuevos = new string[0];
            // Checks every 500 ms for at most 60 tries, about 30 seconds, and stops as soon as a
            // new file appears. The extra second before opening leaves time for the file to be
            // finished.
            for (int i = 0; i < 60 && nuevos.Length == 0; i++, Thread.Sleep(500))
                nuevos = Directory.GetFiles(carpeta).Except(antes).ToArray();
            Thread.Sleep(1000);
            PdfSharp.Pdf.PdfDocument trabajo = PdfReader.Open(Assert.Single(nuevos), PdfDocumentOpenMode.Import);
            // One sender and one checked recipient make one letter of three 1008-point (14-inch)
            // pages.
            Assert.Equal(3, trabajo.PageCount);
            Assert.Equal(1008, trabajo.Pages[0].Height.Point, 0);
        }

        [Fact]
        public void ExportarPdf_GuardaDondeDiceElDialogo()
        {
            string pdf = Path.Combine(Path.GetTempPath(), "exportada.pdf");
            // Deleting first means a file left by an earlier run can't pass the page check.
            File.Delete(pdf);
            this.Escribir("Por la presente intimo a usted.");
            this.ventana.clbRemitentes.SetItemChecked(0, true);
            this.ventana.clbDestinatarios.SetItemChecked(0, true);

            // The save dialog is answered with this path, and the export must write there.
            using (new Contestador(pdf))
                this.ventana.btnExportarPdf.PerformClick();

            Assert.Equal(3, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
        }

        [Fact]
        public void Imprimir_SinRemitenteMuestraElErrorYNoImprime()
        {
            int antes = Entorno.Trabajos();
            this.Escribir("Texto");
            this.ventana.clbDestinatarios.SetItemChecked(0, true);

            // No sender is checked. Three dialogs are answered OK, and the third entry Contestador
            // records must read "Documento Alvevik".
            using (Contestador contestador = new Contestador(DialogResult.OK, DialogResult.OK, DialogResult.OK))
            {
                this.ventana.btnImprimir.PerformClick();
                Assert.Equal("Documento Alvevik", contestador.Vistos[2]);
            }

            // No job may be added, and the window must stay open.
            Assert.Equal(antes, Entorno.Trabajos());
            Assert.True(this.ventana.Visible);
        }

        [Fact]
        public void GuardarCarta_AlElegirlaTrasReiniciarVuelvenCuerpoRemitenteYDestinatario()
        {
            this.Escribir("Cuerpo de la carta");
            this.ventana.clbRemitentes.SetItemChecked(0, true);
            this.ventana.clbDestinatarios.SetItemChecked(1, true);
            this.ventana.txtNombreCarta.Text = "Reclamo";
            // This list is bound before the restart. Its count must match the collection
            // afterwards, and again after AddNew through its own binding, so the restart must not
            // leave the bound list out of step with GlobalConfiguration.CartaDocumentos.
            ListBox enlazada = new ListBox { BindingContext = new BindingContext(), DataSource = GlobalConfiguration.CartaDocumentos };
            this.ventana.btnGuardarCarta.PerformClick();

            this.Reiniciar();
            Assert.Equal(GlobalConfiguration.CartaDocumentos.Count, enlazada.Items.Count);
            // Choosing the last saved letter must bring back its body and check exactly the sender
            // and the recipient at index 1 that were chosen before saving.
            this.ventana.lstCartas.SelectedIndex = this.ventana.lstCartas.Items.Count - 1;

            // Trailing whitespace is cut because the body comes back through RTF.
            Assert.Equal("Cuerpo de la carta", this.ventana.usrTextEdit.txtTexto.Text.TrimEnd());
            Assert.Equal("ESTUDIO GÓMEZ", ((Remitente)Assert.Single(this.ventana.clbRemitentes.CheckedItems.Cast<object>())).Nombre);
            Assert.Equal("JUAN PÉREZ", ((Destinatario)Assert.Single(this.ventana.clbDestinatarios.CheckedItems.Cast<object>())).Nombre);
            enlazada.BindingContext[GlobalConfiguration.CartaDocumentos].AddNew();
            Assert.Equal(GlobalConfiguration.CartaDocumentos.Count, enlazada.Items.Count);
        }

        [Fact]
        public void ImportarPlantilla_TrasReiniciarAlElegirlaSeCarga()
        {
            string origen = Path.Combine(Path.GetTempPath(), "Intimacion.rtf");
            File.WriteAllText(origen, @"{\rtf1\ansi Texto de la plantilla\par}");

            // Bound before the restart for the same count check as the saved-letters test.
            ListBox enlazada = new ListBox { BindingContext = new BindingContext(), DataSource = GlobalConfiguration.Plantillas };
            using (new Contestador(origen))
                this.ventana.btnImportarPlantilla.PerformClick();
            this.Reiniciar();
            Assert.Equal(GlobalConfiguration.Plantillas.Count, enlazada.Items.Count);
            // The imported template is last in the list. Its name is the file name without
            // extension, its path becomes SelectedTemplateRtf, and its text fills the editor.
            this.ventana.lstPlantillas.SelectedIndex = this.ventana.lstPlantillas.Items.Count - 1;

            Plantilla plantilla = (Plantilla)this.ventana.lstPlantillas.SelectedItem;
            Assert.Equal("Intimacion", plantilla.Nombre);
            Assert.Equal(plantilla.RtfPath, GlobalConfiguration.SelectedTemplateRtf);
            Assert.Equal("Texto de la plantilla", this.ventana.usrTextEdit.txtTexto.Text.TrimEnd());
        }

        [Fact]
        public void ElegirPlantilla_CuentaSusLineasYSiNoEntraMuestraElMensajeUnaVez()
        {
            // Writes two RTF files holding 10 and 60 numbered paragraphs, one line each.
            foreach (int lineas in new[] { 10, 60 })
                File.WriteAllText(Path.Combine(Path.GetTempPath(), lineas + "lineas.rtf"), @"{\rtf1\ansi " + string.Join(@"\par ", Enumerable.Range(1, lineas)) + "}");

            using (new Contestador(Path.Combine(Path.GetTempPath(), "10lineas.rtf")))
                this.ventana.btnImportarPlantilla.PerformClick();
            this.ventana.lstPlantillas.SelectedIndex = this.ventana.lstPlantillas.Items.Count - 1;
            Application.DoEvents();
            Assert.Equal(10, this.ventana.usrTextEdit.txtTexto.LineCount);
            // 10 lines leave 34, which matches the 44-line capacity of the starting font size.
            Assert.Equal("34", this.ventana.usrTextEdit.txtLeftLinesCount.Text);

            // The answers are the 60-line file's path followed by five OKs. While events are
            // pumped for about a second, only two dialogs may appear: the file dialog and a single
            // too-long message.
            using (Contestador contestador = new Contestador(new object[] { Path.Combine(Path.GetTempPath(), "60lineas.rtf") }.Concat(Enumerable.Repeat<object>(DialogResult.OK, 5)).ToArray()))
            {
                this.ventana.btnImportarPlantilla.PerformClick();
                this.ventana.lstPlantillas.SelectedIndex = this.ventana.lstPlantillas.Items.Count - 1;
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.Equal(2, contestador.Vistos.Count);
            }
        }
    }
}
