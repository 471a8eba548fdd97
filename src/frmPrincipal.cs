using System;
using System.Windows.Forms;

namespace DocumentoAlvevik
{
    /// <summary>
    /// Main window: the body editor.
    /// </summary>
    public class frmPrincipal : Form
    {
        private System.ComponentModel.IContainer components = null;

        public frmPrincipal()
        {
            this.InitializeComponent();
        }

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
            this.SuspendLayout();
            // 
            // usrTextEdit
            // 
            this.usrTextEdit.Location = new System.Drawing.Point(12, 12);
            this.usrTextEdit.Name = "usrTextEdit";
            this.usrTextEdit.Size = new System.Drawing.Size(503, 274);
            this.usrTextEdit.TabIndex = 0;
            // 
            // frmPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(155)))), ((int)(((byte)(35)))), ((int)(((byte)(28)))));
            this.ClientSize = new System.Drawing.Size(527, 298);
            this.Controls.Add(this.usrTextEdit);
            this.Name = "frmPrincipal";
            this.Text = "Documento Alvevik";
            this.ResumeLayout(false);

        }

        #endregion

        public usrTextEdit usrTextEdit;
    }
}
