// Stand-in for BrowserCapture.exe, a program that renders a web page into an image (a renderer,
// not rebuilt here). It takes --url=<html file> --out=<png file>, and draws the page's text, tags
// stripped and each paragraph on a line of its own, wrapped, in black on white, at the first
// font size that a paragraph names (10 pt where none does).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace BrowserCapture
{
    public static class Program
    {
        /// <summary>
        /// The width of the body editor's text under Mono, so that the body wraps as it was counted.
        /// </summary>
        private const int Ancho = 570;

        public static int Main(string[] args)
        {
            string url = null, salida = null;
            foreach (string arg in args)
            {
                if (arg.StartsWith("--url=")) url = arg.Substring(6).Trim('"');
                if (arg.StartsWith("--out=")) salida = arg.Substring(6).Trim('"');
            }
            if (url == null || salida == null)
            {
                Console.Error.WriteLine("Uso: BrowserCapture --url=<archivo html> --out=<archivo png>");
                return 1;
            }

            string html = File.ReadAllText(url, Encoding.UTF8);
            Match tamanio = Regex.Match(html, @"<p[^>]*font-size:\s*([0-9.]+)pt");
            float puntos = tamanio.Success ? float.Parse(tamanio.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : 10F;
            string texto = Regex.Replace(html, @"<br\s*/?>\s*</p>", string.Empty, RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, @"<(p|br|div|li|h[1-6])\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            texto = WebUtility.HtmlDecode(Regex.Replace(texto, "<[^>]*>", string.Empty)).Trim('\n', '\r');

            using (Font fuente = new Font("Arial", puntos))
            using (Bitmap medida = new Bitmap(1, 1))
            {
                SizeF tamanioTexto;
                using (Graphics g = Graphics.FromImage(medida))
                    tamanioTexto = g.MeasureString(texto, fuente, Ancho);
                using (Bitmap imagen = new Bitmap(Ancho, Math.Max(1, (int)Math.Ceiling(tamanioTexto.Height))))
                {
                    using (Graphics g = Graphics.FromImage(imagen))
                    {
                        g.Clear(Color.White);
                        g.DrawString(texto, fuente, Brushes.Black, new RectangleF(0, 0, Ancho, imagen.Height));
                    }
                    using (FileStream stream = File.Create(salida))
                        imagen.Save(stream, ImageFormat.Png);
                }
            }
            return 0;
        }
    }
}
