using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace DocumentoAlvevik.Presentation
{
    /// <summary>
    /// RichTextBox with native line queries and paragraph alignment, using Win32 edit-control
    /// messages.
    /// </summary>
    public class TextBoxEx : RichTextBox
    {
        #region Messages

        private const int EM_GETLINECOUNT = 0xba;
        private const int EM_LINEINDEX = 0xbb;
        private const int EM_LINELENGTH = 0xc1;
        private const int EM_SETEVENTMASK = 0x0400 + 69;
        private const int EM_GETPARAFORMAT = 0x0400 + 61;
        private const int EM_SETPARAFORMAT = 0x0400 + 71;
        private const int PFM_ALIGNMENT = 0x0008;
        private const int SCF_SELECTION = 0x0001;

        #endregion

        #region Structs

        /// <summary>
        /// Field order and sizes must match the native paragraph-format layout. cbSize, taken from
        /// Marshal.SizeOf, tells the control which layout it is receiving.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PARAFORMAT
        {
            public Int32 cbSize;
            public UInt32 dwMask;
            public Int16 wNumbering;
            public Int16 wReserved;
            public Int32 dxStartIndent;
            public Int32 dxRightIndent;
            public Int32 dxOffset;
            public Int16 wAlignment;
            public Int16 cTabCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public Int32[] rgxTabs;
            public Int32 dySpaceBefore;
            public Int32 dySpaceAfter;
            public Int32 dyLineSpacing;
            public Int16 sStyle;
            public Byte bLineSpacingRule;
            public Byte bOutlineLevel;
            public Int16 wShadingWeight;
            public Int16 wShadingStyle;
            public Int16 wNumberingStart;
            public Int16 wNumberingStyle;
            public Int16 wNumberingTab;
            public Int16 wBorderSpace;
            public Int16 wBorderWidth;
            public Int16 wBorders;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The steps below that answer Mono's RichTextBox run only there.
        /// </summary>
        private static readonly bool enMono = Type.GetType("Mono.Runtime") != null;

        public TextBoxEx()
        {
            this.Multiline = true;
            this.ScrollBars = RichTextBoxScrollBars.Vertical;
        }

        #endregion

        #region LineCount

        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet. DefWndProc sends the
        /// message straight to the native control.
        /// </summary>
        public int LineCount
        {
            get
            {
                Message m = Message.Create(this.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
                this.DefWndProc(ref m);
                int lineas = m.Result.ToInt32();
                // Mono answers 0 to the message; there the control's own line numbering counts
                // the lines as laid out.
                if (lineas == 0)
                    lineas = this.GetLineFromCharIndex(this.TextLength) + 1;
                return lineas;
            }
        }

        /// <summary>
        /// Returns the character index where the given line starts.
        /// </summary>
        public int LineIndex(int Index)
        {
            Message m = Message.Create(this.Handle, EM_LINEINDEX, (IntPtr)Index, IntPtr.Zero);
            this.DefWndProc(ref m);
            return m.Result.ToInt32();
        }

        /// <summary>
        /// EM_LINELENGTH takes a character index, not a line number. It returns the length of the
        /// line that holds that character.
        /// </summary>
        public int LineLength(int Index)
        {
            Message m = Message.Create(this.Handle, EM_LINELENGTH, (IntPtr)Index, IntPtr.Zero);
            this.DefWndProc(ref m);
            return m.Result.ToInt32();
        }

        #endregion

        #region Paragraph alignment

        public TextAlign SelectionAlignment
        {
            get
            {
                PARAFORMAT fmt = new PARAFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);
                SendMessage(new HandleRef(this, this.Handle), EM_GETPARAFORMAT, SCF_SELECTION, ref fmt);

                // Is paragraph alignment valid?
                if ((fmt.dwMask & PFM_ALIGNMENT) == 0)
                    return TextAlign.Left;

                return (TextAlign)fmt.wAlignment;
            }

            set
            {
                PARAFORMAT fmt = new PARAFORMAT();
                fmt.cbSize = Marshal.SizeOf(fmt);
                // Only alignment is in the mask, so the other paragraph settings of the selection
                // stay unchanged.
                fmt.dwMask = PFM_ALIGNMENT;
                fmt.wAlignment = (short)value;
                SendMessage(new HandleRef(this, this.Handle), EM_SETPARAFORMAT, SCF_SELECTION, ref fmt);
            }
        }

        #endregion

        #region Rtf

        /// <summary>
        /// Under Mono the getter writes a \par after the last line too, as long as that line keeps a
        /// line ending (it loses it only when the text's end is deleted), and the setter makes a new,
        /// empty line of it, so each round trip of Rtf would add a line at the end. The getter leaves
        /// that last \par out, so the text comes back as it was written.
        /// </summary>
        public new string Rtf
        {
            get { return SinParDeMas(base.Rtf, this.Text); }
            set { base.Rtf = value; }
        }

        /// <summary>
        /// Leaves out the last \par of Mono's RTF when the RTF holds more \par than the text has
        /// line breaks.
        /// </summary>
        private static string SinParDeMas(string rtf, string texto)
        {
            if (enMono && Regex.Matches(rtf, @"\\par\b").Count > texto.Split('\n').Length - 1)
                rtf = rtf.Remove(rtf.LastIndexOf("\\par"), 4);
            return rtf;
        }

        /// <summary>
        /// Under Mono LoadFile raises no TextChanged (Windows does), so an opened file is raised
        /// here, and is checked against the line limit like any edit.
        /// </summary>
        public new void LoadFile(string path, RichTextBoxStreamType fileType)
        {
            base.LoadFile(path, fileType);
            if (enMono)
                this.OnTextChanged(EventArgs.Empty);
        }

        #endregion

        #region Paste

        private string rtfAntesDePegar;
        private bool pegando;

        /// <summary>
        /// Under Mono the getter ends every selection's RTF with \par, a word inside a line too; as
        /// in Rtf, the \par that the selected text does not hold is left out.
        /// Under Mono the setter puts the first paragraph at the caret and each of the others at
        /// the start of the next line, so the caret's line is split at the caret first and the
        /// paragraphs join its two halves. With the caret at the end of a line that an empty line
        /// follows, RTF with a \par throws NullReferenceException in Document.PositionCaret; a
        /// space put at the start of the next line for the time of the insertion keeps the caret's
        /// line out of that case. Mono leaves the caret off the end of the pasted text, so it is
        /// put right after it. The steps raise a single TextChanged, once the paste is done, and
        /// Undo takes back the paste.
        /// </summary>
        public new string SelectedRtf
        {
            get { return SinParDeMas(base.SelectedRtf, this.SelectedText); }
            set
            {
                if (!enMono)
                {
                    base.SelectedRtf = value;
                    return;
                }
                string rtfAntes = this.Rtf;
                this.pegando = true;
                this.SelectedText = "";
                int inicio = this.SelectionStart;
                int despuesDelCaret = this.TextLength - inicio;
                if (Regex.IsMatch(value, @"\\par\b"))
                {
                    this.SelectedText = "\n";
                    this.Select(inicio, 0);
                }
                string resto = this.Text.Substring(inicio);
                bool espacio = resto == "\n" || resto.StartsWith("\n\n");
                int despuesDelEspacio = this.TextLength - inicio - 1;
                if (espacio)
                {
                    this.Select(inicio + 1, 0);
                    this.SelectedText = " ";
                    this.Select(inicio, 0);
                }
                base.SelectedRtf = value;
                if (espacio)
                {
                    this.Select(this.TextLength - despuesDelEspacio - 1, 1);
                    this.SelectedText = "";
                }
                this.Select(this.TextLength - despuesDelCaret, 0);
                this.pegando = false;
                this.rtfAntesDePegar = rtfAntes;
                this.OnTextChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The clipboard's RTF goes through SelectedRtf above; text without RTF is pasted as it is.
        /// </summary>
        public new void Paste()
        {
            if (Clipboard.ContainsText(TextDataFormat.Rtf))
                this.SelectedRtf = Clipboard.GetText(TextDataFormat.Rtf);
            else
                base.Paste();
        }

        /// <summary>
        /// Under Mono SelectAll selects nothing while the caret is on an empty last line, so the text
        /// is selected from its start to its end instead.
        /// </summary>
        public new void SelectAll()
        {
            this.Select(0, this.TextLength);
        }

        /// <summary>
        /// Mono leaves no undo step for an RTF insertion, so the text from before the last paste is
        /// put back whole.
        /// </summary>
        public new void Undo()
        {
            if (this.rtfAntesDePegar == null)
            {
                base.Undo();
                return;
            }
            this.Rtf = this.rtfAntesDePegar;
            this.rtfAntesDePegar = null;
        }

        public new void ClearUndo()
        {
            this.rtfAntesDePegar = null;
            base.ClearUndo();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!this.pegando)
                base.OnTextChanged(e);
        }

        /// <summary>
        /// Mono pastes Ctrl+V after the KeyDown handlers unless one of them handled the key, so
        /// Ctrl+V is handled here and goes through Paste above.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyData == (Keys.Control | Keys.V) && !e.Handled)
            {
                e.Handled = true;
                this.Paste();
            }
        }

        #endregion

        #region Typography

        private const Int32 EM_SETTYPOGRAPHYOPTIONS = 0x0400 + 202;
        private const Int32 WM_SETREDRAW = 0x000B;
        private const Int32 TO_ADVANCEDTYPOGRAPHY = 0x0001;

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern Int32 SendMessage(HandleRef hWnd, Int32 msg, Int32 wParam, ref PARAFORMAT lp);

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern Int32 SendMessage(HandleRef hWnd, Int32 msg, Int32 wParam, Int32 lParam);

        #endregion

        #region Custom event handling

        private int updating = 0;
        private int oldEventMask = 0;

        /// <summary>
        /// Runs each time the native handle is created or recreated. Rich edit needs advanced
        /// typography for justified alignment to render.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SendMessage(new HandleRef(this, this.Handle), EM_SETTYPOGRAPHYOPTIONS, TO_ADVANCEDTYPOGRAPHY, TO_ADVANCEDTYPOGRAPHY);
        }

        #endregion
    }
}
