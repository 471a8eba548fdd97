/*
 * Tests three things: importing recipients and senders from spreadsheets, saving and loading
 * templates and saved letters as XML, and importing a previous version's SQLite database once on
 * first start. Every test works on the static collections in GlobalConfiguration and on fixed
 * paths on disk. For that reason the assembly turns off parallel test runs, and each test clears
 * the collection it checks before filling it. xUnit builds a new instance for every test, so
 * Entorno.Preparar in the constructor runs before each one. Spreadsheets are copied from the Datos
 * folder onto the paths that the import methods read.
 */
using System.IO;
using System.Windows.Forms;
using DocumentoAlvevik.Helpers;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DocumentoAlvevik.Tests
{
    public class ImportacionTests
    {
        public ImportacionTests()
        {
            Entorno.Preparar();
        }

        [Fact]
        public void ImportDestinatarios_LeeDesdeLaFila3HastaLaPrimeraVaciaRecortandoYEnMayusculas()
        {
            // Clearing first means the expected count of 2 comes only from the spreadsheet rows,
            // since the import adds to whatever the collection already holds.
            GlobalConfiguration.Destinatarios.Clear();
            // The third argument lets the copy overwrite a file left by an earlier test.
            File.Copy("Datos/Destinatarios.xls", GlobalConfiguration.TargetDestinatarioXls, true);

            ExcelHelper.ImportDestinatarios();

            Assert.Equal(2, GlobalConfiguration.Destinatarios.Count);
            // The first row is read through the list Load returns and the second through the
            // collection's own indexer, so both must give the rows in spreadsheet order.
            Entities.Destinatario banco = GlobalConfiguration.Destinatarios.Load()[0];
            // The expected strings are the trimmed, upper-case values the spreadsheet is meant to
            // yield; Nombre is 40 characters and Provincia 23.
            Assert.Equal("BANCO DEL SUR SOCIEDAD ANÓNIMA DE INVERS", banco.Nombre);
            Assert.Equal("C1043AAZ", banco.CodigoPostal);
            Assert.Equal("BUENOS AIRES", banco.Localidad);
            Assert.Equal("CIUDAD AUTÓNOMA DE BUEN", banco.Provincia);
            Assert.Equal("SAN MARTÍN 55", GlobalConfiguration.Destinatarios[1].Domicilio);
        }

        [Fact]
        public void ImportRemitentes_LeeLasNueveColumnasDeBaJ()
        {
            GlobalConfiguration.Remitentes.Clear();
            File.Copy("Datos/Remitentes.xls", GlobalConfiguration.TargetRemitenteXls, true);

            ExcelHelper.ImportRemitentes();

            // Assert.Single fails unless the spreadsheet yields exactly one sender row, and it
            // returns that row for the field checks.
            Entities.Remitente remitente = Assert.Single(GlobalConfiguration.Remitentes.Load());
            Assert.Equal("ESTUDIO GÓMEZ", remitente.Nombre);
            Assert.Equal("CÓRDOBA", remitente.Provincia);
            Assert.Equal("D.N.I.", remitente.TipoDocumento);
            Assert.Equal("20123456", remitente.NumeroDocumento);
            Assert.Equal("MARÍA GÓMEZ", remitente.AclaracionFirma);
            Assert.Equal("APODERADA", remitente.Cargo);
        }

        [Fact]
        public void Colecciones_SeGuardanYCarganEnSusArchivosXml()
        {
            // Each collection is cleared before Add and Save, so the file written holds only the
            // entry added here.
            GlobalConfiguration.Plantillas.Clear();
            GlobalConfiguration.Plantillas.Add(new Entities.Plantilla { Nombre = "Intimación", RtfPath = "/tmp/p.rtf" });
            GlobalConfiguration.Plantillas.Save();
            GlobalConfiguration.CartaDocumentos.Clear();
            GlobalConfiguration.CartaDocumentos.Add(new Entities.CartaDocumentoSaveAs { Nombre = "Carta", NombreRemitente = "ANA", Remitente = new Entities.Remitente { Nombre = "ANA", Cargo = "SOCIA" }, Destinatario = new Entities.Destinatario { Nombre = "LUIS", Provincia = "SANTA FE" }, CuerpoRtfPath = "/tmp/c.rtf" });
            GlobalConfiguration.CartaDocumentos.Save();

            Assert.Equal("/tmp/p.rtf", Assert.Single(GlobalConfiguration.Plantillas.Load()).RtfPath);
            // The collection already holds the letter added above, so it must still hold exactly
            // one after Load; a Load that appended to it would fail this test.
            GlobalConfiguration.CartaDocumentos.Load();
            Entities.CartaDocumentoSaveAs carta = Assert.Single(GlobalConfiguration.CartaDocumentos);
            // The nested sender and recipient must survive the round trip, not only the letter's
            // own name and path.
            Assert.Equal("SOCIA", carta.Remitente.Cargo);
            Assert.Equal("SANTA FE", carta.Destinatario.Provincia);
            Assert.Equal("/tmp/c.rtf", carta.CuerpoRtfPath);
        }

        [Fact]
        public void PrimerArranque_ImportaLaBaseDeLaVersionAnteriorUnaSolaVez()
        {
            // Goes three directory levels above Application.UserAppDataPath; the previous
            // version's data folder is created there.
            string companyRoot = Directory.GetParent(Directory.GetParent(Directory.GetParent(Application.UserAppDataPath).FullName).FullName).FullName;
            string carpetaAnterior = Path.Combine(companyRoot, "Documento Alvevik");
            Directory.CreateDirectory(carpetaAnterior);
            string sdf = Path.Combine(carpetaAnterior, "Documento_Alvevik.sdf");
            string rtf = Path.Combine(carpetaAnterior, "carta.rtf");
            File.WriteAllText(rtf, @"{\rtf1 Cuerpo anterior\par}");
            // Any existing database at this path is moved aside here and put back in the finally
            // block, so the test leaves that file as it found it.
            string respaldo = sdf + ".respaldo";
            if (File.Exists(sdf))
                File.Move(sdf, respaldo);
            // Builds a small database with one sender (Id 7), one recipient (Id 9) and two letters
            // that both point to them. Both letters name the same RTF file through the @rtf
            // parameter. Only the letter with Id 4 is expected back, so the import must leave out
            // the row with Id 1.
            using (SqliteConnection cnn = new SqliteConnection("Data Source=" + sdf))
            {
                cnn.Open();
                SqliteCommand cmd = new SqliteCommand(
                    "CREATE TABLE Remitente (Nombre TEXT, Domicilio TEXT, CodigoPostal TEXT, Localidad TEXT, Provincia TEXT, Id INTEGER);" +
                    "CREATE TABLE Destinatario (Nombre TEXT, Domicilio TEXT, CodigoPostal TEXT, Localidad TEXT, Provincia TEXT, Id INTEGER);" +
                    "CREATE TABLE CartaDocumento (Id INTEGER, Nombre TEXT, CuerpoRtf TEXT, IdRemitente INTEGER, IdDestinatario INTEGER);" +
                    "INSERT INTO Remitente VALUES ('ANA', 'CALLE 1', '1000', 'CABA', 'BUENOS AIRES', 7);" +
                    "INSERT INTO Destinatario VALUES ('LUIS', 'CALLE 2', '2000', 'ROSARIO', 'SANTA FE', 9);" +
                    "INSERT INTO CartaDocumento VALUES (1, 'Ejemplo', @rtf, 7, 9);" +
                    "INSERT INTO CartaDocumento VALUES (4, 'Intimacion', @rtf, 7, 9);", cnn);
                cmd.Parameters.AddWithValue("@rtf", rtf);
                cmd.ExecuteNonQuery();
            }
            // Deleting the whole data folder and clearing the collections makes Inicializar see a
            // first start with nothing saved.
            Directory.Delete(GlobalConfiguration.RootDataPath, true);
            GlobalConfiguration.Remitentes.Clear();
            GlobalConfiguration.CartaDocumentos.Clear();
            try
            {
                // Calling it twice checks the once-only rule: after the second call there must
                // still be one sender and one letter.
                Program.Inicializar();
                Program.Inicializar();
            }
            finally
            {
                // Runs even if Inicializar throws, so the test database never stays behind.
                File.Delete(sdf);
                if (File.Exists(respaldo))
                    File.Move(respaldo, sdf);
            }

            Assert.True(GlobalConfiguration.HasPreviousVersion);
            Assert.Equal("ANA", Assert.Single(GlobalConfiguration.Remitentes).Nombre);
            Entities.CartaDocumentoSaveAs carta = Assert.Single(GlobalConfiguration.CartaDocumentos);
            Assert.Equal("Intimacion", carta.Nombre);
            // The recipient and sender are the rows with Id 9 and Id 7 that the letter row names.
            Assert.Equal("LUIS", carta.Destinatario.Nombre);
            Assert.Equal("ANA", carta.NombreRemitente);
            // The body is compared as file text: the imported letter must point to a file with the
            // same contents as the RTF file the old row named.
            Assert.Equal(File.ReadAllText(rtf), File.ReadAllText(carta.CuerpoRtfPath));
        }
    }
}
