/*
 * Translates a FillStyle value into an Office MsoPatternType through a single switch with one
 * return per case and no state. Several inputs share the same target, so the mapping can't be
 * inverted. Any value the switch doesn't list falls back to the zigzag pattern.
 */
using Torderel.Framework.Windows.Controls;
using MSOffice = Microsoft.Office.Core;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
	internal static class FillStyleToMsoPatternConverter
	{
		/// <summary>
		/// Never throws on an unlisted value, because the default branch returns msoPatternZigZag.
		/// Default, DiagonalCross and ZigZag return that same pattern.
		/// </summary>
		internal static MSOffice.MsoPatternType ConvertToMsoPattern(FillStyle fillStyle)
		{
			FillStyle selector = fillStyle;
			switch (selector)
			{
				// BackwardDiagonal maps to the dark downward diagonal, the same result
				// DarkDownwardDiagonal gives below.
				case FillStyle.BackwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDarkDownwardDiagonal;
				case FillStyle.DarkDownwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDarkDownwardDiagonal;
				case FillStyle.DarkHorizontal:
					return MSOffice.MsoPatternType.msoPatternDarkHorizontal;
				case FillStyle.DarkUpwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDarkUpwardDiagonal;
				case FillStyle.DarkVertical:
					return MSOffice.MsoPatternType.msoPatternDarkVertical;
				case FillStyle.DashedDownwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDashedDownwardDiagonal;
				case FillStyle.DashedHorizontal:
					return MSOffice.MsoPatternType.msoPatternDashedHorizontal;
				case FillStyle.DashedUpwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDashedUpwardDiagonal;
				case FillStyle.DashedVertical:
					return MSOffice.MsoPatternType.msoPatternDashedVertical;
				// Default doesn't map to a solid or empty pattern; it yields the zigzag pattern.
				case FillStyle.Default:
					return MSOffice.MsoPatternType.msoPatternZigZag;
				case FillStyle.DiagonalBrick:
					return MSOffice.MsoPatternType.msoPatternDiagonalBrick;
				// DiagonalCross also yields the zigzag pattern.
				case FillStyle.DiagonalCross:
					return MSOffice.MsoPatternType.msoPatternZigZag;
				case FillStyle.Divot:
					return MSOffice.MsoPatternType.msoPatternDivot;
				case FillStyle.DottedDiamond:
					return MSOffice.MsoPatternType.msoPatternDottedDiamond;
				case FillStyle.DottedGrid:
					return MSOffice.MsoPatternType.msoPatternDottedGrid;
				// ForwardDiagonal pairs with the dark upward diagonal, mirroring
				// BackwardDiagonal's pairing with the dark downward one, so it matches
				// DarkUpwardDiagonal.
				case FillStyle.ForwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternDarkUpwardDiagonal;
				// Plain Horizontal takes the light variant, so it gives the same pattern as
				// LightHorizontal. Vertical below does the same with LightVertical.
				case FillStyle.Horizontal:
					return MSOffice.MsoPatternType.msoPatternLightHorizontal;
				case FillStyle.HorizontalBrick:
					return MSOffice.MsoPatternType.msoPatternHorizontalBrick;
				case FillStyle.LargeCheckerBoard:
					return MSOffice.MsoPatternType.msoPatternLargeCheckerBoard;
				case FillStyle.LargeConfetti:
					return MSOffice.MsoPatternType.msoPatternLargeConfetti;
				case FillStyle.LargeGrid:
					return MSOffice.MsoPatternType.msoPatternLargeGrid;
				case FillStyle.LightDownwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternLightDownwardDiagonal;
				case FillStyle.LightHorizontal:
					return MSOffice.MsoPatternType.msoPatternLightHorizontal;
				case FillStyle.LightUpwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternLightUpwardDiagonal;
				case FillStyle.LightVertical:
					return MSOffice.MsoPatternType.msoPatternLightVertical;
				case FillStyle.NarrowHorizontal:
					return MSOffice.MsoPatternType.msoPatternNarrowHorizontal;
				case FillStyle.NarrowVertical:
					return MSOffice.MsoPatternType.msoPatternNarrowVertical;
				// None maps to msoPatternMixed, and it is the only case that returns that value.
				case FillStyle.None:
					return MSOffice.MsoPatternType.msoPatternMixed;
				case FillStyle.OutlinedDiamond:
					return MSOffice.MsoPatternType.msoPatternOutlinedDiamond;
				// The percent cases map one to one by their percentage, from 5 through 90,
				// including 25 and 75.
				case FillStyle.Percent05:
					return MSOffice.MsoPatternType.msoPattern5Percent;
				case FillStyle.Percent10:
					return MSOffice.MsoPatternType.msoPattern10Percent;
				case FillStyle.Percent20:
					return MSOffice.MsoPatternType.msoPattern20Percent;
				case FillStyle.Percent25:
					return MSOffice.MsoPatternType.msoPattern25Percent;
				case FillStyle.Percent30:
					return MSOffice.MsoPatternType.msoPattern30Percent;
				case FillStyle.Percent40:
					return MSOffice.MsoPatternType.msoPattern40Percent;
				case FillStyle.Percent50:
					return MSOffice.MsoPatternType.msoPattern50Percent;
				case FillStyle.Percent60:
					return MSOffice.MsoPatternType.msoPattern60Percent;
				case FillStyle.Percent70:
					return MSOffice.MsoPatternType.msoPattern70Percent;
				case FillStyle.Percent75:
					return MSOffice.MsoPatternType.msoPattern75Percent;
				case FillStyle.Percent80:
					return MSOffice.MsoPatternType.msoPattern80Percent;
				case FillStyle.Percent90:
					return MSOffice.MsoPatternType.msoPattern90Percent;
				case FillStyle.Plaid:
					return MSOffice.MsoPatternType.msoPatternPlaid;
				case FillStyle.Shingle:
					return MSOffice.MsoPatternType.msoPatternShingle;
				case FillStyle.SmallCheckerBoard:
					return MSOffice.MsoPatternType.msoPatternSmallCheckerBoard;
				case FillStyle.SmallConfetti:
					return MSOffice.MsoPatternType.msoPatternSmallConfetti;
				case FillStyle.SmallGrid:
					return MSOffice.MsoPatternType.msoPatternSmallGrid;
				case FillStyle.SolidDiamond:
					return MSOffice.MsoPatternType.msoPatternSolidDiamond;
				case FillStyle.Sphere:
					return MSOffice.MsoPatternType.msoPatternSphere;
				case FillStyle.Trellis:
					return MSOffice.MsoPatternType.msoPatternTrellis;
				// Vertical takes the light variant, so it gives the same pattern as LightVertical.
				case FillStyle.Vertical:
					return MSOffice.MsoPatternType.msoPatternLightVertical;
				case FillStyle.Wave:
					return MSOffice.MsoPatternType.msoPatternWave;
				case FillStyle.Weave:
					return MSOffice.MsoPatternType.msoPatternWeave;
				case FillStyle.WideDownwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternWideDownwardDiagonal;
				case FillStyle.WideUpwardDiagonal:
					return MSOffice.MsoPatternType.msoPatternWideUpwardDiagonal;
				case FillStyle.ZigZag:
					return MSOffice.MsoPatternType.msoPatternZigZag;
				// Reached by any FillStyle value not listed above, including integers cast to the
				// enum that fall outside its defined values.
				default:
					return MSOffice.MsoPatternType.msoPatternZigZag;
			}
		}
	}
}
