// Stand-in for Itenso.Rtf, an RTF-to-HTML library that no package registry serves here. It holds
// only the members that the program calls and hands the conversion on to RtfPipe.
namespace Itenso.Rtf
{
    /// <summary>
    /// An RTF document ready to be converted.
    /// </summary>
    public interface IRtfDocument
    {
        string Rtf { get; }
    }
}

namespace Itenso.Rtf.Support
{
    public static class RtfInterpreterTool
    {
        private class RtfDocument : IRtfDocument
        {
            public string Rtf { get; set; }
        }

        public static IRtfDocument BuildDoc(string rtfText)
        {
            return new RtfDocument { Rtf = rtfText };
        }
    }
}

namespace Itenso.Rtf.Converter.Html
{
    public class RtfHtmlConverter
    {
        private readonly IRtfDocument document;

        public RtfHtmlConverter(IRtfDocument document)
        {
            this.document = document;
        }

        public string Convert()
        {
            return RtfPipe.Rtf.ToHtml(this.document.Rtf);
        }
    }
}
