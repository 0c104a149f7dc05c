/*
 * Turns a small HTML subset into a tree of drawer elements and maps flat character offsets onto
 * that tree for text editing. CreateDrawer builds one DrawerVert whose DrawerTextLines children
 * are lines and whose DrawerTextRun grandchildren carry styled text. The offset helpers count each
 * run's characters plus one per line break, so GetDrawerText, GetAllDrawerText, LineFromPos and
 * WordFromPos share one coordinate scheme. WordFromPos builds on LineFromPos, and NextWord and
 * PrevWord build on WordFromPos. DrawerElement sets the layout protocol: Measure and Draw add the
 * margin around MeasureEle and DrawEle, which DrawerText renders through the layouter and
 * DrawerChildren stacks along one axis.
 */
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    // der HTML-Text wird mit einem Drawer "zurecht-geparst"
    // es existieren 3 Klassen-Arten (Rekursiv)
    // - DrawerVert        kann DrawerTextLines als Child haben
    // - DrawerTextLines   kann DrawerTextRun als Child haben
    // - DrawerTextRun     ist die unterste Ebene
    //
    // die Parent-Klassen müssen im Normalfall die Größe und Position der Child-Klassen bestimmen

    // jede Zeile ist als DrawerTextLines gespeichert
    // jede DrawerTextLines-Zeile hat weitere DrawerTextRun-Elemente

    public class DrawerTextEditXX
    {
        /// <summary>
        /// Starts with Arial 10, black and one empty line, so text before any p tag has a line to
        /// go into; text tokens become runs on the current line, b/i/s/u tags change the font for
        /// later runs, and any tag not listed is skipped without effect.
        /// </summary>
        public static DrawerVert CreateDrawer(string html)
        {
            using var tiB = new TimerHelper("CreateDrawerVert HTML");

            Font font = new Font("Arial", 10.0f);
            Color color = Color.Black;

            var drawer = new DrawerVert();

            var drawerTL = new DrawerTextLines() { Margin = new PaddingF() };
            drawer.Children.Add(drawerTL);


            foreach (var token in TagSoupHTMLParser.TokenizerHTML(html))
            {
                if (token.IsHTMLTag)
                {
                    switch (token.Text)
                    {
                        case "b":
                        case "i":
                        case "s":
                        case "u":
                            // CreateFont replaces the local font with a new object, so runs
                            // already created keep the font they were given.
                            CreateFont(ref font, token);
                            break;
                        // CreateFont shows that closing tags carry the bare name, so opening and
                        // closing p tokens both reach this case and each starts a new line.
                        case "p":
                            drawerTL = new DrawerTextLines() { Margin = new PaddingF() };
                            drawer.Children.Add(drawerTL);
                            break;
                    }
                }
                else
                {
                    // The colour is black for every run, since no tag changes it.
                    drawerTL.Children.Add(new DrawerTextRun(token.Text) { Font = font, ForeColor = color, FixedText = false });
                }
            }

            return drawer;
        }

        /// <summary>
        /// Toggles one style bit: the mask holds only the bit for the tag's letter, an opening tag
        /// ORs it in and a closing tag clears it, leaving other bits alone. Example: Bold|Italic
        /// with a closing i gives Bold|Italic &amp; ~Italic = Bold. The new Font keeps the old
        /// family and size.
        /// </summary>
        private static void CreateFont(ref Font font, TagSoupHTMLParser.Token token)
        {
            FontStyle fontStyle = font.Style;
            var newfontStyle = FontStyle.Regular;
            newfontStyle |= (token.Text == "b" ? FontStyle.Bold : 0);
            newfontStyle |= (token.Text == "i" ? FontStyle.Italic : 0);
            newfontStyle |= (token.Text == "s" ? FontStyle.Strikeout : 0);
            newfontStyle |= (token.Text == "u" ? FontStyle.Underline : 0);

            if (token.IsClosingHTMLTag) { fontStyle &= ~newfontStyle; }
            else { fontStyle |= newfontStyle; }

            var newFont = new Font(font, fontStyle);
            font = newFont;
        }

        /// <summary>
        /// Finds the run containing a flat offset and rewrites pos to the offset inside that run;
        /// each line adds one for its break, matching GetAllDrawerText. A position at a run's end
        /// belongs to that run. Example: lines ["ab","cd"] and ["ef"]: pos 3 gives "cd" with pos 1,
        /// pos 5 gives "ef" with pos 0. Past the last run it returns null and leaves pos unchanged.
        /// </summary>
        public static DrawerText GetDrawerText(DrawerChildren parent, ref int pos)
        {
            int i = 0;
            foreach (var dtls in parent.Children.OfType<DrawerTextLines>())
            {
                foreach (var dtr in dtls.Children.OfType<DrawerTextRun>())
                {
                    i += dtr.Text.Length;
                    if (pos <= i)
                    {
                        pos = pos - (i - dtr.Text.Length);
                        return dtr;
                    }
                }
                i++;
            }
            return null;
        }

        /// <summary>
        /// One-character element standing for a line break in GetAllDrawerText; DrawerText draws
        /// "\n" with no width and the font's height.
        /// </summary>
        class DrawTextNewLine : DrawerText
        {
            public DrawTextNewLine() : base("\n")
            { }
        }
        /// <summary>
        /// Lazily yields each run with its start offset, inserting a break element before every
        /// line except the first, so the break takes exactly one offset. Example: lines "ab" and
        /// "cd" yield (0,"ab"), (2,"\n"), (3,"cd"). Break elements are created fresh on each
        /// enumeration and are not nodes of the tree.
        /// </summary>
        public static IEnumerable<Tuple<int, DrawerText>> GetAllDrawerText(DrawerChildren parent)
        {
            int i = 0;
            int line = 0;
            foreach (var dtls in parent.Children.OfType<DrawerTextLines>())
            {
                if (line++ > 0)
                {
                    yield return new Tuple<int, DrawerText>(i, new DrawTextNewLine());
                    i++;
                }

                foreach (var dtr in dtls.Children.OfType<DrawerTextRun>())
                {
                    yield return new Tuple<int, DrawerText>(i, dtr);
                    i += dtr.Text.Length;
                }
            }
        }

        /// <summary>
        /// Returns the previous, current and next line around pos as three (first, last) inclusive
        /// offset pairs, with the current line's text in linestring. l1s..l2e hold the last four
        /// line ends (offset just after a line's last character), and the result comes one
        /// iteration after the match so the next line's end is known. An empty line has first &gt;
        /// last. Past all text the last line is used; null only when there are no lines.
        /// </summary>
        public static Tuple<int, int, int, int, int, int> LineFromPos(DrawerChildren parent, int pos, out string linestring)
        {
            linestring = string.Empty;
            int i = 0;
            var result = new Tuple<int, int, int, int, int, int>(0, 0, 0, 0, 0, 0);
            int l1s = -1;
            int l1e = -1;
            int l2s = -1;
            int l2e = -1;
            bool brk = false;

            var arr = parent.Children.OfType<DrawerTextLines>().ToArray();
            int len = arr.Count();
            for (int j = 0; j < len; j++)
            {
                var dtls = arr[j];
                int count = dtls.Children.OfType<DrawerTextRun>().Sum(tr => tr.Text.Length);
                int iAlt = i + count;
                l1s = l1e;
                l1e = l2s;
                l2s = l2e;
                l2e = iAlt;

                // The previous iteration matched, so that line is current and this one supplies
                // the next pair. Example: lines "ab","cde","f" and pos 1 return (0,-2, 0,1, 3,5).
                if (brk)
                    return new Tuple<int, int, int, int, int, int>(l1s + 1, l1e - 1, l1e + 1, l2s - 1, l2s + 1, l2e - 1);

                // pos equal to a line's end, the break position, still belongs to that line; j + 1
                // == len forces a match on the last line.
                if (pos <= iAlt || j + 1 == len)
                {
                    linestring = dtls.Children.OfType<DrawerTextRun>().Aggregate("", (s, tr) => s += tr.Text);
                    brk = true;
                }

                // The next line starts one past this line's end, skipping the break.
                i = iAlt + 1;
            }

            // Reached when the last line matched: a virtual end at i makes the next pair empty,
            // e.g. lines "ab","cde" and pos 4 give (0,1, 3,5, 7,6).
            l1s = l1e;
            l1e = l2s;
            l2s = l2e;
            l2e = i;

            if (brk)
                return new Tuple<int, int, int, int, int, int>(l1s + 1, l1e - 1, l1e + 1, l2s - 1, l2s + 1, l2e - 1);
            return null;
        }

        public static Tuple<int, int, int, int, int, int> LineFromPos(DrawerChildren parent, int pos)
        {
            string s = string.Empty;
            return LineFromPos(parent, pos, out s);
        }

        /// <summary>
        /// Yields every character from pos to the end, breaks included as '\n'; elements ending at
        /// or before pos are skipped and the first is entered at pos minus its start. Example:
        /// "ab","cd" from 1 gives b, \n, c, d.
        /// </summary>
        public static IEnumerable<char> GetPureTextFrom(DrawerChildren parent, int pos)
        {
            foreach (var tup in GetAllDrawerText(parent))
            {
                int length = tup.Item2.Text.Length;
                if (pos < tup.Item1 + length)
                {
                    for (int k = Math.Max(0, pos - tup.Item1); k < length; k++)
                        yield return tup.Item2.Text[k];
                }
            }
        }

        /// <summary>
        /// Yields the characters before pos and stops at the first element starting at or after
        /// pos; Math.Min cuts a run at pos. Example: "ab","cd" with pos 4 gives a, b, \n, c.
        /// </summary>
        public static IEnumerable<char> GetPureTextTil(DrawerChildren parent, int pos)
        {
            foreach (var tup in GetAllDrawerText(parent))
            {
                int length = tup.Item2.Text.Length;
                if (pos > tup.Item1)
                {
                    for (int k = 0; k < Math.Min(pos - tup.Item1, length); k++)
                        yield return tup.Item2.Text[k];
                }
                else
                    yield break;
            }
        }

        /// <summary>
        /// Only letters and digits count as word characters; spaces, punctuation and underscores
        /// separate words.
        /// </summary>
        private static readonly Func<char, bool> IsWord = c => char.IsLetterOrDigit(c);

        /// <summary>
        /// Returns inclusive (start, end) offsets of a word. Backward (nextword false) selects the
        /// word at or left of pos; forward skips the rest of the current word and the separators
        /// after it. Indexing into lineStr always subtracts lineStart.
        /// </summary>
        public static Tuple<int, int> WordFromPos(DrawerVert parent, int pos, bool nextword = false)
        {
            if (pos < 0)
                pos = 0;

            var lineStr = string.Empty;
            var tupLine = LineFromPos(parent, pos, out lineStr);

            int lineStart = tupLine.Item3;
            int lineEnd = tupLine.Item4;
            if (lineStart > lineEnd) //newline-zeichen
            {
                if (nextword)
                    return new Tuple<int, int>(lineStart, lineStart);
                // The current line is empty: forward stops at its start, backward retries from the
                // previous line's last character (Item2) and collapses to that line's start if it
                // is empty too.
                pos = tupLine.Item2;
                tupLine = LineFromPos(parent, pos, out lineStr);
                lineStart = tupLine.Item3;
                lineEnd = tupLine.Item4;
                if (lineStart > lineEnd)
                    return new Tuple<int, int>(lineStart, lineStart);
            }

            // pos is on the break after the last character; forward jumps to the next line's
            // start, or stops there if that line is empty, and then continues as a backward
            // search.
            if (pos > lineEnd)
            {
                if (nextword)
                {
                    if (tupLine.Item5 > tupLine.Item6) //newline-zeichen
                        return new Tuple<int, int>(tupLine.Item5, tupLine.Item5);
                    pos = tupLine.Item5;
                    tupLine = LineFromPos(parent, pos, out lineStr);
                    lineStart = tupLine.Item3;
                    lineEnd = tupLine.Item4;
                    nextword = false;
                }
            }

            if (nextword)
            {
                // Leave the current word, then skip separators; pos may end at lineEnd + 1 when no
                // later word is on this line. Example: line "ab cd" at offset 0, pos 1 stops at 3.
                for (; pos <= lineEnd && IsWord(lineStr[pos - lineStart]); pos++)
                { }
                for (; pos <= lineEnd && !IsWord(lineStr[pos - lineStart]); pos++)
                { }
            }
            else
            {
                // Clamp to the last character, then walk left over separators until a word
                // character or the line start.
                pos = Math.Min(pos, lineEnd);
                for (; !IsWord(lineStr[pos - lineStart]) && pos > lineStart; pos--)
                { }
            }

            int start = pos;
            int end = pos;

            // Grow over neighbouring word characters; if the forward search ran off the line,
            // start and end stay there. Continuing the example, end grows from 3 to 4, giving
            // (3,4).
            if (pos >= lineStart && pos <= lineEnd)
            {
                for (; start > lineStart && IsWord(lineStr[start - lineStart - 1]); start--)
                { }
                for (; end < lineEnd && IsWord(lineStr[end - lineStart + 1]); end++)
                { }
            }

            return new Tuple<int, int>(start, end);
        }

        public static int NextWord(DrawerVert parent, int pos)
        {
            var tuple = WordFromPos(parent, pos, true);
            return tuple.Item1;
        }

        /// <summary>
        /// Starting one left means a caret at a word's start reaches the previous word: in "ab cd",
        /// PrevWord at 3 checks 2, walks back to 1 and returns 0.
        /// </summary>
        public static int PrevWord(DrawerVert parent, int pos)
        {
            var tuple = WordFromPos(parent, pos - 1);
            return tuple.Item1;
        }
    }

    /// <summary>
    /// Base of the layout tree; Measure and Draw both store their result in Size, which containers
    /// use to advance the layouter.
    /// </summary>
    public abstract class DrawerElement
    {
        public SizeF Size { get; set; }

        public virtual SizeF Measure(Layouter layouter)
        {
            Size = new SizeF(Margin.HorizontalVertical());
            Size += MeasureEle(layouter);
            return Size;
        }
        public virtual SizeF MeasureEle(Layouter layouter)
        {
            return default(SizeF);
        }
        /// <summary>
        /// Draws only if layouter.CheckVisible accepts the current Size; otherwise it returns the
        /// stored Size from Measure or an earlier Draw so containers can still advance. When drawn,
        /// content is offset by the top-left margin and Size becomes the drawn size plus the
        /// margin.
        /// </summary>
        public virtual SizeF Draw(Layouter layouter)
        {
            SizeF s = default(SizeF);
            if (layouter.CheckVisible(Size))
            {
                using (layouter.State)
                {
                    layouter.Move(new SizeF(Margin.TopLeft()));
                    s = DrawEle(layouter);
                    layouter.Move(new SizeF(Margin.BottomRight()));
                    s += new SizeF(Margin.HorizontalVertical());
                }
            }
            else
                return Size;
            Size = s;
            return Size;
        }
        public virtual SizeF DrawEle(Layouter layouter)
        {
            return default(SizeF);
        }

        private PaddingF m_Margin = new PaddingF();
        public PaddingF Margin
        {
            get { return m_Margin; }
            set { m_Margin = value; }
        }

        /// <summary>
        /// DrawerChildren treats only positive values as a hit, so 0 means none.
        /// </summary>
        public virtual int HitTest(Layouter layouter, PointF loc)
        {
            return 0;
        }
    }

    /// <summary>
    /// Leaf element whose null Font falls back to layouter.DefaultFont and whose colour starts
    /// black.
    /// </summary>
    public class DrawerText : DrawerElement
    {
        private string m_Text;
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }


        public DrawerText(string t)
        {
            m_Text = t;
            ForeColor = Color.Black;
        }

        /// <summary>
        /// Measuring uses DrawEle, so the size comes from the same layouter call as drawing.
        /// </summary>
        public override SizeF MeasureEle(Layouter layouter)
        {
            return DrawEle(layouter);
        }

        public override SizeF DrawEle(Layouter layouter)
        {
            if (Text == "\n")
            {
                return new SizeF(0, layouter.GetHeight(Font ?? layouter.DefaultFont));
            }
            using (var brush = new SolidBrush(ForeColor))
            {
                return layouter.DrawString(Text, Font ?? layouter.DefaultFont, brush, false);
            }
        }

        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// Lays out Children along one axis fixed by the constructor flag, combining sizes with Vert
    /// when vertical and Horz otherwise.
    /// </summary>
    public class DrawerChildren : DrawerElement
    {
        public List<DrawerElement> Children { get; set; }
        bool m_bVert;

        /// <summary>
        /// Depth-first walk that yields leaves only; nested containers are entered but not yielded.
        /// </summary>
        public IEnumerable<DrawerElement> Descendants()
        {
            foreach (DrawerElement element in Children)
            {
                if (element is DrawerChildren dc)
                {
                    foreach (var e in dc.Descendants())
                        yield return e;
                }
                else
                    yield return element;
            }
        }

        public DrawerChildren(bool vert)
        {
            m_bVert = vert;
            Children = new List<DrawerElement>();
        }
        /// <summary>
        /// Measuring each child also sets that child's Size.
        /// </summary>
        public override SizeF MeasureEle(Layouter layouter)
        {
            SizeF s = default(SizeF);
            foreach (var child in Children)
            {
                if (m_bVert)
                    s = s.Vert(child.Measure(layouter));
                else
                    s = s.Horz(child.Measure(layouter));
            }
            return s;
        }
        /// <summary>
        /// Each child is drawn, then the layouter moves by its Size so the next child starts after
        /// it; Size is read after Draw because Draw may change it.
        /// </summary>
        public override SizeF DrawEle(Layouter layouter)
        {
            SizeF s = default(SizeF);
            foreach (var child in Children)
            {
                child.Draw(layouter);
                if (m_bVert)
                {
                    s = s.Vert(child.Size);
                    layouter.MoveVert(child.Size);
                }
                else
                {
                    s = s.Horz(child.Size);
                    layouter.MoveHorz(child.Size);
                }
            }
            return s;
        }

        /// <summary>
        /// The first positive result in child order wins; 0 if none.
        /// </summary>
        public override int HitTest(Layouter layouter, PointF loc)
        {
            foreach (var child in Children)
            {
                int h = child.HitTest(layouter, loc);
                if (h > 0)
                    return h;
            }

            return 0;
        }
    }

    public class DrawerHorz : DrawerChildren
    {
        public DrawerHorz() : base(false) { }
    }

    public class DrawerVert : DrawerChildren
    {
        public DrawerVert() : base(true) { }
    }
}
