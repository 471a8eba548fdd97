using System;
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
    }
}
