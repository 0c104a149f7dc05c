using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    /// <summary>
    /// The Uniscribe calls of the text runs (itemize, break, shape, place, caret positions, text
    /// out), kept with their signatures and carried out through System.Drawing on the device
    /// contexts of <see cref="Win32"/>. One glyph stands for one character (the glyph index is the
    /// character code), and the advances are the measured widths of the characters in the font
    /// selected into the device context.
    /// </summary>
    public static class Uniscribe
    {
        #region structures

        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_CONTROL
        {
            public uint BitFields;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_STATE
        {
            public ushort BitFields;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_ANALYSIS
        {
            public ushort BitFields;
            public SCRIPT_STATE s;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_ITEM
        {
            public int iCharPos;
            public SCRIPT_ANALYSIS analysis;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_VISATTR
        {
            public ushort BitFields;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct GOFFSET
        {
            public int du;
            public int dv;
        }

        /// <summary>Widths of a glyph run: leading space, glyphs, trailing space.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ABC
        {
            public int abcA;
            public int abcB;
            public int abcC;

            public int Width
            {
                get { return abcA + abcB + abcC; }
            }
        }

        /// <summary>Break attributes of one character.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SCRIPT_LOGATTR
        {
            public byte BitFields;

            public bool fSoftBreak
            {
                get { return (BitFields & 1) != 0; }
                set { BitFields = (byte)(value ? BitFields | 1 : BitFields & ~1); }
            }

            public bool fWhiteSpace
            {
                get { return (BitFields & 2) != 0; }
                set { BitFields = (byte)(value ? BitFields | 2 : BitFields & ~2); }
            }

            public bool fCharStop
            {
                get { return (BitFields & 4) != 0; }
                set { BitFields = (byte)(value ? BitFields | 4 : BitFields & ~4); }
            }

            public bool fWordStop
            {
                get { return (BitFields & 8) != 0; }
                set { BitFields = (byte)(value ? BitFields | 8 : BitFields & ~8); }
            }

            /// <summary>One letter per set attribute: S(oft break), W(hite space), C(har stop), T (word stop).</summary>
            public string ToShortString()
            {
                return (fSoftBreak ? "S" : "") + (fWhiteSpace ? "W" : "") + (fCharStop ? "C" : "") + (fWordStop ? "T" : "");
            }
        }

        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

        #endregion

        /// <summary>The whole text is one item of one script.</summary>
        public static int ScriptItemize(string pwcInChars, int cInChars, int cMaxItems, ref SCRIPT_CONTROL psControl,
            ref SCRIPT_STATE psState, SCRIPT_ITEM[] pItems, ref int pcItems)
        {
            if (pwcInChars == null || cInChars <= 0 || pItems == null || cMaxItems < 2 || pItems.Length < 2)
            {
                return E_INVALIDARG;
            }
            pItems[0] = new SCRIPT_ITEM { iCharPos = 0, analysis = new SCRIPT_ANALYSIS { s = psState } };
            // The closing item marks the end of the last real item.
            pItems[1] = new SCRIPT_ITEM { iCharPos = cInChars };
            pcItems = 1;
            return 0;
        }

        /// <summary>A soft break is allowed before a character that follows white space.</summary>
        public static int ScriptBreak(string pwcChars, int cChars, ref SCRIPT_ANALYSIS psa, SCRIPT_LOGATTR[] psla)
        {
            if (pwcChars == null || psla == null || psla.Length < cChars)
            {
                return E_INVALIDARG;
            }
            for (int i = 0; i < cChars; i++)
            {
                bool white = char.IsWhiteSpace(pwcChars[i]);
                bool afterWhite = i > 0 && char.IsWhiteSpace(pwcChars[i - 1]);
                psla[i] = new SCRIPT_LOGATTR
                {
                    fWhiteSpace = white,
                    fSoftBreak = afterWhite && !white,
                    fCharStop = true,
                    fWordStop = i == 0 || (afterWhite && !white)
                };
            }
            return 0;
        }

        /// <summary>Each character becomes the glyph of its own code; the script cache keeps the font.</summary>
        public static int ScriptShape(IntPtr hdc, ref IntPtr psc, string pwcChars, int cChars, int cMaxGlyphs,
            ref SCRIPT_ANALYSIS psa, short[] pwOutGlyphs, short[] pwLogClust, SCRIPT_VISATTR[] psva, ref int pcGlyphs)
        {
            if (pwcChars == null || cChars > pwcChars.Length)
            {
                return E_INVALIDARG;
            }
            if (cMaxGlyphs < cChars || pwOutGlyphs.Length < cChars || pwLogClust.Length < cChars || psva.Length < cChars)
            {
                return E_OUTOFMEMORY;
            }
            if (psc == IntPtr.Zero)
            {
                psc = Win32.AddObject(new ScriptCache { Font = Win32.SelectedFont(hdc) });
            }
            for (int i = 0; i < cChars; i++)
            {
                pwOutGlyphs[i] = unchecked((short)pwcChars[i]);
                pwLogClust[i] = (short)i;
                psva[i] = new SCRIPT_VISATTR();
            }
            pcGlyphs = cChars;
            return 0;
        }

        /// <summary>
        /// The advance of each glyph is the width of its character measured in the font selected
        /// into the device context (or the font of the script cache), on the Graphics of the
        /// device context.
        /// </summary>
        public static int ScriptPlace(IntPtr hdc, ref IntPtr psc, short[] pwGlyphs, int cGlyphs, SCRIPT_VISATTR[] psva,
            ref SCRIPT_ANALYSIS psa, int[] piAdvance, GOFFSET[] pGoffset, ref ABC pABC)
        {
            if (pwGlyphs == null || piAdvance == null || piAdvance.Length < cGlyphs)
            {
                return E_INVALIDARG;
            }
            Font font = Win32.SelectedFont(hdc) ?? (Win32.GetObject(psc) as ScriptCache)?.Font ?? SystemFonts.DefaultFont;
            string text = new string(pwGlyphs.Take(cGlyphs).Select(g => (char)(ushort)g).ToArray());

            float[] positions = MeasurePositions(Win32.GraphicsOf(hdc), text, font);
            int total = 0;
            for (int i = 0; i < cGlyphs; i++)
            {
                // Rounded cumulative positions, so the advances add up to the rounded text width.
                int next = (int)Math.Round(positions[i + 1]);
                piAdvance[i] = next - total;
                total = next;
                if (pGoffset != null && i < pGoffset.Length)
                {
                    pGoffset[i] = new GOFFSET();
                }
            }
            pABC = new ABC { abcA = 0, abcB = total, abcC = 0 };
            return 0;
        }

        /// <summary>The x position of the leading (or trailing) edge of character <paramref name="iCP"/>.</summary>
        public static int ScriptCPtoX(int iCP, bool fTrailing, int cChars, int cGlyphs, short[] pwLogClust,
            SCRIPT_VISATTR[] psva, int[] piAdvance, ref SCRIPT_ANALYSIS psa, ref int piX)
        {
            if (piAdvance == null)
            {
                return E_INVALIDARG;
            }
            int count = Math.Min(cGlyphs, piAdvance.Length);
            int end = Math.Max(0, Math.Min(fTrailing ? iCP + 1 : iCP, count));
            int x = 0;
            for (int i = 0; i < end; i++)
            {
                x += piAdvance[i];
            }
            piX = x;
            return 0;
        }

        /// <summary>Draws the glyphs (characters) at (x, y) through the device context.</summary>
        public static int ScriptTextOut(IntPtr hdc, ref IntPtr psc, int x, int y, uint fuOptions, IntPtr lprc,
            ref SCRIPT_ANALYSIS psa, IntPtr pwcReserved, int iReserved, short[] pwGlyphs, int cGlyphs, int[] piAdvance,
            int[] piJustify, GOFFSET[] pGoffset)
        {
            if (pwGlyphs == null || cGlyphs > pwGlyphs.Length)
            {
                return E_INVALIDARG;
            }
            string text = new string(pwGlyphs.Take(cGlyphs).Select(g => (char)(ushort)g).ToArray());
            return Win32.ExtTextOut(hdc, x, y, fuOptions, IntPtr.Zero, text, (uint)text.Length, IntPtr.Zero) ? 0 : E_INVALIDARG;
        }

        public static int ScriptFreeCache(ref IntPtr psc)
        {
            if (psc != IntPtr.Zero)
            {
                Win32.DeleteObject(psc);
                psc = IntPtr.Zero;
            }
            return 0;
        }

        /// <summary>What the script cache holds: the font the run was shaped with.</summary>
        private sealed class ScriptCache
        {
            internal Font Font;
        }

        /// <summary>
        /// The x position of every character edge (Length + 1 values), measured with trailing
        /// blanks counted. Without a Graphics a 96 dpi measuring surface is used.
        /// </summary>
        internal static float[] MeasurePositions(Graphics graphics, string text, Font font)
        {
            var positions = new float[text.Length + 1];
            if (text.Length == 0)
            {
                return positions;
            }
            Bitmap bitmap = null;
            Graphics g = graphics;
            if (g == null)
            {
                bitmap = new Bitmap(1, 1);
                bitmap.SetResolution(96, 96);
                g = Graphics.FromImage(bitmap);
                g.PageUnit = GraphicsUnit.Pixel;
            }
            try
            {
                using (StringFormat format = Win32.TextFormat())
                {
                    // A closing character keeps trailing blanks inside the measured line.
                    string measured = text + "W";
                    var layout = new RectangleF(0, 0, 1000000, 1000000);
                    var lefts = new List<float>(text.Length + 1);
                    for (int start = 0; start <= text.Length; start += 32)
                    {
                        int n = Math.Min(32, text.Length + 1 - start);
                        format.SetMeasurableCharacterRanges(Enumerable.Range(start, n).Select(i => new CharacterRange(i, 1)).ToArray());
                        foreach (Region region in g.MeasureCharacterRanges(measured, font, layout, format))
                        {
                            using (region)
                            {
                                lefts.Add(region.GetBounds(g).Left);
                            }
                        }
                    }
                    float origin = lefts[0];
                    for (int i = 0; i <= text.Length; i++)
                    {
                        // Positions never go back, also where a character has no ink.
                        positions[i] = Math.Max(i > 0 ? positions[i - 1] : 0, lefts[i] - origin);
                    }
                }
            }
            finally
            {
                if (bitmap != null)
                {
                    g.Dispose();
                    bitmap.Dispose();
                }
            }
            return positions;
        }
    }
}
