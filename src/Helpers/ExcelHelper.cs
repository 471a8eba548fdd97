/*
 * Reads sender and recipient rows from Excel workbooks through Office Interop into the shared
 * GlobalConfiguration collections, then saves those collections. Each import opens the target
 * workbook copy and walks its first sheet from row 3 down. ConvertToStringArray flattens each
 * row's cells into strings. The walk stops at the first row whose cells are all blank. Each field
 * is cut to a fixed length and uppercased before being appended. Afterwards the workbook is
 * closed, Excel is told to quit, and every process named EXCEL is ended. Imported rows are added
 * after whatever the collections already hold.
 */
using System;
using Excel = Microsoft.Office.Interop.Excel;
using DocumentoAlvevik.Entities;

namespace DocumentoAlvevik.Helpers
{
    public class ExcelHelper
    {

        /// <summary>
        /// Flattens a two-dimensional array row by row into a one-dimensional one, and turns null
        /// cells into "". It walks the array from its lower bounds because Excel returns 1-based
        /// arrays. For example, the range B3:F3 comes back as [1..1, 1..5] and gives five strings
        /// in column order. A one-dimensional array throws at GetLowerBound(1).
        /// </summary>
        public static string[] ConvertToStringArray(System.Array values)
        {

            // create a new string array
            string[] theArray = new string[values.Length];

            // Moves forward once per cell, so the total matches values.Length and every slot is
            // filled exactly once.
            int count = 0;

            // loop through the 2-D System.Array and populate the 1-D String Array
            for (int i = values.GetLowerBound(0); i <= values.GetUpperBound(0); i++)
            {
                for (int j = values.GetLowerBound(1); j <= values.GetUpperBound(1); j++)
                {
                    // Excel reports an empty cell as null.
                    if (values.GetValue(i, j) == null)
                        theArray[count] = "";
                    else
                        theArray[count] = values.GetValue(i, j).ToString();

                    count++;
                }

            }

            return theArray;

        }


        public static void ImportDestinatarios()
        {
            // Starts a new Excel instance to read the file.
            Excel.Application excelApp = new Excel.ApplicationClass();

            // The third argument, true, opens the workbook read-only.
            Excel.Workbook excelWorkbook = excelApp.Workbooks.Open(GlobalConfiguration.TargetDestinatarioXls, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            Excel.Sheets excelSheets = excelWorkbook.Worksheets;
            // Worksheet indexes start at 1, so this is the first sheet.
            Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelSheets.get_Item(1);


            // Data starts on row 3. 65536 is the last row of a legacy .xls worksheet.
            for (int i = 3; i <= 65536; i++)
            {
                // Columns B to F map in order to name, street address, postal code, town and
                // province.
                Excel.Range range = excelWorksheet.get_Range("B" + i.ToString(), "F" + i.ToString());
                System.Array array = (System.Array)range.Cells.get_Value(System.Reflection.Missing.Value);
                string[] stringArray = ConvertToStringArray(array);

                // A row counts as blank only if all five cells are empty after trimming, so a row
                // of spaces also ends the import. Rows below the first blank row are never read.
                int emptyCount = 0;
                for (int m = 0; m < stringArray.Length; m++)
                {
                    if (stringArray[m].Trim() == string.Empty)
                        emptyCount++;
                }
                if (emptyCount == stringArray.Length)
                    break;


                Destinatario destinatario = new Destinatario();
                // Each field is capped at a fixed length: 40, 40, 8, 15 and 23 characters. A
                // 45-character name keeps its first 40 characters, and a 40-character name passes
                // through unchanged.
                destinatario.Nombre = stringArray[0].Length >= 40 ? stringArray[0].Substring(0, 40).ToUpper() : stringArray[0].ToUpper();
                destinatario.Domicilio = stringArray[1].Length >= 40 ? stringArray[1].Substring(0, 40).ToUpper() : stringArray[1].ToUpper();
                destinatario.CodigoPostal = stringArray[2].Length >= 8 ? stringArray[2].Substring(0, 8).ToUpper() : stringArray[2].ToUpper();
                destinatario.Localidad = stringArray[3].Length >= 15 ? stringArray[3].Substring(0, 15).ToUpper() : stringArray[3].ToUpper();
                destinatario.Provincia = stringArray[4].Length >= 23 ? stringArray[4].Substring(0, 23).ToUpper() : stringArray[4].ToUpper();

                // Duplicates are not checked, so importing the same sheet twice adds every row
                // twice.
                GlobalConfiguration.Destinatarios.Add(destinatario);

            }

            // The save runs before Excel is closed. If Save throws, the Excel instance is left
            // running.
            GlobalConfiguration.Destinatarios.Save();
            excelWorkbook.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            excelApp.Workbooks.Close();
            excelApp.Quit();

            System.Diagnostics.Process[] myProcesses;
            // This ends every process named EXCEL, including workbooks the user has open in Excel,
            // not only the instance started above.
            myProcesses = System.Diagnostics.Process.GetProcessesByName("EXCEL");
            foreach (System.Diagnostics.Process instance in myProcesses)
            {
                instance.Kill();
            }
        }


        /// <summary>
        /// Works like ImportDestinatarios but reads columns B to J, nine fields per row, and adds
        /// to the sender collection.
        /// </summary>
        public static void ImportRemitentes()
        {
            Excel.Application excelApp = new Excel.ApplicationClass();

            Excel.Workbook excelWorkbook = excelApp.Workbooks.Open(GlobalConfiguration.TargetRemitenteXls, 0, true, 5, "", "", true, Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            Excel.Sheets excelSheets = excelWorkbook.Worksheets;
            Excel.Worksheet excelWorksheet = (Excel.Worksheet)excelSheets.get_Item(1);


            for (int i = 3; i <= 65536; i++)
            {
                // The four extra columns, G to J, are document type, document number, printed
                // signature name and role.
                Excel.Range range = excelWorksheet.get_Range("B" + i.ToString(), "J" + i.ToString());
                System.Array array = (System.Array)range.Cells.get_Value(System.Reflection.Missing.Value);
                string[] stringArray = ConvertToStringArray(array);

                int emptyCount = 0;
                for (int m = 0; m < stringArray.Length; m++)
                {
                    if (stringArray[m].Trim() == string.Empty)
                        emptyCount++;
                }
                // Here a row is blank only when all nine cells are empty.
                if (emptyCount == stringArray.Length)
                    break;


                Remitente remitente = new Remitente();
                remitente.Nombre = stringArray[0].Length >= 40 ? stringArray[0].Substring(0, 40).ToUpper() : stringArray[0].ToUpper();
                remitente.Domicilio = stringArray[1].Length >= 40 ? stringArray[1].Substring(0, 40).ToUpper() : stringArray[1].ToUpper();
                remitente.CodigoPostal = stringArray[2].Length >= 8 ? stringArray[2].Substring(0, 8).ToUpper() : stringArray[2].ToUpper();
                remitente.Localidad = stringArray[3].Length >= 15 ? stringArray[3].Substring(0, 15).ToUpper() : stringArray[3].ToUpper();
                remitente.Provincia = stringArray[4].Length >= 23 ? stringArray[4].Substring(0, 23).ToUpper() : stringArray[4].ToUpper();
                // The added fields are capped at 6, 15, 35 and 35 characters.
                remitente.TipoDocumento = stringArray[5].Length >= 6 ? stringArray[5].Substring(0, 6).ToUpper() : stringArray[5].ToUpper();
                remitente.NumeroDocumento = stringArray[6].Length >= 15 ? stringArray[6].Substring(0, 15).ToUpper() : stringArray[6].ToUpper();
                remitente.AclaracionFirma = stringArray[7].Length >= 35 ? stringArray[7].Substring(0, 35).ToUpper() : stringArray[7].ToUpper();
                remitente.Cargo = stringArray[8].Length >= 35 ? stringArray[8].Substring(0, 35).ToUpper() : stringArray[8].ToUpper();

                GlobalConfiguration.Remitentes.Add(remitente);

            }

            GlobalConfiguration.Remitentes.Save();
            excelWorkbook.Close(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
            excelApp.Workbooks.Close();
            excelApp.Quit();


            System.Diagnostics.Process[] myProcesses;
            // As in ImportDestinatarios, this ends every running Excel process.
            myProcesses = System.Diagnostics.Process.GetProcessesByName("EXCEL");
            foreach (System.Diagnostics.Process instance in myProcesses)
            {
                instance.Kill();
            }
        }


    }
}
