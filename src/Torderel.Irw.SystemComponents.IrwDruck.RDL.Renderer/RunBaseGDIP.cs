using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using System.Drawing.Drawing2D;
using Torderel.Framework.Interop;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
	public class RunBaseGdiP : IDisposable
	{
		protected const float Scale = 1f;

		private readonly StringFormat m_StringFormat;
		private string m_Text;		//  Can also be a single char.
		private int m_CharCount;

		private RunFont m_Font;

		private RectangleF[] m_CharRects = new RectangleF[] { };
		private PointF m_Offset = new PointF();

		public RunBaseGdiP() 
		{
			BackColor = null;
			ForeColor = Color.Black;
			Text = "";
			m_StringFormat = StringFormat.GenericDefault;
			m_StringFormat.Trimming = StringTrimming.None;
			m_StringFormat.FormatFlags = StringFormatFlags.NoWrap;

			// at startup position left, top
			m_StringFormat.Alignment = StringAlignment.Near;
			m_StringFormat.LineAlignment = StringAlignment.Near;
		}

		public string Text
		{
			get { return m_Text; }
			set
			{
				m_Text = value;
				m_CharCount = m_Text.Length;
				ClearFontMeasure();
			}
		}

		public int TextLength
		{
			get
			{
				// A fixed run counts as one position for callers, whatever its char count.
				if (Fixed)
					return 1;
				return m_CharCount;
			}
		}

		public RunFont Font
		{
			get { return m_Font; }
			set
			{
				m_Font = value;
				ClearFontMeasure();
			}
		}

		private void ClearFontMeasure()
		{
			m_CharRects = new RectangleF[] { };
		}

		public int CharCount
		{
			get { return m_CharCount; }
		}

		public float CharWidth(int i)
		{
			Guard.ArgumentMatchesCondition(i < m_CharCount, "Charwidth index too big");

			// Width is the distance to the next cell's X, so spacing between glyphs counts toward
			// this char. Only the last char uses its own rectangle width. Measure must have run
			// first.
			if (i + 1 == m_CharCount)
				return m_CharRects[i].Width;
			else
				return m_CharRects[i + 1].X - m_CharRects[i].X;
		}

		public float TextWidth
		{
			get
			{
				if (m_CharRects.Length == 0)
					return 0;

				// Use right() of last charater as to include trailing whitespace
				return m_CharRects[m_CharRects.Length - 1].Right - m_CharRects[0].Left;
			}
		}

		private float TextHeight
		{
			get
			{
				if (m_CharRects.Length == 0)
					return this.m_Font.Height;
#pragma warning disable S3217 // "Explicit conversions" of "IEnumerable" instances should not be used
				return m_CharRects.Max(r => r.Height);
#pragma warning restore S3217 // "Explicit conversions" of "IEnumerable" instances should not be used
			}
		}

		public float LineHeight
		{
			get
			{
				return TextHeight;
			}
		}

		public SizeF Size
		{
			get
			{
				return new SizeF(TextWidth, TextHeight * Scale);
			}
		}

		private Win32.TEXTMETRIC TextMetric
		{
			get { return this.m_Font.TextMetric; }
		}

		public Color? BackColor { get; set; }
#pragma warning disable S3260 // Non-derived "private" classes and records should be "sealed"
		public Color ForeColor { get; set; }
#pragma warning restore S3260 // Non-derived "private" classes and records should be "sealed"

		public bool Fixed { get; set; }

		private bool isWhiteSpace(int i)
		{
			return Char.IsWhiteSpace(m_Text[i]);
		}

		public bool isSoftBreak(int i)
		{
			// Index 0 never counts as a soft break, so breaking there can never leave an empty
			// line.
			return (i > 0 && Char.IsWhiteSpace(m_Text[i]));
		}

		public float GetCharPosition(int i)
		{
			return m_CharRects[i].X;
		}

		public IEnumerable<float> GetPositions()
		{
			if (Fixed)
			{
				// A fixed run yields a single position, its full width.
				yield return TextWidth * Scale;
			}
			else
			{
				float size = 0;
				for (int i = 0; i < CharCount; i++)
				{
					size += CharWidth(i);
					yield return size * Scale;
				}
			}
		}

		public float GetSize(int poss, int pose)
		{
			if (Fixed)
			{
				if (poss >= pose)
					return 0;
				else
					return TextWidth * Scale;
			}
			else
			{

				float s = 0;
				// The end index is capped at CharCount, so pose may exceed the text length.
				for (int i = poss; i < Math.Min(pose, CharCount); i++)
				{
					s += CharWidth(i);
				}
				return s * Scale;
			}
		}

		// enthaelt die Soft-Break-Positionen  und die gesamte Breite des Runs
		public IEnumerable<Tuple<int, float>> GetSoftBreakPositions()
		{
			if (Fixed)
			{
				// For a fixed run, the one break is after its single position, at its full width.
				yield return new Tuple<int, float>(1, TextWidth * Scale);
			}
			else
			{
				float position = 0;
				for (int i = 0; i < CharCount; i++)
				{
					position += CharWidth(i);
					if (isSoftBreak(i))
					{
						yield return new Tuple<int, float>(i, position * Scale);
					}
				}
				// The last entry is always the end of the run with its full width, even without
				// soft breaks.
				yield return new Tuple<int, float>(CharCount, position * Scale);
			}
		}

		public Tuple<int, float> GetSoftBreakPosition(int startcp, float position)
		{
			position = position / Scale;

			if (Fixed)
			{   // allow automatic line break at 50% of the text length
				// A fixed run is a single unit. It counts as consumed only when more than half of
				// its width fits.
				if (position > TextWidth / 2)
					return new Tuple<int, float>(1, TextWidth * Scale);
				return null;
			}
			float size = 0;
			Tuple<int, float> lastBreak = null;

			for (int i = startcp; i < CharCount; i++)
			{
				// The break sits before the whitespace char, and its width excludes that char.
				// Requiring i > startcp keeps a line from starting with a break.
				if (isSoftBreak(i) && i > startcp)
				{
					lastBreak = new Tuple<int, float>(i, size * Scale);
				}
				size += CharWidth(i);
				if (size > position)
				{
					// If the width is exceeded before any whitespace is reached, null tells the
					// caller that no soft break fits.
					if (lastBreak == null)
					{
						return null;
					}
					else
					{
						return lastBreak;
					}
				}
			}
			// return the point position(character position) and the size from drawing position 
			return new Tuple<int, float>(CharCount, size * Scale);
		}


		public Tuple<int, float> GetCharBreakPosition(int startcp, float position)
		{
			if (Fixed)
			{   // allow automatic line break at 50% of the text length
				if (position > TextWidth / 2)
					return new Tuple<int, float>(1, TextWidth * Scale);
				return new Tuple<int, float>(0, 0);
			}

			position = position / Scale;

			float size = 0;

			for (int i = startcp; i < CharCount; i++)
			{
				size += CharWidth(i);
				if (size > position)
				{
					// If even the first char does not fit, it is still taken, so each line holds
					// at least one char and wrapping cannot stall.
					if (i == startcp)
						return new Tuple<int, float>(i + 1, CharWidth(i) * Scale);
					return new Tuple<int, float>(i, (size - CharWidth(i)) * Scale);
				}
			}

			// Return the point position(character position) and the size from drawing position 
			return new Tuple<int, float>(CharCount, size * Scale);
		}


		public int GetCharPosition(int startcp, float position)
		{
			if (Fixed)
			{
				if (position > TextWidth / 2)
					return 1;
				else
					return 0;
			}

			position = position / Scale;

			float size = 0;

			for (int i = startcp; i < CharCount; i++)
			{
				// maximum detection accuracy - to allow children not to slip back into the previous cell
				var cw = CharWidth(i);
				// Rounds to the nearer char boundary. With widths 10 and 10, position 14 fails at
				// i=0 (5 < 14) and returns 1 at i=1 (15 >= 14). Position 4 returns 0.
				if (size + cw / 2 >= position)
				{
					return i;
				}
				size += cw;
			}

			return m_CharCount;
		}


		public Tuple<int, float> GetSoftBreakBeforePosition(int startcp, float position)
		{
			int pos = GetCharPosition(startcp, position);

			// if character behind newline return the position of this
			for (int i = startcp; i < pos; i++)
			{
				// A newline before the hit position ends the line. The position right after it is
				// used.
				if (m_Text[i] == '\n')
				{
					pos = i + 1;
					break;
				}
			}

			// A position at or past the end breaks at the end of the run without looking for
			// whitespace.
			if (pos >= CharCount)
				pos = CharCount;
			else
			{
				// Walks back to the nearest whitespace at or after startcp. If none is found, null
				// is returned.
				while (pos >= startcp && !isSoftBreak(pos))
					pos--;

				if (pos < 0)
					pos = 0;

				if (pos < startcp || !isSoftBreak(pos))
					return null;
			}

			Tuple<float, float> r = GetRange(startcp, pos - startcp);
			return new Tuple<int, float>(pos, r.Item2 - r.Item1);
		}

		public Tuple<float, float> GetRange(int charpos, int len)
		{
			int liO = 0;
			int lib = 0;

			return new Tuple<float, float>(liO, lib);
		}

		/// <summary>
		/// Measure the text and remember the individual character positions
		/// </summary>
		/// <param name="gr"></param>
		public void Measure(RendererDevice gr)
		{
			Guard.MemberNotNull(m_Font, "Font");
			m_Font.Create(gr);

			// Text and Font setters empty the array, so any change forces a new measurement. An
			// empty text has length 0 and count 0, so nothing is measured.
			if (m_CharRects.Length != m_CharCount)
			{
				this.m_CharRects
					= CharRectanglesX(gr.Graphics, new PointF(0, 0), Text, m_Font.Font, new SizeF(10000, 10000), m_StringFormat)
					.ToArray();
			}
		}

		/// <summary>Draw </summary>
		/// <remarks>The rectangle is relative to a text level (corresponding to a line or paragraph)
		/// This is used by the RichText container</remarks>
		/// <param name="gr"></param>
		/// <param name="rc">Drawing rectangle, with starting coordinates - loction where measure starts</param>
		/// <param name="startcp">erste Zeichenposition</param>
		/// <param name="lencp">Anzahl Zeichen, wenn nicht gesetzt, dann gleich Stringlaenge</param>
		/// <returns>Groesse des Runs</returns>
		public SizeF Draw(RendererDevice gr, RectangleF rc, int startcp = 0, int lencp = -1)
		{
			// A missing or non-positive length means the whole run. An empty run draws nothing but
			// still reports its size.
			if (lencp <= 0) lencp = m_CharCount;
			if (lencp <= 0) return this.Size;

			// Remove the row height again, as this is scrapped at the final drawing position by "MeasureRowContent" 
			// In addition, the position of this element should be moved by the height(rc.Y -= text.Height) and drawn here!
			rc.Y -= this.m_Font.Ascent;

			// An empty rectangle is given the run's measured size.
			if (rc.Height == 0 && rc.Width == 0)
				rc.Size = Size;

			DrawString(gr, rc, startcp, lencp);

			return Size;
		}

		private void DrawString(RendererDevice gr, RectangleF rc, int startcp, int lencp)
		{
			// Shifts left by the measured leading padding plus one unit.
			rc.X -= (1 + m_Offset.X);
			// Whole or fixed runs are drawn directly. Otherwise only the selected substring is
			// drawn, starting at rc.
			if (Fixed || (startcp == 0 && lencp == m_CharCount))
			{
				DrawString(gr, Text, rc);
				return;
			}

			string s = new string((Text)
				.Skip(startcp)
				.Take(lencp)
				.ToArray());
			DrawString(gr, s, rc);
		}

		private void DrawStringC(RendererDevice gr, RectangleF rc, int startcp, int lencp)
		{
			if (Fixed || (startcp == 0 && lencp == m_CharCount))
			{
				rc.X -= (m_Offset.X);
				DrawString(gr, Text, rc);
				return;
			}

			var prevclip = rc;

			if (startcp > 0)
			{
				// Moves the text left so that char startcp starts at rc.X.
				rc.X -= m_CharRects[startcp].Location.X;
				rc.Width += m_CharRects[startcp].Left;
			}
			else
			{
				rc.X -= m_Offset.X;
			}

			var bak = gr.Graphics.Clip;
			// Clips to the requested rectangle so that chars outside the range stay hidden while
			// the full text is drawn. The previous clip is restored afterward.
			gr.Graphics.SetClip(prevclip);
			DrawString(gr, Text, rc);
			gr.Graphics.Clip = bak;
		}

		private void DrawString(RendererDevice gr, string s, RectangleF rc)
		{
			// A new brush is created per call and always disposed.
			Brush brush = new SolidBrush(ForeColor);
			try
			{
				gr.Graphics.DrawString(s, m_Font.Font, brush, rc.Location, m_StringFormat);
			}
			finally
			{
				brush?.Dispose();
			}

		}

		private void DrawStringRects(RendererDevice gr, RectangleF rc, int startcp = 0, int lencp = -1)
		{
			var rcd = m_CharRects[startcp];
			using (var FormatPen = new Pen(Color.Red, 0.001f))
			{
				var sta = gr.Graphics.Save();
				// Moves the measured cell of startcp onto rc, shifted by the vertical padding.
				gr.Graphics.TranslateTransform(rc.X - rcd.X, rc.Y - rcd.Y + m_Offset.Y);
				gr.Graphics.DrawRectangles(FormatPen,
					m_CharRects
						.Skip(startcp)
						.Take(lencp)
						.ToArray());
				gr.Graphics.Restore(sta);
			}
		}

		private static IEnumerable<CharacterRange> GetCharRanges(string text)
		{
			for (int i = 0; i < text.Length; i++)
				yield return new CharacterRange(i, 1);
		}

		private IEnumerable<RectangleF> CharRectanglesX(Graphics g, PointF loc, string text,
													   Font font, SizeF maxsize, StringFormat stringformat)
		{
			// add some whitespace at the end, so that we get the trailing spaces in the last charactercell
			var charrects = CharRectanglesI(g, loc, text + "W", font, maxsize, stringformat)
				.Take(text.Length)
				.ToArray();
			if (charrects.Any())
				m_Offset = charrects.First().Location;
			return charrects;
		}

		/// <summary>
		/// Measure the individual character rectangles of given text.
		/// </summary>
		/// <param name="loc">Starting location</param>
		/// <param name="text">Text to measure</param>
		/// <param name="font">The font to use</param>
		/// <param name="maxsize">Maximum size to allow</param>
		/// <param name="stringformat">The string format</param>
#pragma warning disable S2970 // Assertions should be complete
		private static IEnumerable<RectangleF> CharRectanglesI(Graphics g, PointF loc, string text,
															   Font font, SizeF maxsize, StringFormat stringformat)
		{
			var rf = new RectangleF(0, 0, 1000000, 1000000);

			// GDI+ accepts at most 32 measurable character ranges per MeasureCharacterRanges call,
			// so the one-character ranges are measured in batches of 32 and yielded in text order.
			foreach (var char_ranges0 in GetCharRanges(text).Partition(32))
			{
				var char_ranges = char_ranges0.ToArray();

				stringformat.SetMeasurableCharacterRanges(char_ranges);
				var regions = g.MeasureCharacterRanges(text, font, rf, stringformat);

				for (var i = 0; i < regions.Length; i++)
				{
					var charrect = regions[i].GetBounds(g);

					yield return charrect;
				}
			}
		}
#pragma warning restore S2970 // Assertions should be complete

		public void Dispose()
		{
		}

		public override string ToString()
		{
			return $"{StringEx.ToStringEsc(Text)} mit {m_Font.ToString()}";
		}
	}
}
