// Stand-in for Microsoft.Office.Interop.Excel, which drives an installed Excel (a host program
// that is not on this machine). It holds only the members that the program calls and reads the
// real .xls or .xlsx file through ExcelDataReader.
using System;
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlMacintosh = 1,
        xlWindows = 2,
        xlMSDOS = 3
    }

    public interface Application
    {
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get { return this.workbooks; }
        }

        public void Quit()
        {
            this.workbooks.Close();
        }
    }

    public class Workbooks
    {
        private readonly List<Workbook> abiertos = new List<Workbook>();

        /// <summary>
        /// Reads every sheet of the file at once; the other arguments of Excel's Open (read-only,
        /// format, passwords and the rest) do not change what is read.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook libro = new Workbook();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    Worksheet hoja = new Worksheet();
                    while (reader.Read())
                    {
                        object[] fila = new object[reader.FieldCount];
                        for (int i = 0; i < fila.Length; i++)
                            fila[i] = reader.GetValue(i);
                        hoja.Filas.Add(fila);
                    }
                    libro.Worksheets.Hojas.Add(hoja);
                } while (reader.NextResult());
            }
            this.abiertos.Add(libro);
            return libro;
        }

        public void Close()
        {
            this.abiertos.Clear();
        }
    }

    public class Workbook
    {
        private readonly Sheets worksheets = new Sheets();

        public Sheets Worksheets
        {
            get { return this.worksheets; }
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            this.worksheets.Hojas.Clear();
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> Hojas = new List<Worksheet>();

        /// <summary>
        /// Index is 1-based, as in Excel.
        /// </summary>
        public object get_Item(object Index)
        {
            return this.Hojas[Convert.ToInt32(Index) - 1];
        }
    }

    public class Worksheet
    {
        internal readonly List<object[]> Filas = new List<object[]>();

        /// <summary>
        /// The rectangle between two cells such as "B3" and "F3".
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            int fila1, columna1, fila2, columna2;
            LeerCelda((string)Cell1, out fila1, out columna1);
            LeerCelda((string)Cell2, out fila2, out columna2);
            return new Range(this, Math.Min(fila1, fila2), Math.Min(columna1, columna2),
                Math.Abs(fila2 - fila1) + 1, Math.Abs(columna2 - columna1) + 1);
        }

        private static void LeerCelda(string celda, out int fila, out int columna)
        {
            int i = 0;
            columna = 0;
            while (i < celda.Length && char.IsLetter(celda[i]))
            {
                columna = columna * 26 + (char.ToUpperInvariant(celda[i]) - 'A' + 1);
                i++;
            }
            fila = int.Parse(celda.Substring(i));
        }

        internal object Valor(int fila, int columna)
        {
            if (fila > this.Filas.Count || columna > this.Filas[fila - 1].Length)
                return null;
            return this.Filas[fila - 1][columna - 1];
        }
    }

    public class Range
    {
        private readonly Worksheet hoja;
        private readonly int fila, columna, filas, columnas;

        internal Range(Worksheet hoja, int fila, int columna, int filas, int columnas)
        {
            this.hoja = hoja;
            this.fila = fila;
            this.columna = columna;
            this.filas = filas;
            this.columnas = columnas;
        }

        public Range Cells
        {
            get { return this; }
        }

        /// <summary>
        /// The cells' values as a 1-based two-dimensional array, null where a cell is empty.
        /// </summary>
        public object get_Value(object RangeValueDataType)
        {
            Array valores = Array.CreateInstance(typeof(object), new int[] { this.filas, this.columnas }, new int[] { 1, 1 });
            for (int i = 1; i <= this.filas; i++)
                for (int j = 1; j <= this.columnas; j++)
                    valores.SetValue(this.hoja.Valor(this.fila + i - 1, this.columna + j - 1), i, j);
            return valores;
        }
    }
}
