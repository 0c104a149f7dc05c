/*
 * Adapts an RDL Textbox to the TexteditBuffer base: insert and delete calls are forwarded to the
 * Textbox, Parse walks its paragraphs and text runs and reports alignment, spacing, fonts and text
 * to a ParserInterface, and CreateDrawer builds a drawer tree with one line group per paragraph.
 * Style changes arrive as property names with string values and are mapped to RDL style or
 * paragraph properties. Expression runs are handed on as fixed text with their display text, plain
 * runs as editable text. The wrapped Textbox is the only state the buffer holds.
 */
using System;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Drawing;
using Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class TexteditBufferRDL : TexteditBuffer
    {
        /// <summary>
        /// Must be set before any edit, parse or drawer call, since each of them uses it directly.
        /// </summary>
        private Textbox m_Textbox;
        /// <summary>
        /// Setting this switches all later edits, parses and drawers to the new textbox.
        /// </summary>
        public Textbox Textbox
        {
            get
            {
                return m_Textbox;
            }
            set
            {
                m_Textbox = value;
            }
        }


        /// <summary>
        /// The constructor is private, so this factory is how buffers are made; it returns the base
        /// type.
        /// </summary>
        public static TexteditBuffer Create(Textbox tb)
        {
            return new TexteditBufferRDL(tb);
        }

        private TexteditBufferRDL(Textbox tb)
        {
            m_Textbox = tb;
        }

        /// <summary>
        /// Gives one DrawerTextLines per paragraph inside a vertical drawer; a textbox without
        /// paragraphs yields an empty drawer.
        /// </summary>
        public override DrawerVert CreateDrawer()
        {
            Textbox tb = m_Textbox;
            // The timer helper is disposed when the block ends, so it spans the whole construction
            // including the return.
            using (new TimerHelper("CreateDrawerVert RDL"))
            {
                DrawerVert drawerVert = new DrawerVert();

                if (tb.Paragraphs != null)
                {
                    foreach (var para in tb.Paragraphs)
                    {
                        string liststyle = para.ListStyle.ToString();
                        int listlevel = para.ListLevel;
                        // A missing indent becomes a default RDLSize so ToMM below always has an
                        // object to call.
                        RDLSize leftRDLSize = para.LeftIndent ?? new RDLSize();
                        RDLSize rightRDLSize = para.RightIndent ?? new RDLSize();

                        // The left margin grows by one centimetre per list level on top of the
                        // left indent, both in millimetres: level 2 with a 5 mm indent gives 20 +
                        // 5 = 25 mm.
                        DrawerTextLines drawerTextLines = new DrawerTextLines()
                        {
                            Margin = new PaddingF()
                            {
                                Left = (new RDLSize("1cm")).ToMM() * listlevel + leftRDLSize.ToMM(),
                                Right = rightRDLSize.ToMM()
                            }
                        };

                        // Without a paragraph style the default style supplies the alignment; sty
                        // is then reused below for each run's style.
                        Style sty = para.Style ?? Style.DefaultStyle;
                        drawerTextLines.TextAlign = sty.TextAlign;

                        // SplitVars runs for every run in a separate pass, so all runs are split
                        // before the drawing loop reads any of them.
                        foreach (var run in para.TextRuns)
                        {
                            run.SplitVars();
                        }

                        foreach (var run in para.TextRuns)
                        {
                            // Defaults are black and the system default font; a run style replaces
                            // the font, and the colour only if the style has one.
                            Color color = (new RDLColor("Black")).ToColor();
                            Font font = SystemFonts.DefaultFont;

                            sty = run.Style;
                            if (sty != null)
                            {
                                if (sty.Color != null)
                                {
                                    color = sty.Color.ToColor();
                                }
                                font = sty.CreateFont();
                            }

                            // Runs without a value add nothing; expression runs show their display
                            // text and are marked fixed, plain runs show their value and are not.
                            if (run.Value != null)
                            {
                                string text = run.Value.ToString();

                                if (run.IsExpression)
                                {
                                    text = run.DisplayText();
                                    drawerTextLines.Children.Add(new DrawerTextRun(text) { Font = font, ForeColor = color, FixedText = true });
                                }
                                else
                                {
                                    drawerTextLines.Children.Add(new DrawerTextRun(text) { Font = font, ForeColor = color, FixedText = false });
                                }
                            }
                        }
                        drawerVert.Children.Add(drawerTextLines);
                    }
                }
                return drawerVert;
            }
        }


        /// <summary>
        /// Edits go straight to the textbox at the given character position; a newline becomes a
        /// new paragraph rather than a character.
        /// </summary>
        protected override void InsertNewline(int pos)
        {
            m_Textbox.InsertParagraph(pos);
        }

        protected override void InsertText(int pos, string text)
        {
            m_Textbox.InsertText(pos, text);
        }

        /// <summary>
        /// Pure insertion behaves the same as normal insertion for this buffer.
        /// </summary>
        protected override void InsertTextPure(int pos, string text)
        {
            InsertText(pos, text);
        }

        protected override void DeleteText(int pos, int len)
        {
            m_Textbox.DeleteText(pos, len);
        }


        /// <summary>
        /// Reports the textbox to the parser between Begin and End: padding from the textbox style
        /// when present, then every paragraph in order; with no paragraphs only Begin and End are
        /// called.
        /// </summary>
        public override void Parse(TexteditBuffer.ParserInterface parserinterface)
        {
            parserinterface.Begin();

            if (m_Textbox.Style != null)
            {
                PaddingF pad = m_Textbox.Style.GetPadding();
                parserinterface.Padding = pad;
            }

            if (m_Textbox.Paragraphs != null)
                m_Textbox.Paragraphs.ForAll(p => Parse(p, parserinterface));
            parserinterface.End();
        }

        private void Parse(RDL.Model.Paragraph paragraph, TexteditBuffer.ParserInterface parserinterface)
        {
            parserinterface.BlockStart();

            // Alignment and line height are only assigned when the paragraph has a style;
            // otherwise the parser interface keeps whatever values it already holds.
            if (paragraph.Style != null)
            {
                var style = paragraph.Style;
                // Center and Right map directly; every other value, Left included, becomes left
                // alignment.
                switch (style.TextAlign)
                {
                    case Style.TextAlignEnum.Center:
                        parserinterface.Alignment = TextAlignment.Center;
                        break;
                    case Style.TextAlignEnum.Right:
                        parserinterface.Alignment = TextAlignment.Right;
                        break;
                    default:
                        parserinterface.Alignment = TextAlignment.Left;
                        break;
                }

                RDLSize size = style.LineHeight;
                if (size != null)
                {
                    parserinterface.LineHeight = size.ToPixel();
                }
            }

            //paragraph
            RDLSize rdlSize = paragraph.SpaceBefore;
            // Each spacing and indent is converted to pixels and written only when set, so unset
            // ones leave that side of the padding as it was.
            if (rdlSize != null)
            {
                parserinterface.Padding.Top = rdlSize.ToPixel();
            }

            rdlSize = paragraph.SpaceAfter;
            if (rdlSize != null)
            {
                parserinterface.Padding.Bottom = rdlSize.ToPixel();
            }

            rdlSize = paragraph.LeftIndent;
            if (rdlSize != null)
            {
                parserinterface.Padding.Left = rdlSize.ToPixel();
            }

            rdlSize = paragraph.RightIndent;
            if (rdlSize != null)
            {
                parserinterface.Padding.Right = rdlSize.ToPixel();
            }

            rdlSize = paragraph.HangingIndent;
            if (rdlSize != null)
            {
                parserinterface.HangingIndent = rdlSize.ToPixel();
            }


            int listlevel = paragraph.ListLevel;
            string liststyle = paragraph.ListStyle.ToString();

            float size1 = 10.583333f;
            // Each list level adds 10.583333 mm converted to pixels at 96 per inch (0.03937008
            // inches per mm), about 40 px, on top of any left indent already set: level 2 adds
            // about 80 px.
            parserinterface.Padding.Left += size1 * listlevel * 0.03937008f * 96;

            int iTextRuns = paragraph.TextRuns.Count();
            // Only one trailing newline of the last run is cut: runs "A" and "B\n" are passed as
            // "A" and "B", while "B\n\n" would be passed as "B\n".
            for (int iTextRun = 0; iTextRun < iTextRuns; iTextRun++)
            {
                var run = paragraph.TextRuns[iTextRun];
                string text = run.Text;

                // "\n" am Ende entfernen (letztes TextRun muss entfernt werden, weil der Paragraph selbst mit einem \n beendet wird)
                if ((iTextRun + 1 == iTextRuns) && text.EndsWith("\n"))
                {
                    // The shortened text is only used for this parse; the run itself keeps its
                    // trailing newline.
                    text = text.SubstringS(0, text.Length - 1);
                }

                Parse(run, text, parserinterface);
            }

            parserinterface.BlockEnd();
        }

        /// <summary>
        /// A run style sets family, size, style and colour, the point size turned into millimetres
        /// by 0.35277778 (10 pt gives about 3.53), with black when the style has no colour; without
        /// a style Arial, regular, black and the size of a 10pt RDLSize are used.
        /// </summary>
        private void Parse(TextRun r, string text, TexteditBuffer.ParserInterface parserinterface)
        {
            if (r.Style != null)
            {
                parserinterface.FontFamily = r.Style.GetFontfamilyName();
                parserinterface.FontSize = r.Style.GetFontSize() * 0.35277778f;
                parserinterface.FontStyle = r.Style.GetFontStyle();
                parserinterface.ForeColor = (Color)(r.Style.Color ?? (RDLColor)Color.Black);
            }
            else
            {
                parserinterface.FontFamily = "Arial";
                parserinterface.FontSize = (float)new RDLSize("10pt");
                parserinterface.FontStyle = FontStyle.Regular;
                parserinterface.ForeColor = Color.Black;
            }

            // Expression runs go to FixedText with both their raw text and their display text;
            // plain runs go to Text.
            if (r.IsExpression)
            {
                parserinterface.FixedText(text, r.DisplayText(), 1);
            }
            else
            {
                parserinterface.Text(text, 1);
            }
        }

        /// <summary>
        /// Maps an editor property to an RDL style or paragraph setting over a range; blank and
        /// unknown names change nothing, names match case-insensitively, and val counts as true
        /// only if bool.TryParse reads it so, anything else giving false.
        /// </summary>
        public override void SetStyle(int left, int length, string prop, string val)
        {
            if (string.IsNullOrWhiteSpace(prop)) return;
            if (val == null) val = string.Empty;
            bool bVal; bool.TryParse(val, out bVal);
            switch (prop.ToLower())
            {
                case "bold":
                    m_Textbox.ModifyStyle(left, length, "FontWeight", bVal ? "Bold" : "Normal");
                    break;
                // Underline and strike both write TextDecoration, so setting one replaces the
                // other, and clearing either sets Default, which removes both.
                case "underline":
                    m_Textbox.ModifyStyle(left, length, "TextDecoration", bVal ? "Underline" : "Default");
                    break;
                case "italic":
                    m_Textbox.ModifyStyle(left, length, "FontStyle", bVal ? "Italic" : "Normal");
                    break;
                case "strike":
                    m_Textbox.ModifyStyle(left, length, "TextDecoration", bVal ? "LineThrough" : "Default");
                    break;
                // Font family and size pass val on unchanged, an empty string when none was given.
                case "font-family":
                    m_Textbox.ModifyStyle(left, length, "FontFamily", val);
                    break;
                case "font-size":
                    m_Textbox.ModifyStyle(left, length, "FontSize", val);
                    break;
                // Left alignment is set whatever val holds; right and center fall back to Left
                // unless val is true, so center with "false" yields Left.
                case "paragraph/textalign/left":
                    m_Textbox.ModifyParagraph(left, length, "TextAlign", Style.TextAlignEnum.Left.ToString());
                    break;
                case "paragraph/textalign/right":
                    m_Textbox.ModifyParagraph(left, length, "TextAlign", ((Style.TextAlignEnum)(bVal ? Style.TextAlignEnum.Right : Style.TextAlignEnum.Left)).ToString());
                    break;
                case "paragraph/textalign/center":
                    m_Textbox.ModifyParagraph(left, length, "TextAlign", ((Style.TextAlignEnum)(bVal ? Style.TextAlignEnum.Center : Style.TextAlignEnum.Left)).ToString());
                    break;
            }
        }

        /// <summary>
        /// Passes the current textbox to Create; the textbox itself is not cloned here.
        /// </summary>
        public override object Clone()
        {
            return Create(m_Textbox);
        }
    }
}
