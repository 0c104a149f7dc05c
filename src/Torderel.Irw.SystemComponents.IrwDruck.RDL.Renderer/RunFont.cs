using System;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    /// <summary>
    /// The font of a text run: family, size in millimetres and style. <see cref="Create"/> makes
    /// the font for a renderer device (in device pixels at the device's DPI and zoom); the metrics
    /// (<see cref="Ascent"/>, <see cref="Height"/>, <see cref="LineSpacing"/>) are in those pixels.
    /// Two run fonts are equal when family, size and style are equal.
    /// </summary>
    public class RunFont : IDisposable
    {
        private const float PointToMM = 25.4f / 72f;

        private Font m_Font;
        private IntPtr m_FontHandle = IntPtr.Zero;
        private float m_PixelsPerMM;
        private Win32.TEXTMETRIC m_TextMetric;

        public RunFont(string fontFamily, float sizeInMM, FontStyle style)
        {
            Name = string.IsNullOrEmpty(fontFamily) ? "Arial" : fontFamily;
            SizeInMM = sizeInMM;
            Style = style;
        }

        /// <summary>Takes family, size and style of <paramref name="font"/>, which may be disposed afterwards.</summary>
        public RunFont(Font font)
            : this(font.FontFamily.Name, font.SizeInPoints * PointToMM, font.Style)
        {
        }

        public string Name { get; private set; }

        public float SizeInMM { get; private set; }

        public FontStyle Style { get; private set; }

        public float HeightinPoints
        {
            get { return SizeInMM / PointToMM; }
        }

        public bool Bold
        {
            get { return (Style & FontStyle.Bold) != 0; }
        }

        public bool Italic
        {
            get { return (Style & FontStyle.Italic) != 0; }
        }

        public bool StrikeOut
        {
            get { return (Style & FontStyle.Strikeout) != 0; }
        }

        public bool Underline
        {
            get { return (Style & FontStyle.Underline) != 0; }
        }

        /// <summary>
        /// Makes the font for <paramref name="device"/>: its em height in device pixels is the size
        /// in millimetres at the device's DPI and zoom. A font made for the same scale is kept.
        /// </summary>
        public void Create(RendererDevice device)
        {
            Create(device.Dpi * device.Zoom / 25.4f);
        }

        private void Create(float pixelsPerMM)
        {
            if (m_Font != null && Math.Abs(m_PixelsPerMM - pixelsPerMM) < 0.0001f)
            {
                return;
            }
            ReleaseFont();
            m_PixelsPerMM = pixelsPerMM;
            float emPixels = Math.Max(0.1f, SizeInMM * pixelsPerMM);
            m_Font = new Font(Name, emPixels, Style, GraphicsUnit.Pixel);
            m_TextMetric = Measure(m_Font);
        }

        /// <summary>The font; made at 96 dpi when no device made it yet.</summary>
        public Font Font
        {
            get
            {
                if (m_Font == null)
                {
                    Create(96f / 25.4f);
                }
                return m_Font;
            }
        }

        /// <summary>Handle of the font for the device contexts of <see cref="Win32"/>.</summary>
        public IntPtr FontHandle
        {
            get
            {
                if (m_FontHandle == IntPtr.Zero)
                {
                    m_FontHandle = Win32.AddObject(Font);
                }
                return m_FontHandle;
            }
        }

        public Win32.TEXTMETRIC TextMetric
        {
            get
            {
                if (m_Font == null)
                {
                    Create(96f / 25.4f);
                }
                return m_TextMetric;
            }
        }

        /// <summary>Reads the metrics of the font selected into <paramref name="hdc"/>, or of this font.</summary>
        public void DoTextMetric(IntPtr hdc)
        {
            Font selected = Win32.SelectedFont(hdc);
            m_TextMetric = Measure(selected ?? Font);
        }

        public float Ascent
        {
            get { return TextMetric.tmAscent; }
        }

        /// <summary>Cell height: ascent plus descent.</summary>
        public float Height
        {
            get { return TextMetric.tmHeight; }
        }

        /// <summary>Distance of two base lines: cell height plus external leading.</summary>
        public float LineSpacing
        {
            get { return TextMetric.tmHeight + TextMetric.tmExternalLeading; }
        }

        /// <summary>GDI-like metrics of a font made in pixels, from its family's design units.</summary>
        private static Win32.TEXTMETRIC Measure(Font font)
        {
            FontFamily family = font.FontFamily;
            float em = family.GetEmHeight(font.Style);
            float scale = font.Size / em;
            int ascent = (int)Math.Ceiling(family.GetCellAscent(font.Style) * scale);
            int descent = (int)Math.Ceiling(family.GetCellDescent(font.Style) * scale);
            int lineSpacing = (int)Math.Ceiling(family.GetLineSpacing(font.Style) * scale);
            return new Win32.TEXTMETRIC
            {
                tmAscent = ascent,
                tmDescent = descent,
                tmHeight = ascent + descent,
                tmInternalLeading = Math.Max(0, ascent + descent - (int)Math.Round(font.Size)),
                tmExternalLeading = Math.Max(0, lineSpacing - ascent - descent),
                tmAveCharWidth = (int)Math.Round(font.Size / 2),
                tmMaxCharWidth = (int)Math.Round(font.Size),
                tmWeight = font.Bold ? 700 : 400
            };
        }

        private void ReleaseFont()
        {
            if (m_FontHandle != IntPtr.Zero)
            {
                Win32.DeleteObject(m_FontHandle);
                m_FontHandle = IntPtr.Zero;
            }
            else
            {
                m_Font?.Dispose();
            }
            m_Font = null;
        }

        public void Dispose()
        {
            ReleaseFont();
        }

        public override bool Equals(object obj)
        {
            var other = obj as RunFont;
            return other != null
                && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase)
                && SizeInMM.Equals(other.SizeInMM)
                && Style == other.Style;
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ SizeInMM.GetHashCode() ^ (int)Style;
        }

        public override string ToString()
        {
            return string.Format("{0} {1:0.##}mm {2}", Name, SizeInMM, Style);
        }
    }
}
