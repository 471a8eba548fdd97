using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace DocumentoAlvevik.Tests
{
    /// <summary>
    /// Points GlobalConfiguration's files beside the .exe at the test's output folder, which holds
    /// the same files, since the test host's StartupPath is the host's own folder.
    /// </summary>
    public static class Entorno
    {
        public static void Preparar()
        {
            string carpeta = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            foreach (FieldInfo campo in typeof(GlobalConfiguration).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string valor = campo.GetValue(null) as string;
                if (valor != null && valor.StartsWith(Application.StartupPath))
                    campo.SetValue(null, carpeta + valor.Substring(Application.StartupPath.Length));
            }
            Program.Inicializar();
        }

        /// <summary>
        /// How many jobs the CUPS queues hold or have held.
        /// </summary>
        public static int Trabajos()
        {
            ProcessStartInfo info = new ProcessStartInfo("lpstat", "-W all -o");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process lpstat = Process.Start(info))
            {
                string salida = lpstat.StandardOutput.ReadToEnd();
                lpstat.WaitForExit();
                return salida.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
            }
        }
    }
}
