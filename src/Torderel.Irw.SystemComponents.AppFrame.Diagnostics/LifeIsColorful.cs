/*
 * Builds a scheme of eight window, caption and link colours chosen by the current Windows user
 * name. GetColors creates a new instance on each call and keeps no state between calls. Some names
 * get a fixed palette, some get colours drawn at random from KnownColor, and any unlisted name
 * gets a black scheme with Gainsboro text.
 */
using System;
using System.Drawing;
using System.Globalization;

// ReSharper disable AssignNullToNotNullAttribute
// ReSharper disable UnusedVariable

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	/// <summary>
	/// Holds one colour scheme: active and inactive caption colours with their text, a view
	/// background, and three link states.
	/// </summary>
	internal sealed class LifeIsColorful
	{
		public Color ViewColor { get; set; }
		public Color LinkColor { get; set; }
		public Color VisitedLinkColor { get; set; }
		public Color ActiveLinkColor { get; set; }
		public Color ActiveCaptionColor { get; set; }
		public Color ActiveCaptionTextColor { get; set; }
		public Color InactiveCaptionColor { get; set; }
		public Color InactiveCaptionTextColor { get; set; }

		/// <summary>
		/// Every branch, checked case by case, assigns all eight properties, so no result property
		/// is left as Color.Empty.
		/// </summary>
		public static LifeIsColorful GetColors()
		{
			var result = new LifeIsColorful();
			// The name is upper-cased with the invariant culture before matching, so labels match
			// in any case: "u10003a" gets the olive scheme.
			switch (Environment.UserName.ToUpper(CultureInfo.InvariantCulture))
			{
				// Starts from the same fixed scheme as the default branch.
				case "U10001A":
					result.ActiveCaptionColor = Color.Black;
					result.ActiveCaptionTextColor = Color.Gainsboro;
					result.InactiveCaptionColor = Color.Black;
					result.InactiveCaptionTextColor = Color.Gainsboro;
					result.ViewColor = Color.Black;
					result.LinkColor = Color.Gainsboro;
					result.ActiveLinkColor = Color.DarkGray;
					result.VisitedLinkColor = Color.Gray;
					// Once the current year reaches the threshold, all eight fixed colours are
					// overwritten with random picks, and this branch then behaves like the next
					// one.
					if (DateTime.Now.Year >= 2016)
					{
						// GetValues returns every KnownColor member, including system colours such
						// as ActiveCaption and Transparent, so any of them can be drawn.
						var knownColors = (KnownColor[])Enum.GetValues(typeof(KnownColor));
						// Seeded from the clock ticks, so calls at different moments usually
						// differ; each colour is drawn separately, so repeats are possible.
						var randomColor = new Random((int)DateTime.Now.Ticks);
						// Next(0, Length) yields 0 to Length - 1, so the index always stays inside
						// the array.
						result.ActiveCaptionColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.ActiveCaptionTextColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.InactiveCaptionColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.InactiveCaptionTextColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.ViewColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.LinkColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.ActiveLinkColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
						result.VisitedLinkColor = Color.FromKnownColor(knownColors[randomColor.Next(0, knownColors.Length)]);
					}
					break;
				// Always random, with no year condition; seeding and index range work as above.
				case "U10002A":
					var knownColors2 = (KnownColor[])Enum.GetValues(typeof(KnownColor));
					var randomColor2 = new Random((int)DateTime.Now.Ticks);
					result.ActiveCaptionColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.ActiveCaptionTextColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.InactiveCaptionColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.InactiveCaptionTextColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.ViewColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.LinkColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.ActiveLinkColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					result.VisitedLinkColor = Color.FromKnownColor(knownColors2[randomColor2.Next(0, knownColors2.Length)]);
					break;
				case "U10003A":
					result.ActiveCaptionColor = Color.Olive;
					result.ActiveCaptionTextColor = Color.DarkBlue;
					result.InactiveCaptionColor = Color.Olive;
					result.InactiveCaptionTextColor = Color.DarkBlue;
					result.ViewColor = Color.Olive;
					result.LinkColor = Color.DarkBlue;
					result.ActiveLinkColor = Color.White;
					result.VisitedLinkColor = Color.Cornsilk;
					break;
				// Two user names share one RGB(107, 24, 33) scheme with white caption text and
				// links.
				case "U10004A":
				case "U10005A":
					result.ActiveCaptionColor = Color.FromArgb(107, 24, 33);
					result.ActiveCaptionTextColor = Color.White;
					result.InactiveCaptionColor = Color.FromArgb(107, 24, 33);
					result.InactiveCaptionTextColor = Color.White;
					result.ViewColor = Color.FromArgb(107, 24, 33);
					result.LinkColor = Color.White;
					result.ActiveLinkColor = Color.Black;
					result.VisitedLinkColor = Color.Black;
					break;
				case "U10006A":
					result.ActiveCaptionColor = Color.LightSkyBlue;
					result.ActiveCaptionTextColor = Color.MediumBlue;
					result.InactiveCaptionColor = Color.LightSkyBlue;
					result.InactiveCaptionTextColor = Color.MediumBlue;
					result.ViewColor = Color.LightSkyBlue;
					result.LinkColor = Color.MediumBlue;
					result.ActiveLinkColor = Color.Red;
					result.VisitedLinkColor = Color.Yellow;
					break;
				// The active caption is Magenta while the inactive caption and view use Pink.
				case "U10007A":
					result.ActiveCaptionColor = Color.Magenta;
					result.ActiveCaptionTextColor = Color.Black;
					result.InactiveCaptionColor = Color.Pink;
					result.InactiveCaptionTextColor = Color.Black;
					result.ViewColor = Color.Pink;
					result.LinkColor = Color.Magenta;
					result.ActiveLinkColor = Color.White;
					result.VisitedLinkColor = Color.DarkBlue;
					break;
				case "U10008A":
				case "U10009A":
					result.ActiveCaptionColor = Color.DodgerBlue;
					result.ActiveCaptionTextColor = Color.White;
					result.InactiveCaptionColor = Color.DodgerBlue;
					result.InactiveCaptionTextColor = Color.White;
					result.ViewColor = Color.LightSkyBlue;
					result.LinkColor = Color.Blue;
					result.ActiveLinkColor = Color.White;
					result.VisitedLinkColor = Color.DarkBlue;
					break;
				// Among the fixed schemes, only this one gives inactive caption text (White) a
				// different colour from active caption text (Black).
				case "U10010A":
					result.ActiveCaptionColor = Color.Orange;
					result.ActiveCaptionTextColor = Color.Black;
					result.InactiveCaptionColor = Color.Orange;
					result.InactiveCaptionTextColor = Color.White;
					result.ViewColor = Color.Orange;
					result.LinkColor = Color.Black;
					result.ActiveLinkColor = Color.White;
					result.VisitedLinkColor = Color.White;
					break;
				case "U10011A":
				case "U10012A":
				case "U10013A":
					result.ActiveCaptionColor = Color.Magenta;
					result.ActiveCaptionTextColor = Color.White;
					result.InactiveCaptionColor = Color.Magenta;
					result.InactiveCaptionTextColor = Color.White;
					result.ViewColor = Color.Magenta;
					result.LinkColor = Color.Black;
					result.ActiveLinkColor = Color.Yellow;
					result.VisitedLinkColor = Color.White;
					break;
				case "U10014A":
					result.ActiveCaptionColor = Color.Yellow;
					result.ActiveCaptionTextColor = Color.DarkRed;
					result.InactiveCaptionColor = Color.Yellow;
					result.InactiveCaptionTextColor = Color.DarkRed;
					result.ViewColor = Color.Yellow;
					result.LinkColor = Color.DarkRed;
					result.ActiveLinkColor = Color.DarkOrange;
					result.VisitedLinkColor = Color.DarkOrange;
					break;
				case "U10015A":
					result.ActiveCaptionColor = Color.Black;
					result.ActiveCaptionTextColor = Color.Red;
					result.InactiveCaptionColor = Color.Black;
					result.InactiveCaptionTextColor = Color.Red;
					result.ViewColor = Color.Black;
					result.LinkColor = Color.Red;
					result.ActiveLinkColor = Color.DarkGray;
					result.VisitedLinkColor = Color.LightGray;
					break;
				// Any name not listed, including an empty one, gets the black scheme.
				default:
					result.ActiveCaptionColor = Color.Black;
					result.ActiveCaptionTextColor = Color.Gainsboro;
					result.InactiveCaptionColor = Color.Black;
					result.InactiveCaptionTextColor = Color.Gainsboro;
					result.ViewColor = Color.Black;
					result.LinkColor = Color.Gainsboro;
					result.ActiveLinkColor = Color.DarkGray;
					result.VisitedLinkColor = Color.Gray;
					break;
			}
			// A new object per call, so callers may change it without affecting later calls.
			return result;
		}
	}
}
