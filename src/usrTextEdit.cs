/*
 * A user control around a TextBoxEx editor with buttons for bold, italic, underline, copy, cut,
 * paste and RTF files, which keeps the text within a line limit for printing. LoadCoords reads two
 * PrintingCoords once. The UpdateMaxLines overloads choose TotalMaxLines from the print mode and
 * font size. IsMaxLenghtReached compares the editor's LineCount with that limit: over the limit it
 * warns and undoes, otherwise it shows the remaining lines and clears undo. Edits reach that check
 * through TextChanged, deferred with BeginInvoke. Enter is refused in KeyDown. ChangeFontSize
 * rewrites the RTF sizes and puts them back when the limit fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DocumentoAlvevik.Presentation;
using DocumentoAlvevik.DataAccess;
using DocumentoAlvevik.Printing.ConfigurationCoords;
using Itenso.Rtf.Support;
using System.Drawing.Printing;

namespace DocumentoAlvevik
{   
    public class usrTextEdit : UserControl
    {
        /// <summary>
        /// Both stay null until LoadCoords fills them on the first UpdateMaxLines call.
        /// </summary>
        private PrintingCoords printingCoordsPreimpreso;
        private PrintingCoords printingCoordsHojaBlanco;

        /// <summary>
        /// Starts at 1, so before any UpdateMaxLines call Enter is refused on the first line and
        /// any second line fails the check.
        /// </summary>
        private int TotalMaxLines = 1;
        /// <summary>
        /// Only IsMaxLenghtReached writes this and LeftLinesCount; LeftLinesCount is what
        /// txtLeftLinesCount shows.
        /// </summary>
        private int UsedLinesCount;
        private int LeftLinesCount;

        /// <summary>
        /// Each UpdateMaxLines overload tests the other's value against none and fills in a default
        /// before choosing the limit.
        /// </summary>
        EnumPrinting selectedPrinting;
        EnumFontSize selectedFontSize;

        /// <summary>
        /// True only while ChangeFontSize rewrites the RTF, so txtTexto_TextChanged skips the check
        /// for those intermediate texts.
        /// </summary>
        public bool flagChangeFontSize = false;

        private System.ComponentModel.IContainer components;

        //Buffer del textBox
        private static System.Windows.Forms.Keys lastKey;

        /// <summary>
        /// Static, so one flag serves every instance. txtTexto_KeyDown sets it when V comes right
        /// after a Ctrl key press.
        /// </summary>
        public static bool IsPasted = false;

        public usrTextEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// SelectionAlignment acts on the selected paragraphs, so the whole text is selected to
        /// justify it all and then deselected.
        /// </summary>
        private void usrTextEdit_Load(object sender, EventArgs e)
        {
            this.txtTexto.SelectAll();
            this.txtTexto.SelectionAlignment = TextAlign.Justify;
            this.txtTexto.DeselectAll();
        }

        private void btnNegrita_Click(object sender, EventArgs e)
        {
            this.Negrita();
        }

        private void btnCursiva_Click(object sender, EventArgs e)
        {
            this.Cursiva();
        }

        private void btnSubrayado_Click(object sender, EventArgs e)
        {
            this.Subrayado();
        }

        private void btnCopiar_Click(object sender, EventArgs e)
        {

            this.Copiar();

        }

        private void btnPegar_Click(object sender, EventArgs e)
        {

            this.Pegar();

        }

        private void btnCortar_Click(object sender, EventArgs e)
        {

            this.Cortar();

        }

        private void btnGuardar_Click(object sender, EventArgs e)
        {
            this.Guardar();
        }

        private void btnAbrir_Click(object sender, EventArgs e)
        {
            this.Abrir();
        }

        private void btnNuevo_Click(object sender, EventArgs e)
        {
            this.Nuevo();
        }

        /// <summary>
        /// Setting the hidden txtPath opens that file. Clearing it, as Nuevo does, opens nothing
        /// because empty text is skipped.
        /// </summary>
        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            if (this.txtPath.Text != string.Empty)
            {
                this.Abrir(this.txtPath.Text);
            }
        }

        public void Negrita()
        {
            this.Formatear('N');
        }

        public void Cursiva()
        {
            this.Formatear('C');
        }

        public void Subrayado()
        {
            this.Formatear('S');
        }

        /// <summary>
        /// Toggles one style, named by 'N', 'C' or 'S', on the selection and keeps the other two.
        /// For example, Bold|Underline with 'S' gives Bold, and Bold|Italic|Underline with 'N'
        /// gives Italic|Underline. A style that is not set is added to the current ones. Any other
        /// letter leaves styleAux at Regular and clears all three styles.
        /// </summary>
        public void Formatear(char tipo)
        {
            System.Drawing.Font oFontActual = txtTexto.SelectionFont;
            FontStyle totalStyle = oFontActual != null ? oFontActual.Style : FontStyle.Regular;
            //la comparación con null es útil cuando no hay texto
            //seleccionado y el font del próximo caracter ingresado
            //no se ha definido

            FontStyle styleAux = FontStyle.Regular;
            // SelectionFont is null when the selection mixes fonts; then styleAux stays Regular,
            // but nothing is applied below.
            if (txtTexto.SelectionFont != null)
            {
                    if (tipo == 'S')
                    {
                        if (txtTexto.SelectionFont.Underline)
                        {
                            if ((txtTexto.SelectionFont.Underline) && (txtTexto.SelectionFont.Bold))
                            {
                                if ((txtTexto.SelectionFont.Underline) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Italic))
                                    styleAux = FontStyle.Bold | FontStyle.Italic;
                                else
                                    styleAux = FontStyle.Bold;
                            }
                            else if ((txtTexto.SelectionFont.Underline) && (txtTexto.SelectionFont.Italic))
                            {
                                if ((txtTexto.SelectionFont.Underline) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Italic))
                                    styleAux = FontStyle.Bold | FontStyle.Italic;
                                else
                                    styleAux = FontStyle.Italic;
                            }
                            else
                            {
                                // Underline alone is turned off, which leaves Regular.
                                styleAux = FontStyle.Regular;
                            }
                        }
                        else
                        {
                            // A missing style is added, for example Italic with 'S' becomes
                            // Italic|Underline.
                            styleAux = totalStyle | FontStyle.Underline;
                        }
                    }

                    if (tipo == 'C')
                    {
                        if (txtTexto.SelectionFont.Italic)
                        {
                            if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold))
                            {
                                if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                    styleAux = FontStyle.Bold | FontStyle.Underline;
                                else
                                    styleAux = FontStyle.Bold;
                            }
                            else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Underline))
                            {
                                if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                    styleAux = FontStyle.Bold | FontStyle.Underline;
                                else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold))
                                    styleAux = FontStyle.Bold;
                                else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Underline))
                                    styleAux = FontStyle.Underline;
                                else
                                    styleAux = FontStyle.Regular;
                            }
                            else
                            {
                                styleAux = FontStyle.Regular;
                            }
                        }
                        else
                        {
                            styleAux = totalStyle | FontStyle.Italic;
                        }
                    }

                    if (tipo == 'N')
                    {
                        if (txtTexto.SelectionFont.Bold)
                        {
                            if ((txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Italic))
                            {
                                if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                    styleAux = FontStyle.Italic | FontStyle.Underline;
                                else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold))
                                    styleAux = FontStyle.Italic;
                                else if ((txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                    styleAux = FontStyle.Underline;
                                else
                                    styleAux = FontStyle.Regular;
                            }
                            else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                styleAux = FontStyle.Italic | FontStyle.Underline;
                            else if ((txtTexto.SelectionFont.Italic) && (txtTexto.SelectionFont.Bold))
                                styleAux = FontStyle.Italic;
                            else if ((txtTexto.SelectionFont.Bold) && (txtTexto.SelectionFont.Underline))
                                styleAux = FontStyle.Underline;
                            else
                                styleAux = FontStyle.Regular;

                        }
                        else
                        {
                            styleAux = totalStyle | FontStyle.Bold;
                        }
                    }
                }
            
            // definir en el control la fuente seleccionada
            if (oFontActual != null)
                txtTexto.SelectionFont = new System.Drawing.Font(oFontActual.FontFamily, oFontActual.Size, styleAux);
        }

        public void Nuevo()
        {
            // Clear raises TextChanged, so the line check runs on the empty text while the editor
            // is enabled.
            this.txtTexto.Clear();
            this.txtTexto.SelectAll();
            this.txtTexto.SelectionAlignment = TextAlign.Justify;
            this.txtTexto.DeselectAll();
            this.txtPath.Clear();
        }

        /// <summary>
        /// The file goes through TextBoxEx.LoadFile, so the loaded text is checked against the line
        /// limit like an edit. A read error is shown as a message, not thrown.
        /// </summary>
        public void Abrir(string path)
        {
            try
            {
                this.txtTexto.LoadFile(path, RichTextBoxStreamType.RichText);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
            }
        }

        public void Abrir()
        {
            // RestoreDirectory puts the working directory back after the dialog closes. A
            // cancelled dialog changes nothing.
            OpenFileDialog of = new OpenFileDialog();
            of.InitialDirectory = "c:\\";
            of.Filter = "RTF Documents (*.rtf)|*.rtf";
            of.RestoreDirectory = true;
            if (of.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    this.txtTexto.LoadFile(of.FileName, RichTextBoxStreamType.RichText);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        public void Guardar(string path)
        {
            // Unlike Abrir, write errors are not caught and reach the caller.
            this.txtTexto.SaveFile(path, RichTextBoxStreamType.RichText);
        }

        public void Guardar()
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.Filter = "RTF Documents (*.rtf)|*.rtf";
            sf.RestoreDirectory = true;
            if (sf.ShowDialog() != DialogResult.OK)
                return;
            this.txtTexto.SaveFile(sf.FileName, RichTextBoxStreamType.RichText);
        }

        public void Copiar()
        {

            // Only the RTF format is placed on the clipboard, taken from TextBoxEx.SelectedRtf,
            // which drops Mono's extra final \par.
            Clipboard.SetText(this.txtTexto.SelectedRtf, TextDataFormat.Rtf);

        }

        public void Cortar()
        {
            Clipboard.SetText(this.txtTexto.SelectedRtf, TextDataFormat.Rtf);
            // Clearing the selection raises TextChanged, so the line check runs after a cut.
            this.txtTexto.SelectedText = "";

        }

        /// <summary>
        /// RTF \fs values are in half-points: fs16 is 8 pt, fs20 is 10 pt and fs22 is 11 pt. Both
        /// other sizes are rewritten to the target. Returns true when the text fits the new size's
        /// line limit; otherwise the original RTF is restored and it returns false.
        /// </summary>
        public bool ChangeFontSize(EnumFontSize size)
        {
            // Taken before the flag and the rewrites, so a refused size can put back exactly this
            // text.
            string rtfBackup = this.txtTexto.Rtf;
            // Set before the first Rtf assignment; each assignment raises TextChanged, and the
            // flag makes txtTexto_TextChanged ignore it.
            flagChangeFontSize=true;
            switch (size)
            {
                case EnumFontSize.pts8:
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs20", "fs16");
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs22", "fs16");
                    break;
                case EnumFontSize.pts10:
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs16", "fs20");
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs22", "fs20");
                    break;
                case EnumFontSize.pts11:
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs16", "fs22");
                    this.txtTexto.Rtf = this.txtTexto.Rtf.Replace("fs20", "fs22");
                    break;
            }
            // The rewritten text is checked against the new size's limit, since a larger font
            // wraps into more lines. A refused size puts back the text, the limit and the size.
            int TotalMaxLinesLastValue = TotalMaxLines;
            EnumFontSize fontSizeLastValue = this.selectedFontSize;
            // ret is true when the size is refused. On a refusal IsMaxLenghtReached has already
            // warned and called Undo. The backup assignment below then fixes the text whatever
            // Undo left.
            bool ret = !this.UpdateMaxLines(size);
            if (ret) 
            { 
                this.txtTexto.Rtf = rtfBackup; 
                TotalMaxLines = TotalMaxLinesLastValue;
                this.selectedFontSize = fontSizeLastValue;
            }

            // Cleared only after the restore, so the restore's TextChanged is also skipped.
            flagChangeFontSize = false;
            return !ret;
        }

        public void Pegar()
        {
            // Text without RTF, from another program, is pasted as it is.
            if (!Clipboard.ContainsText(TextDataFormat.Rtf))
            {
                this.txtTexto.Paste();
                return;
            }
            TextBoxEx TEClipTemp = new TextBoxEx();
            // The clipboard RTF goes through a temporary TextBoxEx. Its Rtf setter parses it, and
            // its getter returns it as that control writes it, under Mono without the trailing
            // \par, before it is inserted.
            TEClipTemp.Rtf = Clipboard.GetText(TextDataFormat.Rtf);
            this.txtTexto.SelectedRtf = TEClipTemp.Rtf;
            // The temporary control is disposed here, after its RTF has been copied into txtTexto.
            TEClipTemp.Dispose();
        }

        public string GetTextControl() { 
            // Leaves the whole text selected.
            this.txtTexto.SelectAll();
            return this.txtTexto.SelectedRtf; 
        }

        /// <summary>
        /// Sets plain text, so any formatting is lost.
        /// </summary>
        public void SetTextControl(string text) { this.txtTexto.Text = text; }

        /// <summary>
        /// Sets the limit for a print mode using the current font size, or 10 pt if none is set
        /// yet. If the text already exceeds the new limit, the previous limit and print mode are
        /// kept and it returns false.
        /// </summary>
        public bool UpdateMaxLines(EnumPrinting tipoImpresion)
        {
            // Must run first, since the switch below reads both PrintingCoords.
            LoadCoords();
            int TotalMaxLinesLastValue = TotalMaxLines;
            EnumPrinting printingLastValue = this.selectedPrinting;

            // With no size chosen yet, 10 pt is used and kept, even if the new mode is refused
            // below.
            if (this.selectedFontSize == EnumFontSize.none)
            {
                this.selectedFontSize = EnumFontSize.pts10;
            }

            // Set before the check so IsMaxLenghtReached sees the new mode. The previous value
            // saved above is put back on a refusal.
            this.selectedPrinting = tipoImpresion;

            switch (this.selectedFontSize)
            {
                case EnumFontSize.pts8:
                    switch (tipoImpresion)
                    {
                        case EnumPrinting.HojaBlanco:
                            // A print mode other than HojaBlanco or PreImpreso leaves
                            // TotalMaxLines as it was.
                            TotalMaxLines = printingCoordsHojaBlanco.MaxLines8pts;
                            break;
                        case EnumPrinting.PreImpreso:
                            TotalMaxLines = printingCoordsPreimpreso.MaxLines8pts;
                            break;
                    } 
                    break;
                case EnumFontSize.pts10: 
                    switch (tipoImpresion)
                    {
                        case EnumPrinting.HojaBlanco:
                            TotalMaxLines = printingCoordsHojaBlanco.MaxLines10pts;
                            break;
                        case EnumPrinting.PreImpreso:
                            TotalMaxLines = printingCoordsPreimpreso.MaxLines10pts;
                            break;
                    } 
                    break;
                case EnumFontSize.pts11:
                    switch (tipoImpresion)
                    {
                        case EnumPrinting.HojaBlanco:
                            TotalMaxLines = printingCoordsHojaBlanco.MaxLines11pts;
                            break;
                        case EnumPrinting.PreImpreso:
                            TotalMaxLines = printingCoordsPreimpreso.MaxLines11pts;
                            break;
                    } 
                    break;
            }

            // Besides testing the limit, the check shows a message and undoes on failure, or
            // updates the remaining-lines label on success.
            if (IsMaxLenghtReached())
            {
                TotalMaxLines = TotalMaxLinesLastValue;
                this.selectedPrinting = printingLastValue;
                return false;
            }
            else
                return true;
        }

        private void LoadCoords()
        {
            // Both files are read together, once, the first time either field is needed.
            if (printingCoordsPreimpreso == null && printingCoordsHojaBlanco == null)
            {
                printingCoordsPreimpreso = (PrintingCoords)ManagerDAL.Load(GlobalConfiguration.PrintingCoordsPreimpreso, typeof(PrintingCoords));
                printingCoordsHojaBlanco = (PrintingCoords)ManagerDAL.Load(GlobalConfiguration.PrintingCoordsHojaBlanco, typeof(PrintingCoords));
            }
        }

        /// <summary>
        /// Same as the print-mode overload, but keyed on the font size. It defaults the print mode
        /// to HojaBlanco. Returns false when the text exceeds the new limit; the caller puts back
        /// what it changed.
        /// </summary>
        public bool UpdateMaxLines(EnumFontSize fontSize)
        {
            LoadCoords();
            // With no print mode chosen yet, HojaBlanco is used and kept.
            if (this.selectedPrinting == EnumPrinting.none)
            {
                this.selectedPrinting = EnumPrinting.HojaBlanco;
            }

            // Not restored here on a refusal; ChangeFontSize, the caller shown, restores it.
            this.selectedFontSize = fontSize;

            switch (this.selectedPrinting)
            {
                case EnumPrinting.HojaBlanco:
                    switch (fontSize)
                    {
                        case EnumFontSize.pts8: TotalMaxLines = printingCoordsHojaBlanco.MaxLines8pts; break;
                        case EnumFontSize.pts10: TotalMaxLines = printingCoordsHojaBlanco.MaxLines10pts; break;
                        case EnumFontSize.pts11: TotalMaxLines = printingCoordsHojaBlanco.MaxLines11pts; break;
                    }
                    break;
                case EnumPrinting.PreImpreso:
                    switch (fontSize)
                    {
                        case EnumFontSize.pts8: TotalMaxLines = printingCoordsPreimpreso.MaxLines8pts; break;
                        case EnumFontSize.pts10: TotalMaxLines = printingCoordsPreimpreso.MaxLines10pts; break;
                        case EnumFontSize.pts11: TotalMaxLines = printingCoordsPreimpreso.MaxLines11pts; break;
                    }
                    break;
            }

            // Returns false when over the limit, after the warning and the Undo inside
            // IsMaxLenghtReached.
            return !this.IsMaxLenghtReached();
        }

        /// <summary>
        /// Returns true when the text has more lines than TotalMaxLines. LineCount counts lines as
        /// laid out in the control, so wrapped lines count too. For example, with a limit of 20 and
        /// 21 lines, 20 - 21 = -1 is below zero: it warns, undoes and returns true. With 18 lines,
        /// 2 is shown as remaining.
        /// </summary>
        public bool IsMaxLenghtReached()
        {
            this.UsedLinesCount = this.txtTexto.LineCount;

            if ((TotalMaxLines - UsedLinesCount) < 0)
            {
                MessageBox.Show("El cuerpo de la Carta Documento no puede superar las " + TotalMaxLines + " líneas.");
                // Takes back the last edit; after a paste under Mono, TextBoxEx restores the whole
                // pre-paste RTF. The Undo raises TextChanged, so the result is checked again.
                this.txtTexto.Undo();
                this.txtTexto.Refresh();
                return true;
            }

            LeftLinesCount = TotalMaxLines - UsedLinesCount;

            txtLeftLinesCount.Text = LeftLinesCount.ToString();
            // Each accepted state becomes the undo floor, so a later Undo cannot return to text
            // that was already checked. It also drops TextBoxEx's saved pre-paste RTF.
            txtTexto.ClearUndo();

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.menuCopyPasteCut = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copiarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cortarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pegarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txtLeftLinesCount = new System.Windows.Forms.Label();
            this.txtTexto = new DocumentoAlvevik.Presentation.TextBoxEx();
            this.btnNegrita = new System.Windows.Forms.Button();
            this.btnCursiva = new System.Windows.Forms.Button();
            this.btnSubrayado = new System.Windows.Forms.Button();
            this.btnCopiar = new System.Windows.Forms.Button();
            this.btnCortar = new System.Windows.Forms.Button();
            this.btnPegar = new System.Windows.Forms.Button();
            this.btnNuevo = new System.Windows.Forms.Button();
            this.btnAbrir = new System.Windows.Forms.Button();
            this.btnGuardar = new System.Windows.Forms.Button();
            this.menuCopyPasteCut.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtPath
            // 
            this.txtPath.Location = new System.Drawing.Point(290, 10);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(19, 20);
            this.txtPath.TabIndex = 6;
            this.txtPath.Visible = false;
            this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(92, 247);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 14);
            this.label1.TabIndex = 39;
            this.label1.Text = "Nro. de lineas restantes: ";
            // 
            // menuCopyPasteCut
            // 
            this.menuCopyPasteCut.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copiarToolStripMenuItem,
            this.cortarToolStripMenuItem,
            this.pegarToolStripMenuItem});
            this.menuCopyPasteCut.Name = "menuCopyPasteCut";
            this.menuCopyPasteCut.Size = new System.Drawing.Size(162, 70);
            // 
            // copiarToolStripMenuItem
            // 
            this.copiarToolStripMenuItem.Name = "copiarToolStripMenuItem";
            this.copiarToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.copiarToolStripMenuItem.Text = "Copiar (Ctrl + C)";
            this.copiarToolStripMenuItem.Click += new System.EventHandler(this.btnCopiar_Click);
            // 
            // cortarToolStripMenuItem
            // 
            this.cortarToolStripMenuItem.Name = "cortarToolStripMenuItem";
            this.cortarToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.cortarToolStripMenuItem.Text = "Cortar (Ctrl + X)";
            this.cortarToolStripMenuItem.Click += new System.EventHandler(this.btnCortar_Click);
            // 
            // pegarToolStripMenuItem
            // 
            this.pegarToolStripMenuItem.Name = "pegarToolStripMenuItem";
            this.pegarToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.pegarToolStripMenuItem.Text = "Pegar (Ctrl + V)";
            this.pegarToolStripMenuItem.Click += new System.EventHandler(this.btnPegar_Click);
            // 
            // txtLeftLinesCount
            // 
            this.txtLeftLinesCount.AutoSize = true;
            this.txtLeftLinesCount.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLeftLinesCount.ForeColor = System.Drawing.Color.White;
            this.txtLeftLinesCount.Location = new System.Drawing.Point(212, 247);
            this.txtLeftLinesCount.Name = "txtLeftLinesCount";
            this.txtLeftLinesCount.Size = new System.Drawing.Size(11, 14);
            this.txtLeftLinesCount.TabIndex = 40;
            this.txtLeftLinesCount.Text = "-";
            // 
            // txtTexto
            // 
            this.txtTexto.AutoWordSelection = true;
            this.txtTexto.BackColor = System.Drawing.Color.LavenderBlush;
            this.txtTexto.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtTexto.CausesValidation = false;
            this.txtTexto.ContextMenuStrip = this.menuCopyPasteCut;
            this.txtTexto.DetectUrls = false;
            this.txtTexto.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtTexto.Enabled = false;
            this.txtTexto.Font = new System.Drawing.Font("Arial", 10F);
            this.txtTexto.HideSelection = false;
            this.txtTexto.Location = new System.Drawing.Point(0, 0);
            this.txtTexto.MaxLength = 6500;
            this.txtTexto.Name = "txtTexto";
            this.txtTexto.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.txtTexto.SelectionAlignment = DocumentoAlvevik.Presentation.TextAlign.Left;
            this.txtTexto.Size = new System.Drawing.Size(503, 231);
            this.txtTexto.TabIndex = 3;
            this.txtTexto.Text = "Seleccione un modo de impresion para comenzar a escribir.";
            this.txtTexto.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTexto_KeyDown);
            this.txtTexto.TextChanged += new System.EventHandler(this.txtTexto_TextChanged);
            // 
            // btnNegrita
            // 
            this.btnNegrita.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnNegrita.Location = new System.Drawing.Point(0, 268);
            this.btnNegrita.Name = "btnNegrita";
            this.btnNegrita.Size = new System.Drawing.Size(53, 25);
            this.btnNegrita.TabIndex = 41;
            this.btnNegrita.Text = "N";
            this.btnNegrita.Click += new System.EventHandler(this.btnNegrita_Click);
            // 
            // btnCursiva
            // 
            this.btnCursiva.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic);
            this.btnCursiva.Location = new System.Drawing.Point(56, 268);
            this.btnCursiva.Name = "btnCursiva";
            this.btnCursiva.Size = new System.Drawing.Size(53, 25);
            this.btnCursiva.TabIndex = 42;
            this.btnCursiva.Text = "C";
            this.btnCursiva.Click += new System.EventHandler(this.btnCursiva_Click);
            // 
            // btnSubrayado
            // 
            this.btnSubrayado.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline);
            this.btnSubrayado.Location = new System.Drawing.Point(112, 268);
            this.btnSubrayado.Name = "btnSubrayado";
            this.btnSubrayado.Size = new System.Drawing.Size(53, 25);
            this.btnSubrayado.TabIndex = 43;
            this.btnSubrayado.Text = "S";
            this.btnSubrayado.Click += new System.EventHandler(this.btnSubrayado_Click);
            // 
            // btnCopiar
            // 
            this.btnCopiar.Location = new System.Drawing.Point(168, 268);
            this.btnCopiar.Name = "btnCopiar";
            this.btnCopiar.Size = new System.Drawing.Size(53, 25);
            this.btnCopiar.TabIndex = 44;
            this.btnCopiar.Text = "Copiar";
            this.btnCopiar.Click += new System.EventHandler(this.btnCopiar_Click);
            // 
            // btnCortar
            // 
            this.btnCortar.Location = new System.Drawing.Point(224, 268);
            this.btnCortar.Name = "btnCortar";
            this.btnCortar.Size = new System.Drawing.Size(53, 25);
            this.btnCortar.TabIndex = 45;
            this.btnCortar.Text = "Cortar";
            this.btnCortar.Click += new System.EventHandler(this.btnCortar_Click);
            // 
            // btnPegar
            // 
            this.btnPegar.Location = new System.Drawing.Point(280, 268);
            this.btnPegar.Name = "btnPegar";
            this.btnPegar.Size = new System.Drawing.Size(53, 25);
            this.btnPegar.TabIndex = 46;
            this.btnPegar.Text = "Pegar";
            this.btnPegar.Click += new System.EventHandler(this.btnPegar_Click);
            // 
            // btnNuevo
            // 
            this.btnNuevo.Location = new System.Drawing.Point(336, 268);
            this.btnNuevo.Name = "btnNuevo";
            this.btnNuevo.Size = new System.Drawing.Size(53, 25);
            this.btnNuevo.TabIndex = 47;
            this.btnNuevo.Text = "Nuevo";
            this.btnNuevo.Click += new System.EventHandler(this.btnNuevo_Click);
            // 
            // btnAbrir
            // 
            this.btnAbrir.Location = new System.Drawing.Point(392, 268);
            this.btnAbrir.Name = "btnAbrir";
            this.btnAbrir.Size = new System.Drawing.Size(53, 25);
            this.btnAbrir.TabIndex = 48;
            this.btnAbrir.Text = "Abrir";
            this.btnAbrir.Click += new System.EventHandler(this.btnAbrir_Click);
            // 
            // btnGuardar
            // 
            this.btnGuardar.Location = new System.Drawing.Point(448, 268);
            this.btnGuardar.Name = "btnGuardar";
            this.btnGuardar.Size = new System.Drawing.Size(53, 25);
            this.btnGuardar.TabIndex = 49;
            this.btnGuardar.Text = "Guardar";
            this.btnGuardar.Click += new System.EventHandler(this.btnGuardar_Click);
            // 
            // usrTextEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(35)))), ((int)(((byte)(28)))));
            this.Controls.Add(this.txtLeftLinesCount);
            this.Controls.Add(this.txtTexto);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNegrita);
            this.Controls.Add(this.btnCursiva);
            this.Controls.Add(this.btnSubrayado);
            this.Controls.Add(this.btnCopiar);
            this.Controls.Add(this.btnCortar);
            this.Controls.Add(this.btnPegar);
            this.Controls.Add(this.btnNuevo);
            this.Controls.Add(this.btnAbrir);
            this.Controls.Add(this.btnGuardar);
            this.Name = "usrTextEdit";
            this.Size = new System.Drawing.Size(503, 298);
            this.Load += new System.EventHandler(this.usrTextEdit_Load);
            this.menuCopyPasteCut.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Public, so the containing form can reach the editor directly.
        /// </summary>
        public TextBoxEx txtTexto;
        /// <summary>
        /// Hidden; assigning its Text opens that path through txtPath_TextChanged.
        /// </summary>
        public TextBox txtPath;

        private void txtTexto_KeyDown(object sender, KeyEventArgs e)
        {

            // lastKey holds the KeyCode of the previous KeyDown, so pressing Ctrl and then V gives
            // ControlKey followed by V.
            if (e.KeyCode == Keys.V && lastKey.Equals(Keys.ControlKey))
                IsPasted = true;

            // Mono would copy and cut these keys with its own RTF, which ends in a \par that the
            // selection may not hold; they go through Copiar and Cortar, as the context menu says.
            switch (e.KeyData)
            {
                // Handled stops the control's own copy or cut, so only Copiar or Cortar runs.
                case Keys.Control | Keys.C: this.Copiar(); e.Handled = true; break;
                case Keys.Control | Keys.X: this.Cortar(); e.Handled = true; break;
            }

            // Mono keeps no undo step for a new line, so IsMaxLenghtReached could not take one back:
            // a new line past the limit is refused here, with the same message once the key is done.
            if (e.KeyCode == Keys.Enter && this.txtTexto.LineCount >= TotalMaxLines)
            {
                // SuppressKeyPress swallows the Enter, so no line is added. For example, with a
                // limit of 20 and 20 lines, Enter is refused. Text that wraps past the limit is
                // still caught by the TextChanged check.
                e.SuppressKeyPress = true;
                // Deferred until KeyDown returns, for the same reason as in txtTexto_TextChanged.
                this.BeginInvoke(new MethodInvoker(delegate { MessageBox.Show("El cuerpo de la Carta Documento no puede superar las " + TotalMaxLines + " líneas."); }));
            }

            // Recorded for every key, including the ones handled above.
            lastKey = e.KeyCode;

        }

        /// <summary>
        /// Checks each edit against the line limit once a print mode has enabled the editor. The
        /// rewrite of ChangeFontSize is checked there instead. The check waits until the edit is
        /// done: under Mono a message shown in the middle of a keystroke leaves the selection
        /// broken, and SelectAll then selects nothing.
        /// </summary>
        private void txtTexto_TextChanged(object sender, EventArgs e)
        {
            // The designer starts the editor disabled, so nothing is checked until it is enabled.
            if (this.txtTexto.Enabled && !this.flagChangeFontSize)
                this.BeginInvoke(new MethodInvoker(delegate { this.IsMaxLenghtReached(); }));
        }

        private System.Windows.Forms.Label label1;
        private ContextMenuStrip menuCopyPasteCut;
        public ToolStripMenuItem copiarToolStripMenuItem;
        public ToolStripMenuItem cortarToolStripMenuItem;
        public ToolStripMenuItem pegarToolStripMenuItem;

        /// <summary>
        /// Starts as "-" and holds the remaining line count after each check that passes.
        /// </summary>
        public Label txtLeftLinesCount;
        private System.Windows.Forms.Button btnNegrita;
        private System.Windows.Forms.Button btnCursiva;
        private System.Windows.Forms.Button btnSubrayado;
        private System.Windows.Forms.Button btnCopiar;
        private System.Windows.Forms.Button btnCortar;
        private System.Windows.Forms.Button btnPegar;
        private System.Windows.Forms.Button btnNuevo;
        private System.Windows.Forms.Button btnAbrir;
        private System.Windows.Forms.Button btnGuardar;

    }
}
