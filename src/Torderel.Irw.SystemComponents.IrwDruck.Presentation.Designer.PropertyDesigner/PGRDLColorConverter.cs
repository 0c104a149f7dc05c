/*
 * Converts colour values between text and RDLColor, so users can type comma-separated numbers,
 * English colour names or German colour names while the stored value keeps the English name.
 * ConvertFrom tries numbers first, then the English names in ColorNames, then the German names,
 * and finally wraps the raw text unchanged. ConvertTo works the other way for display, turning a
 * stored English name into its German name from the same table. Both directions share only the
 * static ColorNames array. Its entries are searched in order with case-insensitive invariant
 * comparison, so the first matching entry decides the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Torderel.Irw.SystemComponents.IrwDruck.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using System.Drawing;
using System.Linq;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
    /// <summary>
    /// A TypeConverter whose callers ask CanConvertFrom or CanConvertTo before calling ConvertFrom
    /// when text is committed and ConvertTo when the value is shown as text.
    /// </summary>
    public class PGRDLColorConverter : TypeConverter
    {
        private static readonly IDictionary<string, ColorName> Loopup = new Dictionary<string, ColorName>(); 

        /// <summary>
        /// Accepts user text as well as an RDLColor. ConvertFrom reduces either to a string with
        /// ToString, so an RDLColor input goes through the same parsing as its text form.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || sourceType == typeof (RDLColor);
        }

        /// <summary>
        /// Reports string and RDLColor as targets; the string target is the one handled by the name
        /// translation in ConvertTo.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof (string) || destinationType == typeof (RDLColor);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            String str = null;

            // A null value becomes the empty string. It has no comma and matches no table name, so
            // it falls through every lookup to the final RDLColor wrap.
            if (value != null)
            {
                str = value.ToString();
            }
            else
            {
                str = "";
            }

            // Check if we have numbers
            if (str.Contains(','))
            {
                // try to convert to ints (max 4)
                var all = str.Split(new[] {',',' '}, StringSplitOptions.RemoveEmptyEntries).Select(tt =>
                {
                    // A token that is not a plain integer becomes 0 instead of throwing, so
                    // "a,b,c" yields three zeros and black. Splitting on spaces as well as commas
                    // means "255 128, 0" gives the same three tokens as "255,128,0".
                    int val;
                    return int.TryParse(tt, out val) ? val : 0;
                }).ToArray();

                // The token count picks the Color.FromArgb overload. For example, "255, 128, 0"
                // gives [255,128,0] and then FromArgb(255,128,0), which is opaque orange-red. Zero
                // tokens (input ",") or more than four fall out of the switch and continue into
                // the name lookups with the original text.
                switch (all.Length)
                {
                    // A single value is taken as a packed 32-bit ARGB integer whose top byte is
                    // alpha, so any value below 16777216 produces a fully transparent colour.
                    case 1: return (RDLColor)Color.FromArgb(all[0]);
                    // Two values are read as red and green, with blue fixed at 0 and alpha at 255.
                    case 2: return (RDLColor)Color.FromArgb(all[0], all[1], 0);
                    // Three values are red, green and blue with full alpha. A component outside 0
                    // to 255 makes FromArgb throw ArgumentException, which is not caught here.
                    case 3: return (RDLColor)Color.FromArgb(all[0], all[1], all[2]);
                    // Four values are alpha, red, green and blue in that order, each limited to 0
                    // to 255 like the three-value case.
                    case 4: return (RDLColor)Color.FromArgb(all[0], all[1], all[2], all[3]);
                }
            }

            // try to convert EN with the dictionary
            var name = ColorNames.FirstOrDefault(tt => string.Compare(str, tt.EName, true, CultureInfo.InvariantCulture) == 0);
            // ColorName is a struct, so on a miss FirstOrDefault returns a default entry with null
            // EName, and the IsNullOrWhiteSpace test is how a miss is detected. A hit returns the
            // table's own spelling, so "RED" becomes RDLColor("red").
            if (!string.IsNullOrWhiteSpace(name.EName))
                return new RDLColor(name.EName);

            // try to convert DN with the dictionary
            name = ColorNames.FirstOrDefault(tt => string.Compare(str, tt.DName, true, CultureInfo.InvariantCulture) == 0);
            // A match on the German name still yields the English name: "rot" matches DName "Rot"
            // and returns RDLColor("red"). On a miss EName is again null, so control reaches the
            // final fallback that keeps the text as typed, for example a custom or hex-style name.
            if (!string.IsNullOrWhiteSpace(name.EName))
                return new RDLColor(name.EName);

            // no converson found
            return new RDLColor(str);
        }

        /// <summary>
        /// Translates a stored English name into its German display text, leaving other text
        /// unchanged. Values that are neither RDLColor nor string produce null.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is RDLColor || value is string)
            {
                // Only the string destination is translated. Any other destination type skips this
                // block and reaches the null return.
                if (destinationType == typeof (string))
                {
                    // The value's ToString text is looked up, so an RDLColor and a plain string
                    // holding the same name give the same display.
                    var str = value.ToString();

                    // Find en and return its de 
                    var name = ColorNames.FirstOrDefault(tt => string.Compare(str, tt.EName, true, CultureInfo.InvariantCulture) == 0);
                    // "red" or "RED" both find the red entry and display "Rot". On a miss the
                    // default struct's DName is null, so the text is returned as it was, and an
                    // unknown name shows unchanged.
                    if (!string.IsNullOrWhiteSpace(name.DName))
                        return name.DName;

                    return str;
                }
            }
            // Reached when the destination is not string or the value has another type; callers
            // receive null rather than an exception.
            return null;
        }

        /// <summary>
        /// Uses an exact, case-sensitive match on the English name, unlike the case-insensitive
        /// searches in ConvertFrom and ConvertTo. A miss yields a default ColorName whose string
        /// fields are null.
        /// </summary>
        private ColorName Lookup(String EName)
        {
            return ColorNames.FirstOrDefault(tt => tt.EName == EName);
        }

        /// <summary>
        /// Kept as a struct so that a failed FirstOrDefault returns a zeroed entry rather than
        /// null. Callers therefore test the entry's string fields instead of the reference.
        /// </summary>
        private struct ColorName
        {
            /// <summary>
            /// The English colour name that ConvertFrom stores in RDLColor and that both
            /// conversions search case-insensitively.
            /// </summary>
            public String EName;
            public uint Value;
            /// <summary>
            /// The German display name, matched by ConvertFrom on input and returned by ConvertTo
            /// for display.
            /// </summary>
            public String DName;
        }

        /// <summary>
        /// Every lookup searches this table linearly in declaration order, so for a name listed
        /// more than once the earliest row is returned. Adding a row makes its English and German
        /// names usable in both directions at once. German names containing spaces or parentheses
        /// are safe from the numeric parser because ConvertFrom only splits text that contains a
        /// comma.
        /// </summary>
        private static readonly ColorName[] ColorNames =
        {
            new ColorName {EName = "red", Value = 16711680,DName = "Rot"},
            new ColorName {EName = "brown", Value = 10824234,DName = "Braun"},
            new ColorName {EName = "darkred", Value = 9109504,DName = "Rot dunkel"},
            new ColorName {EName = "firebrick", Value = 11674146,DName = "Schamottstein"},
            new ColorName {EName = "tomato", Value = 16737095,DName = "Tomate"},
            new ColorName {EName = "indianred", Value = 13458524,DName = "Indischrot"},
            new ColorName {EName = "maroon", Value = 8388608,DName = "Kastanienbraun"},
            new ColorName {EName = "hotpink", Value = 16738740,DName = "Knallrosa"},
            new ColorName {EName = "lightcoral", Value = 15761536,DName = "Korall hell"},
            new ColorName {EName = "coral", Value = 16744272,DName = "Korallenrot"},
            new ColorName {EName = "salmon", Value = 16416882,DName = "Lachsrosa"},
            new ColorName {EName = "darksalmon", Value = 15308410,DName = "Lachsrosa dunkel"},
            new ColorName {EName = "lightsalmon", Value = 16752762,DName = "Lachsrosa hell"},
            new ColorName {EName = "sandybrown", Value = 16426080,DName = "Sandbraun"},
            new ColorName {EName = "saddlebrown", Value = 9127187,DName = "Sattelbraun"},
            new ColorName {EName = "peru", Value = 13468991,DName = "Peru"},
            new ColorName {EName = "chocolate", Value = 13789470,DName = "Schokoladenbraun"},
            new ColorName {EName = "sienna", Value = 10506797,DName = "Sienna"},
            new ColorName {EName = "orangered", Value = 16729344,DName = "Orangerot"},
            new ColorName {EName = "orchid", Value = 14315734,DName = "Orchidee"},
            new ColorName {EName = "darkorchid", Value = 10040012,DName = "Orchidee dunkel"},
            new ColorName {EName = "mediumorchid", Value = 12211667,DName = "Orchidee mittel"},
            new ColorName {EName = "crimson", Value = 14423100,DName = "Purpurrot"},
            new ColorName {EName = "pink", Value = 16761035,DName = "Rosa"},
            new ColorName {EName = "lightpink", Value = 16758465,DName = "Rosa hell"},
            new ColorName {EName = "deeppink", Value = 16716947,DName = "Rosa dunkel"},
            new ColorName {EName = "plum", Value = 14524637,DName = "Pflaume"},
            new ColorName {EName = "rosybrown", Value = 12423055,DName = "Rosigbraun"},
            new ColorName {EName = "violet", Value = 15631086,DName = "Violett"},
            new ColorName {EName = "darkviolet", Value = 9699539,DName = "Violett dunkel"},
            new ColorName {EName = "blueviolet", Value = 9055202,DName = "Blauviolett"},
            new ColorName {EName = "palevioletred", Value = 14381203,DName = "Violettrot blass"},
            new ColorName {EName = "mediumvioletred", Value = 13047173,DName = "Violettrot mittel"},
            new ColorName {EName = "fuchsia", Value = 16711935,DName = "Magenta (Fuchsie)"},
            new ColorName {EName = "darkmagenta", Value = 9109643,DName = "Magenta dunkel"},
            new ColorName {EName = "purple", Value = 8388736,DName = "Lila"},
            new ColorName {EName = "mediumpurple", Value = 9662683,DName = "Lila mittel"},
            new ColorName {EName = "green", Value = 65280,DName = "Grün"},
            new ColorName {EName = "lightgreen", Value = 9498256,DName = "Grün hell"},
            new ColorName {EName = "lawngreen", Value = 8190976,DName = "Grasgrün"},
            new ColorName {EName = "forestgreen", Value = 2263842,DName = "Waldgrün"},
            new ColorName {EName = "darkgreen", Value = 25344,DName = "Grün dunkel"},
            new ColorName {EName = "turquoise", Value = 4251856,DName = "Türkis"},
            new ColorName {EName = "paleturquoise", Value = 11529966,DName = "Türkis blass"},
            new ColorName {EName = "darkturquoise", Value = 52945,DName = "Türkis dunkel"},
            new ColorName {EName = "mediumturquoise", Value = 4772300,DName = "Türkis mittel"},
            new ColorName {EName = "cyan", Value = 65535,DName = "Cyan (Aqua)"},
            new ColorName {EName = "darkcyan", Value = 35723,DName = "Cyan dunkel"},
            new ColorName {EName = "lightcyan", Value = 14745599,DName = "Cyan hell"},
            new ColorName {EName = "springgreen", Value = 65407,DName = "Frühlingsgrün"},
            new ColorName {EName = "mediumspringgreen", Value = 64154,DName = "Frühlingsgrün mittel"},
            new ColorName {EName = "aquamarine", Value = 8388564,DName = "Aquamarin"},
            new ColorName {EName = "mediumaquamarine", Value = 6737322,DName = "Aquamarin mittel"},
            new ColorName {EName = "lime", Value = 3342115,DName = "Limone"},
            new ColorName {EName = "limegreen", Value = 3329330,DName = "Limonengrün"},
            new ColorName {EName = "seagreen", Value = 3050327,DName = "Meeresgrün"},
            new ColorName {EName = "darkseagreen", Value = 9419919,DName = "Meeresgrün dunkel"},
            new ColorName {EName = "lightseagreen", Value = 2142890,DName = "Meeresgrün hell"},
            new ColorName {EName = "mediumseagreen", Value = 3978097,DName = "Meeresgrün mittel"},
            new ColorName {EName = "olive", Value = 8421376,DName = "Olive"},
            new ColorName {EName = "olivedrab", Value = 7048739,DName = "Olivegrün"},
            new ColorName {EName = "darkolivegreen", Value = 5597999,DName = "Olivgrün dunkel"},
            new ColorName {EName = "teal", Value = 32896,DName = "Kricketgrün"},
            new ColorName {EName = "chartreuse", Value = 8388352,DName = "Likörgrün"},
            new ColorName {EName = "palegreen", Value = 10025880,DName = "Grün blass"},
            new ColorName {EName = "greenyellow", Value = 11403055,DName = "Grüngelb"},
            new ColorName {EName = "yellowgreen", Value = 10145074,DName = "Gelbgrün"},
            new ColorName {EName = "yellow", Value = 16776960,DName = "Gelb"},
            new ColorName {EName = "lemonchiffon", Value = 16775885,DName = "Zitronenchiffon"},
            new ColorName {EName = "burlywood", Value = 14596232,DName = "Burlywood"},
            new ColorName {EName = "lightyellow", Value = 16777184,DName = "Gelb hell"},
            new ColorName {EName = "gold", Value = 16766720,DName = "Gold"},
            new ColorName {EName = "goldenrod", Value = 14329120,DName = "Goldrute"},
            new ColorName {EName = "palegoldenrod", Value = 15657130,DName = "Goldrute blass"},
            new ColorName {EName = "darkgoldenrod", Value = 12092939,DName = "Goldrute dunkel"},
            new ColorName {EName = "lightgoldenrodyellow", Value = 16448210,DName = "Goldrutengelb hell"},
            new ColorName {EName = "moccasin", Value = 16770229,DName = "Mokassin"},
            new ColorName {EName = "orange", Value = 16753920,DName = "Orange"},
            new ColorName {EName = "darkorange", Value = 16747520,DName = "Orange dunkel"},
            new ColorName {EName = "honeydew", Value = 15794160,DName = "Honigtau"},
            new ColorName {EName = "khaki", Value = 15787660,DName = "Khaki"},
            new ColorName {EName = "darkkhaki", Value = 12433259,DName = "Khaki dunkel"},
            new ColorName {EName = "papayawhip", Value = 16773077,DName = "Papayacreme"},
            new ColorName {EName = "mintcream", Value = 16121850,DName = "Pfefferminzcreme"},
            new ColorName {EName = "peachpuff", Value = 16767673,DName = "Pfirsich"},
            new ColorName {EName = "bisque", Value = 16770244,DName = "Bisquit"},
            new ColorName {EName = "beige", Value = 16119260,DName = "Beige"},
            new ColorName {EName = "white", Value = 16777215,DName = "Weiß"},
            new ColorName {EName = "snow", Value = 16775930,DName = "Schneeweiß"},
            new ColorName {EName = "wheat", Value = 16113331,DName = "Weizen"},
            new ColorName {EName = "thistle", Value = 14204888,DName = "Distel"},
            new ColorName {EName = "ivory", Value = 16777120,DName = "Elfenbein"},
            new ColorName {EName = "gainsboro", Value = 14474460,DName = "Gainsboro"},
            new ColorName {EName = "ghostwhite", Value = 16316671,DName = "Geisterweiß"},
            new ColorName {EName = "blanchedalmond", Value = 16772045,DName = "Mandelweiß"},
            new ColorName {EName = "seashell", Value = 16774638,DName = "Muschelweiß"},
            new ColorName {EName = "navajowhite", Value = 16768685,DName = "Navajoweiß"},
            new ColorName {EName = "tan", Value = 13808780,DName = "Hautfarben"},
            new ColorName {EName = "cornsilk", Value = 16775388,DName = "Kornseide"},
            new ColorName {EName = "lavender", Value = 15132410,DName = "Lavendel"},
            new ColorName {EName = "lavenderblush", Value = 16773365,DName = "Lavendelhauch"},
            new ColorName {EName = "linen", Value = 16445670,DName = "Leinen"},
            new ColorName {EName = "whitesmoke", Value = 16119285,DName = "Rauch"},
            new ColorName {EName = "oldlace", Value = 16643558,DName = "Alte Spitze"},
            new ColorName {EName = "antiquewhite", Value = 16444375,DName = "Antikweiß"},
            new ColorName {EName = "floralwhite", Value = 16775920,DName = "Blütenweiß"},
            new ColorName {EName = "azure", Value = 15794175,DName = "Azur"},
            new ColorName {EName = "aliceblue", Value = 15792383,DName = "Aliceblau"},
            new ColorName {EName = "darkgray", Value = 10526880,DName = "Grau dunkel"},
            new ColorName {EName = "gray", Value = 8421504,DName = "Grau"},
            new ColorName {EName = "lightgrey", Value = 13882323,DName = "Grau hell"},
            new ColorName {EName = "slategray", Value = 7372944,DName = "Schiefergrau"},
            new ColorName {EName = "darkslategray", Value = 3100495,DName = "Schiefergrau dunkel"},
            new ColorName {EName = "lightslategray", Value = 7833753,DName = "Schiefergrau hell"},
            new ColorName {EName = "silver", Value = 12632256,DName = "Silbergrau"},
            new ColorName {EName = "dimgray", Value = 6908265,DName = "Grau blass"},
            new ColorName {EName = "mistyrose", Value = 16770273,DName = "Rose blass"},
            new ColorName {EName = "blue", Value = 255,DName = "Blau"},
            new ColorName {EName = "lightblue", Value = 11393254,DName = "Blau hell"},
            new ColorName {EName = "mediumblue", Value = 205,DName = "Blau mittel"},
            new ColorName {EName = "midnightblue", Value = 1644912,DName = "Mitternachtsblau"},
            new ColorName {EName = "navy", Value = 128,DName = "Marineblau"},
            new ColorName {EName = "darkblue", Value = 139,DName = "Blau dunkel"},
            new ColorName {EName = "dodgerblue", Value = 2003199,DName = "Persenningblau"},
            new ColorName {EName = "powderblue", Value = 11591910,DName = "Pulverblau"},
            new ColorName {EName = "cornflowerblue", Value = 6591981,DName = "Kornblumenblau"},
            new ColorName {EName = "royalblue", Value = 4286945,DName = "Königsblau"},
            new ColorName {EName = "skyblue", Value = 8900331,DName = "Himmelblau"},
            new ColorName {EName = "lightskyblue", Value = 8900346,DName = "Himmelblau hell"},
            new ColorName {EName = "deepskyblue", Value = 49151,DName = "Himmelblau dunkel"},
            new ColorName {EName = "cadetblue", Value = 6266528,DName = "Kadettenblau"},
            new ColorName {EName = "slateblue", Value = 6970061,DName = "Schieferblau"},
            new ColorName {EName = "mediumslateblue", Value = 8087790,DName = "Schieferblau mittel"},
            new ColorName {EName = "darkslateblue", Value = 4734347,DName = "Schieferblau dunkel"},
            new ColorName {EName = "steelblue", Value = 4620980,DName = "Stahlblau"},
            new ColorName {EName = "lightsteelblue", Value = 11584734,DName = "Stahlblau hell"},
            new ColorName {EName = "indigo", Value = 4915330,DName = "Indigo"},
            new ColorName {EName = "blueviolet", Value = 9055202,DName = "Blauviolett"},
            new ColorName {EName = "black", Value = 0,DName = "Schwarz"}
        };
    }
}
