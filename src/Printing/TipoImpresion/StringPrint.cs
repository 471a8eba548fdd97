using System.Collections.Generic;
using System.Drawing;

namespace DocumentoAlvevik.Printing.TipoImpresion
{
    /// <summary>
    /// A block of text lines drawn from one start point, one line below the other.
    /// </summary>
    public class StringPrint
    {
        public List<string> Strings = new List<string>();
        public Point StartPosition;
    }
}
