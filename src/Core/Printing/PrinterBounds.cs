using System.Drawing;
using System.Drawing.Printing;

namespace DocumentoAlvevik.Core.Printing
{
    /// <summary>
    /// The whole physical page in the drawing coordinates of a page being printed. Drawing starts
    /// at the printer's hard margins, so the page's corner lies that far up and to the left.
    /// </summary>
    public class PrinterBounds
    {
        public Rectangle Bounds;

        public PrinterBounds(PrintPageEventArgs e)
        {
            this.Bounds = new Rectangle(e.PageBounds.X - (int)e.PageSettings.HardMarginX,
                                        e.PageBounds.Y - (int)e.PageSettings.HardMarginY,
                                        e.PageBounds.Width, e.PageBounds.Height);
        }
    }
}
