/*
 * Startup: Inicializar prepares the data folders and loads the shared lists on
 * GlobalConfiguration. Then frmPrincipal is created, stored as GlobalConfiguration.MainApp and run
 * as the main window. Inicializar has to finish before the form exists, because the form's Load
 * handler fills its list boxes from those lists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DocumentoAlvevik.Import;

namespace DocumentoAlvevik
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the clipboard and the common file
        /// dialogs that the window uses.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // Has to run before any window is created, so it stays ahead of Inicializar and the
            // form.
            Application.SetCompatibleTextRenderingDefault(false);
            Program.Inicializar();
            GlobalConfiguration.MainApp = new frmPrincipal();
            Application.Run(GlobalConfiguration.MainApp);
        }

        #region Inicio

        /// <summary>
        /// The first run of this version (no RootDataPath yet) creates its folders, copies the
        /// templates and imports the previous version's data once. Every run then loads the lists
        /// whose files exist.
        /// </summary>
        public static void Inicializar()
        {
            // Only the root folder is tested. If it exists, the subfolders are not re-created and
            // no templates are copied.
            if (!Directory.Exists(GlobalConfiguration.RootDataPath))
            {
                Directory.CreateDirectory(GlobalConfiguration.DatabasePath);
                Directory.CreateDirectory(GlobalConfiguration.SavedRTFsPath);
                Directory.CreateDirectory(GlobalConfiguration.TargetTemplatesPath);
                Directory.CreateDirectory(GlobalConfiguration.TempPath);
                // Directory.GetFiles is not recursive, so only files at the top level of the
                // source folder are copied.
                foreach (string archivo in Directory.GetFiles(GlobalConfiguration.SourceTemplatesPath))
                {
                    File.Copy(archivo, GlobalConfiguration.TargetTemplatesPath + Path.GetFileName(archivo));
                }

                GlobalConfiguration.HasPreviousVersion = ImportHelper.CheckPreviousVersionData();
                if (GlobalConfiguration.HasPreviousVersion)
                {
                    ImportHelper.ImportDataFromPreviousVersion();
                }
            }

            // Each list loads only if its file exists, so a missing file leaves that list as
            // GlobalConfiguration holds it.
            if (File.Exists(GlobalConfiguration.RemitentesXmlFile))
                GlobalConfiguration.Remitentes.Load();
            if (File.Exists(GlobalConfiguration.DestinatariosXmlFile))
                GlobalConfiguration.Destinatarios.Load();
            if (File.Exists(GlobalConfiguration.PlantillasXmlFile))
                GlobalConfiguration.Plantillas.Load();
            if (File.Exists(GlobalConfiguration.CartasDocumentosXmlFile))
                GlobalConfiguration.CartaDocumentos.Load();
        }

        #endregion
    }
}
