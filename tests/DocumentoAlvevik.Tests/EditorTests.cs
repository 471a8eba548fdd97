/*
 * Exercises usrTextEdit inside a shown form. Each test starts from a cleared body in HojaBlanco
 * mode and drives it through its buttons, its context menu items, direct text changes and key
 * events raised through Tecla. The checks cover the 44-line limit, where an addition over the
 * limit is undone or refused with one message. They also cover copy, cut and paste with formatting
 * and caret position, and saving and reopening a body file. Entorno.Preparar runs before each
 * editor is set up.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentoAlvevik.Presentation;
using Xunit;

namespace DocumentoAlvevik.Tests
{
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test and calls Dispose after it, so each test gets
        /// its own window and editor.
        /// </summary>
        private readonly Form ventana = new Form();
        private readonly usrTextEdit editor = new usrTextEdit();

        public EditorTests()
        {
            Entorno.Preparar();
            this.ventana.Controls.Add(this.editor);
            // Showing the window gives the controls handles and makes them visible.
            // Button.PerformClick raises Click only on a button that can be selected.
            this.ventana.Show();
            this.editor.txtTexto.Enabled = true;
            this.editor.Nuevo();
            // Same first steps as the main window's first print-mode choice: enable, Nuevo, then
            // UpdateMaxLines, here with HojaBlanco.
            this.editor.UpdateMaxLines(EnumPrinting.HojaBlanco);
        }

        public void Dispose()
        {
            this.ventana.Dispose();
        }

        /// <summary>
        /// Finds a button among the editor's direct children by name; Single throws when there is
        /// none or more than one.
        /// </summary>
        private void Click(string boton)
        {
            ((Button)this.editor.Controls.Find(boton, false).Single()).PerformClick();
        }

        private void Tecla(KeyEventArgs tecla)
        {
            // Invokes the protected Control.OnKeyDown through reflection on txtTexto. The call is
            // virtual, so any override and the KeyDown handlers run with the given KeyEventArgs,
            // and the caller can read SuppressKeyPress afterwards.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this.editor.txtTexto, new object[] { tecla });
        }

        [Fact]
        public void Escribir_MasLineasQueElLimiteSeDeshaceConElMensaje()
        {
            // Forty-four lines joined by "\n" reach the accepted count, and the counter shows "0"
            // left.
            this.editor.txtTexto.SelectedText = string.Join("\n", Enumerable.Repeat("linea", 44));
            Application.DoEvents();
            Assert.Equal(44, this.editor.txtTexto.LineCount);
            Assert.Equal("0", this.editor.txtLeftLinesCount.Text);

            using (Contestador contestador = new Contestador(DialogResult.OK))
            {
                // One more line would make 45. The text goes back to 44 lines without the new
                // words, and Vistos must hold exactly one entry.
                this.editor.txtTexto.SelectedText = "\nuna de mas";
                Application.DoEvents();
                Assert.Single(contestador.Vistos);
            }
            Assert.Equal(44, this.editor.txtTexto.LineCount);
            Assert.DoesNotContain("una de mas", this.editor.txtTexto.Text);
        }

        [Fact]
        public void NuevaLineaEnElLimite_SeRechazaConElMensaje()
        {
            this.editor.txtTexto.SelectedText = string.Join("\n", Enumerable.Repeat("linea", 44));
            KeyEventArgs enter = new KeyEventArgs(Keys.Enter);

            using (Contestador contestador = new Contestador(DialogResult.OK))
            {
                this.Tecla(enter);
                Application.DoEvents();
                Assert.Single(contestador.Vistos);
            }
            // Enter at 44 lines is refused by setting SuppressKeyPress on the same arguments
            // passed to Tecla.
            Assert.True(enter.SuppressKeyPress);
        }

        [Fact]
        public void Botones_DanFormatoCortanPeganYLimpian()
        {
            this.editor.txtTexto.SelectedText = "Hola";
            this.editor.txtTexto.SelectAll();
            this.Click("btnNegrita");
            this.Click("btnCursiva");
            this.Click("btnSubrayado");
            Assert.Equal(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline, this.editor.txtTexto.SelectionFont.Style);

            this.Click("btnCortar");
            Assert.Equal(string.Empty, this.editor.txtTexto.Text);
            this.Click("btnPegar");
            Assert.Equal("Hola", this.editor.txtTexto.Text.TrimEnd());
            this.editor.txtTexto.SelectAll();
            this.Click("btnCopiar");
            this.editor.txtTexto.Select(4, 0);
            this.Click("btnPegar");
            Assert.Equal("HolaHola", this.editor.txtTexto.Text.TrimEnd());
            this.editor.txtTexto.Select(0, 1);
            // The first character is still bold, so copying and pasting through the buttons keep
            // the formatting.
            Assert.True(this.editor.txtTexto.SelectionFont.Bold);
            // Plain text on the clipboard pastes as well, appended at offset 8.
            Clipboard.SetText("Plano");
            this.editor.txtTexto.Select(8, 0);
            this.Click("btnPegar");
            Assert.Equal("HolaHolaPlano", this.editor.txtTexto.Text.TrimEnd());

            this.Click("btnNuevo");
            Assert.Equal(string.Empty, this.editor.txtTexto.Text);
        }

        [Fact]
        public void Pegar_EnLineaVaciaQueSigueOtraVacia_PegaUnaVezYSigue()
        {
            this.editor.txtTexto.SelectedText = "Hola";
            this.editor.txtTexto.Select(0, 4);
            this.Click("btnNegrita");
            this.Click("btnCopiar");
            this.editor.txtTexto.Select(4, 0);
            this.editor.txtTexto.SelectedText = "\n\n";
            // Offset 5 is the empty second line of "Hola\n\n", which is followed by the empty
            // third line.
            this.editor.txtTexto.Select(5, 0);

            this.Click("btnPegar");
            Application.DoEvents();
            Assert.Equal("Hola\nHola\n", this.editor.txtTexto.Text);
            // Three lines leave 41 of the 44 accepted; after the Ctrl+V below, four lines leave
            // 40.
            Assert.Equal("41", this.editor.txtLeftLinesCount.Text);
            // "Hola" appears exactly twice in the text from GetTextControl, so the paste was not
            // repeated.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(this.editor.GetTextControl(), "Hola").Count);
            this.editor.txtTexto.Select(5, 4);
            Assert.True(this.editor.txtTexto.SelectionFont.Bold);

            this.editor.txtTexto.Select(10, 0);
            this.editor.txtTexto.SelectedText = "\n";
            this.editor.txtTexto.Select(10, 0);
            KeyEventArgs pegar = new KeyEventArgs(Keys.Control | Keys.V);
            this.Tecla(pegar);
            Application.DoEvents();
            Assert.Equal("Hola\nHola\nHola\n", this.editor.txtTexto.Text);
            Assert.Equal("40", this.editor.txtLeftLinesCount.Text);
        }

        [Fact]
        public void CopiarYPegar_DentroDeUnaLineaDejanElTextoEnOrdenYElCursorTrasLoPegado()
        {
            this.editor.txtTexto.SelectedText = "abcdef\nHola";
            this.editor.txtTexto.Select(7, 4);
            this.Click("btnCopiar");
            this.editor.txtTexto.Select(3, 0);
            this.Click("btnPegar");
            Assert.Equal("abcHoladef\nHola", this.editor.txtTexto.Text);
            // The caret ends after the pasted text: 3 + 4 = 7.
            Assert.Equal(7, this.editor.txtTexto.SelectionStart);

            this.editor.txtTexto.Text = "uno\nx\ndos\ntres";
            this.editor.txtTexto.Select(6, 8);
            this.Tecla(new KeyEventArgs(Keys.Control | Keys.C));
            this.editor.txtTexto.Select(4, 0);
            this.Tecla(new KeyEventArgs(Keys.Control | Keys.V));
            // Ctrl+C on "dos\ntres" (offsets 6 to 13) and Ctrl+V before "x" at offset 4 insert
            // eight characters, leaving the caret at 4 + 8 = 12.
            Assert.Equal("uno\ndos\ntresx\ndos\ntres", this.editor.txtTexto.Text);
            Assert.Equal(12, this.editor.txtTexto.SelectionStart);
        }

        [Fact]
        public void Pegar_MasLineasQueElLimiteSeDeshaceConUnMensaje()
        {
            this.editor.txtTexto.SelectedText = "Hola\nHola";
            this.editor.txtTexto.Select(0, 9);
            this.Click("btnCopiar");
            // Forty-two lines of "linea" plus two newlines give 44 lines, the last two empty. The
            // caret at Length - 1 sits on the first empty line, so pasting the two copied lines
            // would make 45.
            string cuerpo = string.Join("\n", Enumerable.Repeat("linea", 42)) + "\n\n";
            this.editor.txtTexto.SelectAll();
            this.editor.txtTexto.SelectedText = cuerpo;
            Application.DoEvents();
            this.editor.txtTexto.Select(cuerpo.Length - 1, 0);

            // Ten OK results and ten rounds of DoEvents with 100 ms sleeps leave time for further
            // messages, yet Vistos must hold exactly one entry and the body must be unchanged.
            using (Contestador contestador = new Contestador(Enumerable.Repeat<object>(DialogResult.OK, 10).ToArray()))
            {
                this.Click("btnPegar");
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Single(contestador.Vistos);
            }
            Assert.Equal(cuerpo, this.editor.txtTexto.Text);
        }

        [Fact]
        public void MenuContextual_CopiaCortaYPega()
        {
            this.editor.txtTexto.SelectedText = "Hola";
            this.editor.txtTexto.SelectAll();
            this.editor.copiarToolStripMenuItem.PerformClick();
            this.editor.txtTexto.Select(4, 0);
            this.editor.pegarToolStripMenuItem.PerformClick();
            Assert.Equal("HolaHola", this.editor.txtTexto.Text.TrimEnd());

            this.editor.txtTexto.Select(0, 4);
            this.editor.cortarToolStripMenuItem.PerformClick();
            Assert.Equal("Hola", this.editor.txtTexto.Text.TrimEnd());
        }

        [Fact]
        public void GuardarYAbrir_PidenElArchivoConSuDialogo()
        {
            string archivo = Path.Combine(Path.GetTempPath(), "cuerpo.rtf");
            // Deleted first, so that File.Exists proves the save wrote the file.
            File.Delete(archivo);
            this.editor.txtTexto.SelectedText = "Cuerpo guardado";

            using (new Contestador(archivo))
                this.Click("btnGuardar");
            Assert.True(File.Exists(archivo));
            this.Click("btnNuevo");
            using (new Contestador(archivo))
                this.Click("btnAbrir");

            Assert.Equal("Cuerpo guardado", this.editor.txtTexto.Text.TrimEnd());
        }
    }
}
