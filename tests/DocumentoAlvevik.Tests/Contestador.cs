using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DocumentoAlvevik.Tests
{
    /// <summary>
    /// Answers the modal dialogs that a test's call opens, in order: a DialogResult closes the
    /// dialog with it; a path is typed into a file dialog, which is then accepted. Keeps the title
    /// of each dialog it answered.
    /// </summary>
    public sealed class Contestador : IDisposable
    {
        private readonly Queue<object> respuestas;
        private readonly Timer timer = new Timer();
        public readonly List<string> Vistos = new List<string>();

        public Contestador(params object[] respuestas)
        {
            this.respuestas = new Queue<object>(respuestas);
            this.timer.Interval = 300;
            this.timer.Tick += this.Contestar;
            this.timer.Start();
        }

        private void Contestar(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Modal && form.Visible && this.respuestas.Count > 0)
                {
                    this.Vistos.Add(form.Text);
                    object respuesta = this.respuestas.Dequeue();
                    if (respuesta is DialogResult)
                    {
                        form.DialogResult = (DialogResult)respuesta;
                    }
                    else
                    {
                        Escribir(form, (string)respuesta);
                        form.AcceptButton.PerformClick();
                    }
                    return;
                }
            }
        }

        private static bool Escribir(Control control, string texto)
        {
            ComboBox combo = control as ComboBox;
            if (combo != null && combo.DropDownStyle == ComboBoxStyle.DropDown)
            {
                combo.Text = texto;
                return true;
            }
            foreach (Control hijo in control.Controls)
                if (Escribir(hijo, texto))
                    return true;
            return false;
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }
    }
}
