using System.Diagnostics;
using System.Drawing;
using System.IO;

namespace DocumentoAlvevik.Printing.IECapt
{
    /// <summary>
    /// Renders an HTML file into an image with the capture program that ships beside the .exe.
    /// </summary>
    public static class IECaptHelper
    {
        /// <summary>
        /// The image is written to Printer._generatedSourceImage, the source image of the letter
        /// being built, and read back from there.
        /// </summary>
        public static Bitmap Shot(string htmlPath)
        {
            string imagePath = Core.Printing.Printer._generatedSourceImage;
            ProcessStartInfo info = new ProcessStartInfo(GlobalConfiguration.IECaptFile, "--url=\"" + htmlPath + "\" --out=\"" + imagePath + "\"");
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            using (Process proceso = Process.Start(info))
            {
                proceso.WaitForExit();
            }
            return new Bitmap(new MemoryStream(File.ReadAllBytes(imagePath)));
        }
    }
}
