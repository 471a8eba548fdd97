/*
 * Renders a letter as images and sends it either to a printer or into a PDF, once for each
 * sender/recipient pairing. For each pairing, the shared daPrintLayout is set first. BuildDocument
 * then draws the layout's text fields onto its background and saves a temporary PNG. The RTF body
 * is converted to HTML and captured as a bitmap, and CaptureAux pastes that bitmap onto the PNG.
 * The printer path saves this composite and lets the PrintPage handler draw it onto a zero-margin
 * Legal page; the PDF path centres it on a Legal page and adds two clones. Static fields carry the
 * current layout and file paths between these steps.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Itenso.Rtf;
using Itenso.Rtf.Converter.Html;
using Itenso.Rtf.Support;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

#endregion

namespace DocumentoAlvevik.Core.Printing
{
    #region Class Printer

    public static class Printer
    {
        #region Fields

        const string _imageExtension = ".png";
        const string _htmlExtension = ".html";
        /// <summary>
        /// Read once when the class is first used; file names are appended straight onto it, so it
        /// has to end with a path separator for the files to land inside the folder.
        /// </summary>
        static string _path = GlobalConfiguration.TempPath;
        /// <summary>
        /// Created for each PrintToPrinter run and reused for every pairing in that run; the
        /// BeginPrint and PrintPage handlers reach it through this static field.
        /// </summary>
        static PrintDocument pd;
        /// <summary>
        /// _pdfName is assigned by GeneratePDF and read by PrintToPDF when saving, so it holds the
        /// name passed with the last generated page.
        /// </summary>
        private static string _name, _pdfName;
        /// <summary>
        /// Paths built from one new GUID per pairing; PrintPage opens _generatedOutputImage from
        /// disk, so it must name the saved composite before pd.Print is called.
        /// </summary>
        public static string _generatedSourceImage, _generatedOutputImage, _generatedHtml;
        /// <summary>
        /// Both hold the path of the PNG returned by BuildDocument; CaptureAux loads
        /// _backgroundImage as the canvas for the body.
        /// </summary>
        static string imageOutput = string.Empty;
        static string _backgroundImage;
        #endregion

        /// <summary>
        /// Layout for the pairing being rendered; BuildDocument and CaptureAux read its background,
        /// text positions and coordinates, so each loop replaces it before calling Print or
        /// GeneratePDF.
        /// </summary>
        public static DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout daPrintLayout;

        /// <summary>
        /// Print directly to printer.
        /// </summary>
        public static void PrintToPrinter(string rtfContent)
        {
            PrintDialog pDialog = new PrintDialog();
            pDialog.UseEXDialog = true;
            // This copy count travels with the PrinterSettings handed to the PrintDocument below,
            // and the user can change it in the dialog.
            pDialog.PrinterSettings.Copies = 3;
            DialogResult result = pDialog.ShowDialog();

            if (result == DialogResult.OK) 
            {
                // Printing goes ahead only when the warning is confirmed with OK.
                if (MessageBox.Show("Esta operación puede tomar algunos minutos.\n\r\n\r ASEGURESE QUE LA IMPRESORA TENGA HOJAS OFICIO CARGADAS", "Documento Alvevik", MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
                    return;
                pd = new PrintDocument();
                pd.PrinterSettings = pDialog.PrinterSettings;
                pd.BeginPrint += new PrintEventHandler(printDoc_BeginPrint);
                pd.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
                // StandardPrintController sends pages without a progress window, so each pd.Print
                // call in the loops below runs silently.
                pd.PrintController = new StandardPrintController();

                DocumentoAlvevik.Printing.TipoImpresion.EnumTipoImpresion type = GlobalConfiguration.CartaDocumento.enumTipoImpresion;

                // Several recipients take precedence: each gets a job with the first sender, and
                // extra senders are not used. Only with a single recipient does each sender get a
                // job. For example, 3 recipients and 2 senders give 3 jobs, all from the first
                // sender. Both lists need at least one entry, since index 0 is read.
                if (GlobalConfiguration.CartaDocumento.Destinatarios.Count > 1)
                {
                    foreach (Entities.Destinatario dest in GlobalConfiguration.CartaDocumento.Destinatarios)
                    {
                        daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, GlobalConfiguration.CartaDocumento.Remitentes[0], dest, pd.PrinterSettings.PrinterName);
                        Print(rtfContent);
                    }
                }
                else if (GlobalConfiguration.CartaDocumento.Remitentes.Count > 1)
                {
                    foreach (Entities.Remitente remit in GlobalConfiguration.CartaDocumento.Remitentes)
                    {
                        daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, remit, GlobalConfiguration.CartaDocumento.Destinatarios[0], pd.PrinterSettings.PrinterName);
                        Print(rtfContent);
                    }
                }
                else
                {
                    daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, GlobalConfiguration.CartaDocumento.Remitentes[0], GlobalConfiguration.CartaDocumento.Destinatarios[0], pd.PrinterSettings.PrinterName);
                    Print(rtfContent);
                }      
            }           
            
        }

        /// <summary>
        /// Builds the layout PNG, turns the RTF body into a bitmap, composites the two, saves the
        /// result to _generatedOutputImage and starts one print job for it.
        /// </summary>
        private static void Print(string rtfContent)
        {
            imageOutput = BuildDocument();
            _backgroundImage = imageOutput;

            _name = Guid.NewGuid().ToString();
            _generatedSourceImage = _path + _name + _imageExtension;
            _generatedOutputImage = _path + _name + "_Out" + _imageExtension;
            _generatedHtml = _path + _name + _htmlExtension;

            // Drops the last closing brace along with the single character before it, then appends
            // \par and a new closing brace. If the text has no '}' or it is the first character,
            // Substring gets a negative length and throws ArgumentOutOfRangeException.
            rtfContent = rtfContent.Substring(0, rtfContent.LastIndexOf('}') - 1) + @"\par}";

            IRtfDocument document = RtfInterpreterTool.BuildDoc(rtfContent);
            RtfHtmlConverter converter = new RtfHtmlConverter(document);
            string html = converter.Convert();
            // The GUID name makes this a new file, and closing the writer flushes the HTML before
            // the capture helper reads it.
            FileStream fileStream = System.IO.File.OpenWrite(_generatedHtml);
            StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
            streamWriter.Write(html);
            streamWriter.Close();
            // The capture helper renders the HTML file to a bitmap, which CaptureAux lays over the
            // background; CaptureAux disposes that captured bitmap itself.
            Bitmap b = CaptureAux(DocumentoAlvevik.Printing.IECapt.IECaptHelper.Shot(_generatedHtml));
            b.Save(_generatedOutputImage);
            b.Dispose();
            // Raises BeginPrint and then PrintPage, which loads the image just saved; each pairing
            // is a separate job.
            pd.Print();
        }
        private static void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Legal paper of 8.5 x 14 inches in hundredths of an inch.
            PaperSize oficio = new PaperSize("Legal", 850, 1400);
            // Setting RawKind makes this PaperSize report the Legal kind instead of Custom.
            oficio.RawKind = (int)PaperKind.Legal;
            pd.PrinterSettings.DefaultPageSettings.PaperSize = oficio;
            pd.PrinterSettings.PrinterName = pd.PrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
            pd.DefaultPageSettings.PaperSize = pd.PrinterSettings.DefaultPageSettings.PaperSize;
            // Zero margins so the page bounds can cover the whole sheet.
            pd.DefaultPageSettings.Margins.Bottom = 0;
            pd.DefaultPageSettings.Margins.Top = 0;
            pd.DefaultPageSettings.Margins.Left = 0;
            pd.DefaultPageSettings.Margins.Right = 0;
        }

        private static void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The composite is stretched by DrawImage to the rectangle PrinterBounds derives from
            // the event args, whatever its pixel size.
            PrinterBounds bounds = new PrinterBounds(e);
            Bitmap img = new Bitmap(_generatedOutputImage);

            e.Graphics.DrawImage(img, bounds.Bounds);

            // One image per job, so printing stops after this page; extra copies come from the
            // copy count in the printer settings.
            e.HasMorePages = false;
            // The bitmap is released so the output PNG file is not held open between pages. The
            // Graphics belongs to the print controller, which still draws the page with it.
            img.Dispose();
        }
        /// <summary>
        /// Print to a PDF.
        /// </summary>
        public static void PrintToPDF(string rtfContent, string pdfName)
        {
            // PDF pages always use the HojaBlanco layout and no printer name.
            DocumentoAlvevik.Printing.TipoImpresion.EnumTipoImpresion type = DocumentoAlvevik.Printing.TipoImpresion.EnumTipoImpresion.HojaBlanco;
            PdfDocument doc = new PdfDocument();


            // Same pairing rule as PrintToPrinter, except that every pairing's pages go into the
            // single doc.
            if (GlobalConfiguration.CartaDocumento.Destinatarios.Count > 1)
            {
                foreach (Entities.Destinatario dest in GlobalConfiguration.CartaDocumento.Destinatarios)
                {
                    daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, GlobalConfiguration.CartaDocumento.Remitentes[0], dest, null);
                    GeneratePDF(rtfContent, pdfName, doc);
                }
            }
            else if (GlobalConfiguration.CartaDocumento.Remitentes.Count > 1)
            {
                foreach (Entities.Remitente remit in GlobalConfiguration.CartaDocumento.Remitentes)
                {
                    daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, remit, GlobalConfiguration.CartaDocumento.Destinatarios[0], null);
                    GeneratePDF(rtfContent, pdfName, doc);
                }
            }
            else
            {
                daPrintLayout = new DocumentoAlvevik.Printing.TipoImpresion.DAPrintLayout(type, GlobalConfiguration.CartaDocumento.Remitentes[0], GlobalConfiguration.CartaDocumento.Destinatarios[0], null);
                GeneratePDF(rtfContent, pdfName, doc);
            }

            
            // _pdfName was set by GeneratePDF from pdfName; every branch above calls GeneratePDF
            // at least once, so it is set by this point.
            doc.Save(_pdfName);
            doc.Close();
            
        }
        private static void GeneratePDF(string rtfContent, string pdfName, PdfDocument doc)
        {
            imageOutput = BuildDocument();
            _pdfName = pdfName;
            // Checked after BuildDocument, so an empty body throws only after the layout PNG has
            // already been written to the temp folder.
            if (rtfContent.Trim().Equals(string.Empty))
            {
                throw new Exception("El cuadro de texto no puede estar vacío.");
            }
            _backgroundImage = imageOutput;

            _name = Guid.NewGuid().ToString();
            _generatedSourceImage = _path + _name + _imageExtension;
            _generatedOutputImage = _path + _name + "_Out" + _imageExtension;
            _generatedHtml = _path + _name + _htmlExtension;

            rtfContent = rtfContent.Substring(0, rtfContent.LastIndexOf('}') - 1) + @"\par}";

            IRtfDocument document = RtfInterpreterTool.BuildDoc(rtfContent);
            RtfHtmlConverter converter = new RtfHtmlConverter(document);
            string html = converter.Convert();
            FileStream fileStream = System.IO.File.OpenWrite(_generatedHtml);
            StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
            streamWriter.Write(html);
            streamWriter.Close();
            Bitmap b = CaptureAux(DocumentoAlvevik.Printing.IECapt.IECaptHelper.Shot(_generatedHtml));

            // Each pairing adds one Legal page, and the two clones below follow it, so a run with
            // N pairings yields 3N pages.
            PdfPage page = new PdfPage();
            page.Size = PdfSharp.PageSize.Legal;
            doc.AddPage(page);

            XGraphics gfx = XGraphics.FromPdfPage(page);
            MemoryStream png = new MemoryStream();
            b.Save(png, ImageFormat.Png);
            b.Dispose();
            XImage img = XImage.FromStream(png);
            // Centres the body using its size in points, which depends on the image's resolution.
            // For example, a 612-point-wide Legal page and a 552-point-wide image give x = 30. A
            // larger image gives a negative offset and extends past the page edges.
            double x = (page.Width.Point - img.PointWidth) / 2,
                    y = (page.Height.Point - img.PointHeight) / 2;
            gfx.DrawImage(img, x, y);
            // The drawing is written to the page when its XGraphics is disposed, and the two
            // copies are cloned only after that, so all three PDF pages show the same letter.
            gfx.Dispose();
            PdfPage page2 = (PdfPage)page.Clone();
            PdfPage page3 = (PdfPage)page.Clone();
            doc.AddPage(page2);
            doc.AddPage(page3);
           
        }

        private static string BuildDocument()
        {
            // The text is drawn onto a new Bitmap made from the layout's background.
            Bitmap fullImage = new Bitmap(daPrintLayout.ImageBackground);
            Graphics gFullImage = Graphics.FromImage(fullImage);
            gFullImage.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            gFullImage.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            System.Type type = daPrintLayout.GetType();
            // Every public property of the layout is read and cast to StringPrint, so a property
            // of another type throws InvalidCastException, and a null value fails at
            // value.Strings.
            PropertyInfo[] properties = type.GetProperties();

            foreach (PropertyInfo property in properties)
            {
                DocumentoAlvevik.Printing.TipoImpresion.StringPrint value = (DocumentoAlvevik.Printing.TipoImpresion.StringPrint)property.GetValue(daPrintLayout, null);
                for (int index = 0; index < value.Strings.Count; index++)
                {
                    Point tmpStartpoint = value.StartPosition;
                    // Lines of one field stack downward by Multiplicador pixels. With
                    // StartPosition (100, 200) and Multiplicador 15, the string at index 2 is
                    // drawn at Y 230.
                    tmpStartpoint.Y += (index * daPrintLayout.printingCoords.Multiplicador); // La altura del string + un margen.
                    // Two properties are matched by name and centred in a fixed box starting at
                    // the computed point: 910x100 for AclaracionFirmaCargo, 580x50 for
                    // TipoNroDocumento. These checks come before the tab split, so tabs in these
                    // fields are not turned into columns.
                    if (property.Name == "AclaracionFirmaCargo")
                    {
                        Rectangle rect = new Rectangle(tmpStartpoint, new Size(910, 100));
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        gFullImage.DrawString(value.Strings[index], new Font("Arial", 8, FontStyle.Regular), Brushes.Black, rect, stringFormat);
                    }
                    else if (property.Name == "TipoNroDocumento")
                    {
                        Rectangle rect = new Rectangle(tmpStartpoint, new Size(580, 50));
                        StringFormat stringFormat = new StringFormat();
                        stringFormat.Alignment = StringAlignment.Center;
                        stringFormat.LineAlignment = StringAlignment.Center;
                        gFullImage.DrawString(value.Strings[index], new Font("Arial", 8, FontStyle.Regular), Brushes.Black, rect, stringFormat);
                    }
                    else if (value.Strings[index].Split('\t').Length > 1)
                    {
                        string[] elements = value.Strings[index].Split('\t');
                        gFullImage.DrawString(elements[0], new Font("Arial", 8, FontStyle.Regular), new SolidBrush(Color.Black), tmpStartpoint.X, tmpStartpoint.Y);
                        gFullImage.DrawString(elements[1], new Font("Arial", 8, FontStyle.Regular), new SolidBrush(Color.Black), tmpStartpoint.X + daPrintLayout.printingCoords.FormularioPreimpresoSeparacion1, tmpStartpoint.Y);
                        if (elements.Length > 2)
                            gFullImage.DrawString(elements[2], new Font("Arial", 8, FontStyle.Regular), new SolidBrush(Color.Black), tmpStartpoint.X + daPrintLayout.printingCoords.FormularioPreimpresoSeparacion2, tmpStartpoint.Y);
                    }
                    else
                    {
                        gFullImage.DrawString(value.Strings[index], new Font("Arial", 8, FontStyle.Regular), new SolidBrush(Color.Black), tmpStartpoint);
                    }
                }
                
            }
            // Saved under a new GUID name in the temp folder; the returned path becomes
            // _backgroundImage for CaptureAux.
            string path = GlobalConfiguration.TempPath + System.Guid.NewGuid().ToString() + ".png";
            fullImage.Save(path);
            gFullImage.Dispose();
            fullImage.Dispose();
            return path;
        }
        /// <summary>
        /// Loads the background PNG from _backgroundImage and draws the given body image over it at
        /// its own pixel size, offset by the layout's BodyX/BodyY plus the global edge corrections.
        /// It returns the composite, which the caller must dispose. The input bitmap is disposed
        /// here and must not be used after the call.
        /// </summary>
        private static Bitmap CaptureAux(Bitmap image)
        {

            Bitmap FullImage = new Bitmap(_backgroundImage);
            Graphics FullImageG = Graphics.FromImage(FullImage);
            FullImageG.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            FullImageG.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            // With BodyX 50 and EdgeXFix 5, for example, the body's left edge lands at pixel 55 of
            // the background.
            FullImageG.DrawImage(image, daPrintLayout.printingCoords.BodyX + GlobalConfiguration.EdgeXFix,
                                        daPrintLayout.printingCoords.BodyY + GlobalConfiguration.EdgeYFix,
                                        image.Width, image.Height);
            FullImageG.Dispose();
            image.Dispose();
            return FullImage;
        }
    }
    #endregion
}
