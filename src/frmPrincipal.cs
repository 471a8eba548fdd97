/*
 * Main window over one letter being edited. Its list boxes mirror the lists on
 * GlobalConfiguration: importing senders, recipients or templates and saving a letter write
 * through those lists and refill the box with Llenar. Print mode and font size are passed to
 * usrTextEdit, which may refuse, and then the combo is put back to the stored index. Printing and
 * PDF export first copy the checked senders and recipients into
 * GlobalConfiguration.CartaDocumento, then hand the editor's text to Printer. Every button job
 * runs inside Ejecutar, so an exception becomes a message.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DocumentoAlvevik.Core.Printing;
using DocumentoAlvevik.Entities;
using DocumentoAlvevik.Helpers;
using DocumentoAlvevik.Presentation;

namespace DocumentoAlvevik
{
    /// <summary>
    /// Main window: the body editor, the print mode and font size, the senders and recipients, the
    /// saved letters and the templates.
    /// </summary>
    public class frmPrincipal : Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The choices in force, so that a choice the editor refuses can be shown back. -1 while no
        /// print mode has been chosen.
        /// </summary>
        private int tipoImpresionActual = -1;
        /// <summary>
        /// Index 1 is "10 pts". The Load handler sets the combo to this index, and the
        /// SelectedIndexChanged it raises returns at once because the index already matches, so
        /// ChangeFontSize is not called at startup.
        /// </summary>
        private int tamanioFuenteActual = 1;

        public frmPrincipal()
        {
            this.InitializeComponent();
        }

        #region Eventos

        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            this.cmbTamanioFuente.SelectedIndex = this.tamanioFuenteActual;
            // Program.Inicializar has run before this form was created, so the shared lists
            // already hold what their files contained.
            this.Llenar(this.clbRemitentes, GlobalConfiguration.Remitentes);
            this.Llenar(this.clbDestinatarios, GlobalConfiguration.Destinatarios);
            this.Llenar(this.lstCartas, GlobalConfiguration.CartaDocumentos);
            this.Llenar(this.lstPlantillas, GlobalConfiguration.Plantillas);
        }

        /// <summary>
        /// Items are 1-based in both enums, in the order of the list.
        /// </summary>
        private void cmbTipoImpresion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also ends the second call that is raised when the else branch below sets
            // SelectedIndex back to the stored value.
            if (this.cmbTipoImpresion.SelectedIndex == this.tipoImpresionActual)
                return;

            // Index 0 gives value 1 and index 1 gives value 2; the same number is cast to
            // EnumTipoImpresion in the assignment below.
            EnumPrinting modo = (EnumPrinting)(this.cmbTipoImpresion.SelectedIndex + 1);
            // Only while no mode is in force, the editor is enabled and cleared with Nuevo before
            // the limit is applied. If that first choice is refused, the stored value stays -1,
            // the combo returns to no selection, and the next choice runs this step again.
            if (this.tipoImpresionActual < 0)
            {
                this.usrTextEdit.txtTexto.Enabled = true;
                this.usrTextEdit.Nuevo();
            }

            if (this.usrTextEdit.UpdateMaxLines(modo))
            {
                this.tipoImpresionActual = this.cmbTipoImpresion.SelectedIndex;
                GlobalConfiguration.CartaDocumento.enumTipoImpresion = (Printing.TipoImpresion.EnumTipoImpresion)modo;
            }
            else
            {
                this.cmbTipoImpresion.SelectedIndex = this.tipoImpresionActual;
            }
        }

        private void cmbTamanioFuente_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cmbTamanioFuente.SelectedIndex == this.tamanioFuenteActual)
                return;

            // Same refuse-and-restore scheme as the print mode: index 0 ("8 pts") passes 1, and
            // index 2 ("11 pts") passes 3.
            if (this.usrTextEdit.ChangeFontSize((EnumFontSize)(this.cmbTamanioFuente.SelectedIndex + 1)))
                this.tamanioFuenteActual = this.cmbTamanioFuente.SelectedIndex;
            else
                this.cmbTamanioFuente.SelectedIndex = this.tamanioFuenteActual;
        }

        private void btnImportarRemitentes_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                ExcelHelper.ImportRemitentes();
                // The box is refilled only after a successful import. If the import throws,
                // Ejecutar shows the message and the box keeps its items.
                this.Llenar(this.clbRemitentes, GlobalConfiguration.Remitentes);
            });
        }

        private void btnImportarDestinatarios_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                ExcelHelper.ImportDestinatarios();
                this.Llenar(this.clbDestinatarios, GlobalConfiguration.Destinatarios);
            });
        }

        private void btnImprimir_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                // Copies the current checks into the letter first, so its sender and recipient
                // lists match the screen when the text is printed.
                this.CargarRemitentesYDestinatarios();
                Printer.PrintToPrinter(this.usrTextEdit.GetTextControl());
            });
        }

        private void btnExportarPdf_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                this.CargarRemitentesYDestinatarios();
                // The checks are already copied when the dialog opens; cancelling writes nothing.
                SaveFileDialog sf = new SaveFileDialog();
                sf.Filter = "PDF (*.pdf)|*.pdf";
                sf.RestoreDirectory = true;
                if (sf.ShowDialog() == DialogResult.OK)
                {
                    Printer.PrintToPDF(this.usrTextEdit.GetTextControl(), sf.FileName);
                }
            });
        }

        /// <summary>
        /// Saves the body under the letter's name, with the first checked sender and recipient.
        /// </summary>
        private void btnGuardarCarta_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                CartaDocumentoSaveAs carta = new CartaDocumentoSaveAs();
                // The trimmed name is also the file name, joined by plain concatenation. For
                // example, "  Aviso " becomes SavedRTFsPath + "Aviso.rtf", so SavedRTFsPath has to
                // end with a separator.
                carta.Nombre = this.txtNombreCarta.Text.Trim();
                // Only the first checked sender and recipient are kept. With nothing checked, this
                // index throws before the body is written, and Ejecutar shows the message.
                carta.Remitente = (Remitente)this.clbRemitentes.CheckedItems[0];
                carta.NombreRemitente = carta.Remitente.Nombre;
                carta.Destinatario = (Destinatario)this.clbDestinatarios.CheckedItems[0];
                carta.NombreDestinatario = carta.Destinatario.Nombre;
                carta.CuerpoRtfPath = GlobalConfiguration.SavedRTFsPath + carta.Nombre + ".rtf";
                this.usrTextEdit.Guardar(carta.CuerpoRtfPath);

                GlobalConfiguration.CartaDocumentos.Add(carta);
                GlobalConfiguration.CartaDocumentos.Save();
                this.Llenar(this.lstCartas, GlobalConfiguration.CartaDocumentos);
            });
        }

        private void lstCartas_SelectedIndexChanged(object sender, EventArgs e)
        {
            CartaDocumentoSaveAs carta = this.lstCartas.SelectedItem as CartaDocumentoSaveAs;
            if (carta == null)
                return;

            // Only the path box is filled; this handler does not read the body file.
            this.usrTextEdit.txtPath.Text = carta.CuerpoRtfPath;
            // Checks are rebuilt from names: every entry whose Nombre equals the stored name is
            // checked, duplicates included, and all others are unchecked.
            for (int i = 0; i < this.clbRemitentes.Items.Count; i++)
                this.clbRemitentes.SetItemChecked(i, ((Remitente)this.clbRemitentes.Items[i]).Nombre == carta.NombreRemitente);
            for (int i = 0; i < this.clbDestinatarios.Items.Count; i++)
                this.clbDestinatarios.SetItemChecked(i, ((Destinatario)this.clbDestinatarios.Items[i]).Nombre == carta.NombreDestinatario);
        }

        /// <summary>
        /// Copies the chosen .rtf into TargetTemplatesPath and adds it as a template of that name.
        /// </summary>
        private void btnImportarPlantilla_Click(object sender, EventArgs e)
        {
            this.Ejecutar(delegate
            {
                OpenFileDialog of = new OpenFileDialog();
                of.Filter = "RTF Documents (*.rtf)|*.rtf";
                of.RestoreDirectory = true;
                if (of.ShowDialog() == DialogResult.OK)
                {
                    Plantilla plantilla = new Plantilla();
                    // The name and target follow the chosen file: "Modelo.rtf" becomes template
                    // "Modelo" at TargetTemplatesPath + "Modelo.rtf". Copying with overwrite set
                    // replaces an earlier copy of the same file name.
                    plantilla.Nombre = Path.GetFileNameWithoutExtension(of.FileName);
                    plantilla.RtfPath = GlobalConfiguration.TargetTemplatesPath + Path.GetFileName(of.FileName);
                    File.Copy(of.FileName, plantilla.RtfPath, true);

                    GlobalConfiguration.Plantillas.Add(plantilla);
                    GlobalConfiguration.Plantillas.Save();
                    this.Llenar(this.lstPlantillas, GlobalConfiguration.Plantillas);
                }
            });
        }

        private void lstPlantillas_SelectedIndexChanged(object sender, EventArgs e)
        {
            Plantilla plantilla = this.lstPlantillas.SelectedItem as Plantilla;
            if (plantilla == null)
                return;

            // Stored on GlobalConfiguration as well as in the path box. Choosing a saved letter
            // later changes only the path box.
            GlobalConfiguration.SelectedTemplateRtf = plantilla.RtfPath;
            this.usrTextEdit.txtPath.Text = plantilla.RtfPath;
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Runs a job and shows what it throws as a message; the window stays open.
        /// </summary>
        private void Ejecutar(MethodInvoker accion)
        {
            // Every button job goes through here. The list and combo handlers do not, so an
            // exception there is not caught by this method.
            try
            {
                accion();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Documento Alvevik", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Llenar(ListBox lista, IList elementos)
        {
            // Cleared first so that repeated calls do not duplicate entries. A CheckedListBox is
            // passed as its ListBox base, and clearing it also drops every check, so a refill
            // after an import leaves nothing checked.
            lista.Items.Clear();
            foreach (object elemento in elementos)
                lista.Items.Add(elemento);
        }

        private void CargarRemitentesYDestinatarios()
        {
            // Each list is cleared before adding, so repeated prints do not pile up entries. Items
            // go in the order they appear in the box.
            GlobalConfiguration.CartaDocumento.Remitentes.Clear();
            foreach (Remitente remitente in this.clbRemitentes.CheckedItems)
                GlobalConfiguration.CartaDocumento.Remitentes.Add(remitente);
            GlobalConfiguration.CartaDocumento.Destinatarios.Clear();
            foreach (Destinatario destinatario in this.clbDestinatarios.CheckedItems)
                GlobalConfiguration.CartaDocumento.Destinatarios.Add(destinatario);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.usrTextEdit = new DocumentoAlvevik.usrTextEdit();
            this.lblTipoImpresion = new System.Windows.Forms.Label();
            this.cmbTipoImpresion = new System.Windows.Forms.ComboBox();
            this.lblTamanioFuente = new System.Windows.Forms.Label();
            this.cmbTamanioFuente = new System.Windows.Forms.ComboBox();
            this.lblRemitentes = new System.Windows.Forms.Label();
            this.clbRemitentes = new System.Windows.Forms.CheckedListBox();
            this.btnImportarRemitentes = new System.Windows.Forms.Button();
            this.lblDestinatarios = new System.Windows.Forms.Label();
            this.clbDestinatarios = new System.Windows.Forms.CheckedListBox();
            this.btnImportarDestinatarios = new System.Windows.Forms.Button();
            this.btnImprimir = new System.Windows.Forms.Button();
            this.btnExportarPdf = new System.Windows.Forms.Button();
            this.lblCartas = new System.Windows.Forms.Label();
            this.lstCartas = new System.Windows.Forms.ListBox();
            this.txtNombreCarta = new System.Windows.Forms.TextBox();
            this.btnGuardarCarta = new System.Windows.Forms.Button();
            this.lblPlantillas = new System.Windows.Forms.Label();
            this.lstPlantillas = new System.Windows.Forms.ListBox();
            this.btnImportarPlantilla = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTipoImpresion
            // 
            this.lblTipoImpresion.AutoSize = true;
            this.lblTipoImpresion.ForeColor = System.Drawing.Color.White;
            this.lblTipoImpresion.Location = new System.Drawing.Point(12, 15);
            this.lblTipoImpresion.Name = "lblTipoImpresion";
            this.lblTipoImpresion.Text = "Modo de impresión:";
            // 
            // cmbTipoImpresion
            // 
            this.cmbTipoImpresion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoImpresion.Items.AddRange(new object[] {
            "Hoja en blanco",
            "Formulario pre-impreso"});
            this.cmbTipoImpresion.Location = new System.Drawing.Point(125, 12);
            this.cmbTipoImpresion.Name = "cmbTipoImpresion";
            this.cmbTipoImpresion.Size = new System.Drawing.Size(160, 21);
            this.cmbTipoImpresion.TabIndex = 0;
            this.cmbTipoImpresion.SelectedIndexChanged += new System.EventHandler(this.cmbTipoImpresion_SelectedIndexChanged);
            // 
            // lblTamanioFuente
            // 
            this.lblTamanioFuente.AutoSize = true;
            this.lblTamanioFuente.ForeColor = System.Drawing.Color.White;
            this.lblTamanioFuente.Location = new System.Drawing.Point(305, 15);
            this.lblTamanioFuente.Name = "lblTamanioFuente";
            this.lblTamanioFuente.Text = "Tamaño de fuente:";
            // 
            // cmbTamanioFuente
            // 
            this.cmbTamanioFuente.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTamanioFuente.Items.AddRange(new object[] {
            "8 pts",
            "10 pts",
            "11 pts"});
            this.cmbTamanioFuente.Location = new System.Drawing.Point(415, 12);
            this.cmbTamanioFuente.Name = "cmbTamanioFuente";
            this.cmbTamanioFuente.Size = new System.Drawing.Size(100, 21);
            this.cmbTamanioFuente.TabIndex = 1;
            this.cmbTamanioFuente.SelectedIndexChanged += new System.EventHandler(this.cmbTamanioFuente_SelectedIndexChanged);
            // 
            // usrTextEdit
            // 
            this.usrTextEdit.Location = new System.Drawing.Point(12, 45);
            this.usrTextEdit.Name = "usrTextEdit";
            this.usrTextEdit.TabIndex = 2;
            // 
            // btnImprimir
            // 
            this.btnImprimir.Location = new System.Drawing.Point(12, 355);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new System.Drawing.Size(120, 25);
            this.btnImprimir.TabIndex = 3;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.Click += new System.EventHandler(this.btnImprimir_Click);
            // 
            // btnExportarPdf
            // 
            this.btnExportarPdf.Location = new System.Drawing.Point(140, 355);
            this.btnExportarPdf.Name = "btnExportarPdf";
            this.btnExportarPdf.Size = new System.Drawing.Size(120, 25);
            this.btnExportarPdf.TabIndex = 4;
            this.btnExportarPdf.Text = "Exportar a PDF";
            this.btnExportarPdf.Click += new System.EventHandler(this.btnExportarPdf_Click);
            // 
            // lblRemitentes
            // 
            this.lblRemitentes.AutoSize = true;
            this.lblRemitentes.ForeColor = System.Drawing.Color.White;
            this.lblRemitentes.Location = new System.Drawing.Point(530, 15);
            this.lblRemitentes.Name = "lblRemitentes";
            this.lblRemitentes.Text = "Remitentes";
            // 
            // clbRemitentes
            // 
            this.clbRemitentes.CheckOnClick = true;
            this.clbRemitentes.DisplayMember = "Nombre";
            this.clbRemitentes.Location = new System.Drawing.Point(530, 35);
            this.clbRemitentes.Name = "clbRemitentes";
            this.clbRemitentes.Size = new System.Drawing.Size(210, 124);
            this.clbRemitentes.TabIndex = 5;
            // 
            // btnImportarRemitentes
            // 
            this.btnImportarRemitentes.Location = new System.Drawing.Point(530, 165);
            this.btnImportarRemitentes.Name = "btnImportarRemitentes";
            this.btnImportarRemitentes.Size = new System.Drawing.Size(210, 25);
            this.btnImportarRemitentes.TabIndex = 6;
            this.btnImportarRemitentes.Text = "Importar remitentes desde Excel";
            this.btnImportarRemitentes.Click += new System.EventHandler(this.btnImportarRemitentes_Click);
            // 
            // lblDestinatarios
            // 
            this.lblDestinatarios.AutoSize = true;
            this.lblDestinatarios.ForeColor = System.Drawing.Color.White;
            this.lblDestinatarios.Location = new System.Drawing.Point(755, 15);
            this.lblDestinatarios.Name = "lblDestinatarios";
            this.lblDestinatarios.Text = "Destinatarios";
            // 
            // clbDestinatarios
            // 
            this.clbDestinatarios.CheckOnClick = true;
            this.clbDestinatarios.DisplayMember = "Nombre";
            this.clbDestinatarios.Location = new System.Drawing.Point(755, 35);
            this.clbDestinatarios.Name = "clbDestinatarios";
            this.clbDestinatarios.Size = new System.Drawing.Size(210, 124);
            this.clbDestinatarios.TabIndex = 7;
            // 
            // btnImportarDestinatarios
            // 
            this.btnImportarDestinatarios.Location = new System.Drawing.Point(755, 165);
            this.btnImportarDestinatarios.Name = "btnImportarDestinatarios";
            this.btnImportarDestinatarios.Size = new System.Drawing.Size(210, 25);
            this.btnImportarDestinatarios.TabIndex = 8;
            this.btnImportarDestinatarios.Text = "Importar destinatarios desde Excel";
            this.btnImportarDestinatarios.Click += new System.EventHandler(this.btnImportarDestinatarios_Click);
            // 
            // lblCartas
            // 
            this.lblCartas.AutoSize = true;
            this.lblCartas.ForeColor = System.Drawing.Color.White;
            this.lblCartas.Location = new System.Drawing.Point(530, 205);
            this.lblCartas.Name = "lblCartas";
            this.lblCartas.Text = "Cartas guardadas";
            // 
            // lstCartas
            // 
            this.lstCartas.DisplayMember = "Nombre";
            this.lstCartas.Location = new System.Drawing.Point(530, 225);
            this.lstCartas.Name = "lstCartas";
            this.lstCartas.Size = new System.Drawing.Size(210, 95);
            this.lstCartas.TabIndex = 9;
            this.lstCartas.SelectedIndexChanged += new System.EventHandler(this.lstCartas_SelectedIndexChanged);
            // 
            // txtNombreCarta
            // 
            this.txtNombreCarta.Location = new System.Drawing.Point(530, 326);
            this.txtNombreCarta.Name = "txtNombreCarta";
            this.txtNombreCarta.Size = new System.Drawing.Size(120, 20);
            this.txtNombreCarta.TabIndex = 10;
            // 
            // btnGuardarCarta
            // 
            this.btnGuardarCarta.Location = new System.Drawing.Point(655, 324);
            this.btnGuardarCarta.Name = "btnGuardarCarta";
            this.btnGuardarCarta.Size = new System.Drawing.Size(85, 25);
            this.btnGuardarCarta.TabIndex = 11;
            this.btnGuardarCarta.Text = "Guardar carta";
            this.btnGuardarCarta.Click += new System.EventHandler(this.btnGuardarCarta_Click);
            // 
            // lblPlantillas
            // 
            this.lblPlantillas.AutoSize = true;
            this.lblPlantillas.ForeColor = System.Drawing.Color.White;
            this.lblPlantillas.Location = new System.Drawing.Point(755, 205);
            this.lblPlantillas.Name = "lblPlantillas";
            this.lblPlantillas.Text = "Plantillas";
            // 
            // lstPlantillas
            // 
            this.lstPlantillas.DisplayMember = "Nombre";
            this.lstPlantillas.Location = new System.Drawing.Point(755, 225);
            this.lstPlantillas.Name = "lstPlantillas";
            this.lstPlantillas.Size = new System.Drawing.Size(210, 95);
            this.lstPlantillas.TabIndex = 12;
            this.lstPlantillas.SelectedIndexChanged += new System.EventHandler(this.lstPlantillas_SelectedIndexChanged);
            // 
            // btnImportarPlantilla
            // 
            this.btnImportarPlantilla.Location = new System.Drawing.Point(755, 324);
            this.btnImportarPlantilla.Name = "btnImportarPlantilla";
            this.btnImportarPlantilla.Size = new System.Drawing.Size(210, 25);
            this.btnImportarPlantilla.TabIndex = 13;
            this.btnImportarPlantilla.Text = "Importar plantilla (.rtf)";
            this.btnImportarPlantilla.Click += new System.EventHandler(this.btnImportarPlantilla_Click);
            // 
            // frmPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(35)))), ((int)(((byte)(28)))));
            this.ClientSize = new System.Drawing.Size(980, 392);
            this.Controls.Add(this.lblTipoImpresion);
            this.Controls.Add(this.cmbTipoImpresion);
            this.Controls.Add(this.lblTamanioFuente);
            this.Controls.Add(this.cmbTamanioFuente);
            this.Controls.Add(this.usrTextEdit);
            this.Controls.Add(this.btnImprimir);
            this.Controls.Add(this.btnExportarPdf);
            this.Controls.Add(this.lblRemitentes);
            this.Controls.Add(this.clbRemitentes);
            this.Controls.Add(this.btnImportarRemitentes);
            this.Controls.Add(this.lblDestinatarios);
            this.Controls.Add(this.clbDestinatarios);
            this.Controls.Add(this.btnImportarDestinatarios);
            this.Controls.Add(this.lblCartas);
            this.Controls.Add(this.lstCartas);
            this.Controls.Add(this.txtNombreCarta);
            this.Controls.Add(this.btnGuardarCarta);
            this.Controls.Add(this.lblPlantillas);
            this.Controls.Add(this.lstPlantillas);
            this.Controls.Add(this.btnImportarPlantilla);
            this.Name = "frmPrincipal";
            this.Text = "Documento Alvevik";
            this.Load += new System.EventHandler(this.frmPrincipal_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public usrTextEdit usrTextEdit;
        private Label lblTipoImpresion;
        public ComboBox cmbTipoImpresion;
        private Label lblTamanioFuente;
        public ComboBox cmbTamanioFuente;
        private Label lblRemitentes;
        public CheckedListBox clbRemitentes;
        public Button btnImportarRemitentes;
        private Label lblDestinatarios;
        public CheckedListBox clbDestinatarios;
        public Button btnImportarDestinatarios;
        public Button btnImprimir;
        public Button btnExportarPdf;
        private Label lblCartas;
        public ListBox lstCartas;
        public TextBox txtNombreCarta;
        public Button btnGuardarCarta;
        private Label lblPlantillas;
        public ListBox lstPlantillas;
        public Button btnImportarPlantilla;
    }
}
