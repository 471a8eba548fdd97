/*
 * Holds application-wide state in static members: the shared collections, the current letter
 * objects, and file paths. Each path is built from either the per-user application data folder or
 * the folder the program starts from. Static initializers run in the order they are written, so a
 * path that joins another path must stay below the one it uses. If it moved above, it would read a
 * null root and end up relative.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace DocumentoAlvevik
{
    public class GlobalConfiguration
    {
        /// <summary>
        /// Every member is static, so nothing needs an instance of this class.
        /// </summary>
        public GlobalConfiguration()
        {
        }

        /// <summary>
        /// Stays null until it is assigned.
        /// </summary>
        public static Form MainApp;

        /// <summary>
        /// The collections are created empty when the type first loads. The import helpers add to
        /// these same instances and then call Save on them.
        /// </summary>
        public static Entities.Collections.Remitentes Remitentes = new Entities.Collections.Remitentes();
        public static Entities.Collections.Destinatarios Destinatarios = new Entities.Collections.Destinatarios();
        public static Entities.Collections.Plantillas Plantillas = new Entities.Collections.Plantillas();
        /// <summary>
        /// The binding list whose Load refills it in place, so any control bound to this field
        /// keeps seeing the same object.
        /// </summary>
        public static Entities.Collections.CartaDocumentosSaveAs CartaDocumentos = new Entities.Collections.CartaDocumentosSaveAs();

        public static Entities.CartaDocumento CartaDocumento = new Entities.CartaDocumento();
        public static Entities.CartaDocumentoSaveAs CartaDocumentoSaveAs = new Entities.CartaDocumentoSaveAs();

        /// <summary>
        /// UserAppDataPath already ends in company, product and version folders, and this data root
        /// sits inside that.
        /// </summary>
        public static string RootDataPath = Application.UserAppDataPath + "\\Documento Alvevik Data 2.0.3103";
        public static string ModalPopupImagePdf = Application.StartupPath + "\\Images\\Generando PDF.png";
        public static string ModalPopupImageTemplate = Application.StartupPath + "\\Images\\Importando Plantilla.png";
        public static string ModalPopupImagePrinting = Application.StartupPath + "\\Images\\Preparando Impresion.png";
        public static string ModalPopupImageExcel = Application.StartupPath + "\\Images\\Importando Excel.png";


        public static string SourceTemplatesPath = Application.StartupPath + "\\Templates\\";
        public static string DatabasePath = RootDataPath + "\\Database\\";
        public static string RemitentesXmlFile = DatabasePath + "\\Remitentes.xml";
        public static string DestinatariosXmlFile = DatabasePath + "\\Destinatarios.xml";
        public static string PlantillasXmlFile = DatabasePath + "\\Plantillas.xml";
        public static string CartasDocumentosXmlFile = DatabasePath + "\\CartasDocumento.xml";
        /// <summary>
        /// Ends with a separator. ImportHelper appends a letter's name plus ".rtf", so a letter
        /// named "Aviso" is stored at SavedRTFsPath + "Aviso.rtf".
        /// </summary>
        public static string SavedRTFsPath = RootDataPath + "\\SavedRTFs\\";
        public static string TargetTemplatesPath = RootDataPath + "\\Templates\\";
        /// <summary>
        /// ExcelHelper reads the Target copies under the data root, not these Source files under
        /// the install folder.
        /// </summary>
        public static string SourceDestinatarioXls = Application.StartupPath + "\\Templates\\Destinatarios.xls";
        public static string SourceRemitenteXls = Application.StartupPath + "\\Templates\\Remitentes.xls";
        public static string PrintingCoordsHojaBlanco = Application.StartupPath + "\\Printing\\ConfigurationCoords\\HojaBlancoCoords.xml";
        public static string PrintingCoordsPreimpreso = Application.StartupPath + "\\Printing\\ConfigurationCoords\\PreImpresoCoords.xml";

        public static string TargetDestinatarioXls = TargetTemplatesPath + "Destinatarios.xls";
        public static string TargetRemitenteXls = TargetTemplatesPath + "Remitentes.xls";
        /// <summary>
        /// System.Drawing opens and saves the images under these paths itself, and takes only the
        /// system's own separator.
        /// </summary>
        public static string TempPath = (RootDataPath + "\\Temp\\").Replace('\\', System.IO.Path.DirectorySeparatorChar);
        public static string UserManualFile = Application.StartupPath + "\\UserManual\\Manual de Usuario - Documento Alvevik.pdf";
        /// <summary>
        /// Converted to the system separator for the same reason given above TempPath.
        /// </summary>
        public static string BackgroundFormularioPreimpreso = (Application.StartupPath + "\\Images\\BackgroundImages\\Documento Alvevik FP.png").Replace('\\', System.IO.Path.DirectorySeparatorChar);
        public static string BackgroundHojaBlanco = (Application.StartupPath + "\\Images\\BackgroundImages\\Documento Alvevik HB.png").Replace('\\', System.IO.Path.DirectorySeparatorChar);
        public static string Font8Image = Application.StartupPath + "\\Images\\Tamaño 8 Arial.png";
        public static string Font10Image = Application.StartupPath + "\\Images\\Tamaño 10 Arial.png";
        public static string Font11Image = Application.StartupPath + "\\Images\\Tamaño 11 Arial.png";


        /// <summary>
        /// Empty until a template has been chosen.
        /// </summary>
        public static string SelectedTemplateRtf = string.Empty;

        /// <summary>
        /// False by default.
        /// </summary>
        public static bool HasPreviousVersion;


        public static string IECaptFile = Application.StartupPath + "\\Printing\\IECapt\\BrowserCapture.exe";

        public static int EdgeXFix = 0;
        public static int EdgeYFix = 0;

    }
}
