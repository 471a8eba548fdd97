/*
 * Moves data from an earlier version's SQL Server Compact database into the XML-backed
 * collections. CheckPreviousVersionData must run first: it sets the static DatabasePath and
 * reports whether that file exists. ImportDataFromPreviousVersion then reads that path. It
 * upgrades the database file, copies all senders and recipients, deletes letter rows 1 to 3, and
 * rebuilds each remaining letter. For each letter it looks up the sender and recipient by id and
 * copies the body RTF into SavedRTFsPath. Each collection is saved once its loop ends.
 */
using System.Text;
using DocumentoAlvevik.Entities;
using System.IO;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace DocumentoAlvevik.Import
{
    public class ImportHelper
    {
        /// <summary>
        /// Null until CheckPreviousVersionData runs, which leaves the connection string with an
        /// empty data source.
        /// </summary>
        private static string DatabasePath;

        public static void ImportDataFromPreviousVersion()
        {
            // The quotes let the path contain spaces.
            string connString = "Data Source=\"" + DatabasePath + "\"";
            using (SqlCeEngine engine = new SqlCeEngine(connString))
            {
                engine.LocalConnectionString = connString;
                try
                {
                    // Converts an older-format database file in place. Any exception is ignored,
                    // and reading goes ahead on the file as it is.
                    engine.Upgrade(connString);
                }
                catch
                {

                }
            }

            using (SqlCeConnection cnn = new SqlCeConnection(connString))
            {
                cnn.Open();
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM Remitente", cnn))
                {
                    // Columns are read by position, 0 to 4 as name through province. GetString
                    // throws on a null or non-text value.
                    SqlCeDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        Entities.Remitente remitente = new Remitente();
                        remitente.Nombre = rdr.GetString(0);
                        remitente.Domicilio = rdr.GetString(1);
                        remitente.CodigoPostal = rdr.GetString(2);
                        remitente.Localidad = rdr.GetString(3);
                        remitente.Provincia = rdr.GetString(4);

                        // Rows are added to what the collection already holds, and the collection
                        // is saved once after the last row.
                        GlobalConfiguration.Remitentes.Add(remitente);
                    }
                    GlobalConfiguration.Remitentes.Save();
                }
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM Destinatario", cnn))
                {
                    SqlCeDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        Entities.Destinatario destinatario = new Destinatario();
                        destinatario.Nombre = rdr.GetString(0);
                        destinatario.Domicilio = rdr.GetString(1);
                        destinatario.CodigoPostal = rdr.GetString(2);
                        destinatario.Localidad = rdr.GetString(3);
                        destinatario.Provincia = rdr.GetString(4);

                        GlobalConfiguration.Destinatarios.Add(destinatario);
                    }
                    GlobalConfiguration.Destinatarios.Save();
                }

                // This removes rows from the source database file itself, before the letters are
                // read, so those ids are never imported.
                using (SqlCeCommand cmd = new SqlCeCommand("DELETE FROM CartaDocumento WHERE Id IN (1,2,3)", cnn))
                {
                    cmd.ExecuteNonQuery();
                }

                using (SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM CartaDocumento", cnn))
                {
                    SqlCeDataReader rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        Entities.CartaDocumentoSaveAs cartaDocumentoSaveAs = new CartaDocumentoSaveAs();
                        // Columns are used by position: 1 is the name, 2 the RTF path, 3 the
                        // sender id and 4 the recipient id.
                        cartaDocumentoSaveAs.Nombre = rdr.GetString(1);

                        
                        using (SqlCeCommand cmdRemitente = new SqlCeCommand("SELECT * FROM Remitente Where Id=@id", cnn))
                        {
                            cmdRemitente.Parameters.AddWithValue("@id", rdr.GetInt32(3));
                            SqlCeResultSet rs = cmdRemitente.ExecuteResultSet(ResultSetOptions.Scrollable);
                            // The result of Read is not checked. If no row has that id, the
                            // indexer below throws.
                            rs.Read();
                            Remitente remitente = new Remitente();
                            remitente.Nombre = rs[0].ToString();
                            remitente.Domicilio = rs[1].ToString();
                            remitente.CodigoPostal = rs[2].ToString();
                            remitente.Localidad = rs[3].ToString();
                            remitente.Provincia = rs[4].ToString();
                            
                            // The saved letter holds a single sender, plus its name for display.
                            cartaDocumentoSaveAs.Remitente = remitente;
                            cartaDocumentoSaveAs.NombreRemitente = remitente.Nombre;
                            rs.Dispose();
                        }
                        
                        using (SqlCeCommand cmdDestinatario = new SqlCeCommand("SELECT * FROM Destinatario Where Id=@id", cnn))
                        {
                            cmdDestinatario.Parameters.AddWithValue("@id", rdr.GetInt32(4));
                            SqlCeResultSet rs = cmdDestinatario.ExecuteResultSet(ResultSetOptions.Scrollable);
                            rs.Read();
                            Destinatario destinatario = new Destinatario();
                            destinatario.Nombre = rs[0].ToString();
                            destinatario.Domicilio = rs[1].ToString();
                            destinatario.CodigoPostal = rs[2].ToString();
                            destinatario.Localidad = rs[3].ToString();
                            destinatario.Provincia = rs[4].ToString();

                            cartaDocumentoSaveAs.Destinatario = destinatario;
                            cartaDocumentoSaveAs.NombreDestinatario = destinatario.Nombre;
                            rs.Dispose();
                        }
                        // File.Copy does not overwrite, so a second letter with the same name
                        // throws. The name is used directly as the file name.
                        File.Copy(rdr.GetString(2), GlobalConfiguration.SavedRTFsPath + cartaDocumentoSaveAs.Nombre + ".rtf");
                        cartaDocumentoSaveAs.CuerpoRtfPath =  GlobalConfiguration.SavedRTFsPath + cartaDocumentoSaveAs.Nombre + ".rtf";
                        GlobalConfiguration.CartaDocumentos.Add(cartaDocumentoSaveAs);

                    }
                    // The letters are saved only after the loop ends. An exception partway through
                    // leaves them unsaved, while senders and recipients have already been saved.
                    GlobalConfiguration.CartaDocumentos.Save();

                }




                cnn.Close();
                cnn.Dispose();

            }
        }

        public static bool CheckPreviousVersionData()
        {
            // UserAppDataPath ends in company\product\version, so three parent steps reach the
            // folder above the company. Example: ...\Roaming\Co\App\1.0 gives
            // ...\Roaming\Documento Alvevik\Documento_Alvevik.sdf.
            string currentVersion = Directory.GetParent(Application.UserAppDataPath).FullName;
            string jaltarioSAS = Directory.GetParent(currentVersion).FullName;
            string companyRoot = Directory.GetParent(jaltarioSAS).FullName;
            // DatabasePath is set even when the file turns out not to exist.
            DatabasePath = companyRoot + "\\Documento Alvevik\\Documento_Alvevik.sdf";
            if (File.Exists(DatabasePath))
                return true;
            else
                return false;

        }

     
    }
}
