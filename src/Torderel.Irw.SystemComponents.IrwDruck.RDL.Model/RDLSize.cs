/*
 * Holds a report size as text such as "12.5mm" or "10pt". Arithmetic, conversion and comparison
 * parse this text back into a number and a unit. A two-letter suffix (cm, in, mm, pc, pt, any
 * case) selects the unit, and a bare number counts as millimeters. Millimeters are the common
 * base: a value is converted to millimeters with ToMM and from there to the target unit with
 * FromMM. Numbers are parsed with the invariant culture first and the current culture second, and
 * text that fails both counts as 0.
 */
using System;
using System.Linq;
using System.Globalization;
using System.ComponentModel;


namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [System.ComponentModel.TypeConverterAttribute(typeof(RDLSizeConverter))]
    public class RDLSize
    {
        /// <summary>
        /// none stands for text without a recognized suffix and produces no suffix when formatting.
        /// </summary>
        public enum UnitType {  none, point, pica, inch, cm, mm }
        
        /// <summary>
        /// The Value setter stores any text unchecked; only the string constructor maps null or
        /// blank text to "".
        /// </summary>
        string m_Value = null;

        public string Value { get { return m_Value; } set { m_Value = value; } }


        public RDLSize( string str)
        {
            if (string.IsNullOrWhiteSpace(str))
            {
                Value = "";
            }
            else
            {
                Value = str;
            }
        }

        /// <summary>
        /// For example, RDLSize(2.54f, UnitType.inch) stores "2.54in".
        /// </summary>
        public RDLSize( float val, UnitType ut = UnitType.mm)
        {
            Value = StringValue(val, ut);
        }

        public RDLSize():this("")
        {
        }

        private static string GetStringFromType( UnitType type)
        {
            switch (type)
            {
                case UnitType.cm: return "cm";
                case UnitType.inch: return "in";
                case UnitType.mm: return "mm";
                case UnitType.pica: return "pc";
                case UnitType.point: return "pt";
                default: return String.Empty;
            }
        }

        private static UnitType GetTypeFromString( string s)
        {
            switch (s.ToLower())
            {
                case "cm": return UnitType.cm;
                case "in": return UnitType.inch;
                case "mm": return UnitType.mm;
                case "pc": return UnitType.pica;
                case "pt": return UnitType.point;
            }
            return UnitType.none;
        }

        /// <summary>
        /// A float is taken as millimeters: 5 becomes "5mm".
        /// </summary>
        public static implicit operator RDLSize( float f)
        {
            return new RDLSize { Value = StringValue(f, UnitType.mm) };
        }

        /// <summary>
        /// The result is always in millimeters: "1in" + 5 gives 25.4 + 5 = "30.4mm".
        /// </summary>
        public static RDLSize operator +(RDLSize s, float f)
        {
            return new RDLSize(s.ToMM()+f, RDLSize.UnitType.mm);
        }

        public static implicit operator float(RDLSize f)
        {

            if (f == null) return 0.0f;

            return f.ToMM();
        }

        /// <summary>
        /// On success the text is rewritten in canonical form: "12" becomes "12mm" and "1.50IN"
        /// becomes "1.5in".
        /// </summary>
        public static bool TryParse( string s, out RDLSize sizetype)
        {
            sizetype = null;
            UnitType ut;
            float f;
            if (TryParse(s, out ut, out f))
            {
                sizetype = new RDLSize(StringValue(f, ut));
                return true;
            }

            return false;
        }

        /// <summary>
        /// The unit is overwritten only when a suffix is recognized, so the caller's default
        /// survives a bare number. With defunittype = point, "10" leaves point and sets f to 10.
        /// </summary>
        public static bool TryParseDefault( string s, ref UnitType defunittype, ref  float f)
        {
            var strlen = s.Length;

            UnitType ut = GetTypeFromString(s.Right(2));

            if (ut != UnitType.none)
            {
                defunittype = ut;
                strlen -= 2;
            }

            // Only a sign and a decimal point are allowed. "1,5" fails the invariant parse but
            // succeeds under a culture with a comma decimal separator. A space before the unit
            // ("1.5 mm") makes both parses fail.
            return float.TryParse( s.SubstringS(0, strlen), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign, 
                System.Globalization.CultureInfo.InvariantCulture,out f) ||
                   float.TryParse(s.SubstringS(0, strlen), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign,
                System.Globalization.CultureInfo.CurrentCulture, out f);
        }

        public static bool TryParse(string s, out UnitType unittype, out  float f)
        {
            var strlen = s.Length;
            unittype = GetTypeFromString(s.Right(2));
            if (unittype == UnitType.none)
            {
                unittype = UnitType.mm;
            }
            else
            {
                strlen -= 2;
            }
            return float.TryParse(s.SubstringS(0, strlen), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign,
                System.Globalization.CultureInfo.InvariantCulture, out f) ||
                   float.TryParse(s.SubstringS(0, strlen), System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowLeadingSign,
                System.Globalization.CultureInfo.CurrentCulture, out f);
        }

        /// <summary>
        /// The number is formatted in the current culture. Trailing zeros before "pt" are stripped
        /// repeatedly, and then a trailing comma separator is removed. With a comma culture, 10pt
        /// gives "10,00pt", then "10,0pt", "10,pt" and finally "10pt", while 10.5pt gives "10,5pt".
        /// </summary>
        public static string StringValue4FontPts( RDLSize rdlsize)
        {
            var f = rdlsize.ToUnitType(RDLSize.UnitType.point);

            var d = Math.Round(f, 3);
            var s = string.Format("{0:0.00}{1}", d, "pt");
            while (s.Contains("0pt"))
            {
                s = s.Replace("0pt", "pt");
            }

            return s.Replace(",pt", "pt");
        }
        
        private static string StringValue(float f, UnitType unitType)
        {
            // The value is rounded to three decimals, and trailing zeros are omitted: 12.34567 mm
            // gives "12.346mm".
            var d = Math.Round(f, 3);

            return string.Format(CultureInfo.InvariantCulture, "{0:0.####}{1}", d, GetStringFromType(unitType));

        }


        private static string StringValue(int f, UnitType unitType)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:0.####}{1}", f, GetStringFromType(unitType));
        }

        public string ToString( UnitType unittype)
        {
            // The unit is converted through millimeters: "1in" with UnitType.mm gives "25.4mm".
            return StringValue(FromMM(unittype, ToMM()), unittype);
        }

        public float ToUnitType(UnitType unittype)
        {
            return FromMM(unittype, ToMM());
        }

        /// <summary>The size in points, the unit of font sizes.</summary>
        public float Size
        {
            get { return ToUnitType(UnitType.point); }
        }

        /// <summary>Whether the size in points lies within the tolerance of the given point size.</summary>
        public bool EqualswithTolerance(float size, float tolerance = 0.001f)
        {
            return Size.Nearby(size, tolerance);
        }

        public override string ToString()
        {
            return Value;
        }
        /// <summary>
        /// Text that cannot be parsed, including "", yields 0.
        /// </summary>
        public float ToMM()
        {
            UnitType ut;
            float f;
            if( TryParse( Value, out ut, out f))
            {
                return ToMM(ut, f);
            }

            return 0.0f;
        }

        public float  ToPixel()
        {
            UnitType ut;
            float f;
            if (TryParse(Value, out ut, out f))
            {
                // The size is converted at 96 pixels per inch, so "25.4mm" gives 96.
                return ToMM(ut, f) / 25.4F*96.0f;
            }

            return 0.0f;
        }

        public static float ToMM(UnitType unittype, float f)
        {
            switch(unittype)
            {
                case UnitType.cm: return f*10.0f;
                case UnitType.inch: return  f*25.4f;
                case UnitType.mm: return f;
                // One pica is a sixth of an inch (about 4.233 mm), and one point is a
                // seventy-second of an inch (about 0.3528 mm).
                case UnitType.pica: return f/6.0f*25.4f;
                case UnitType.point: return f/72.0f*25.4f;
            }

            // UnitType.none passes the number through unchanged, as for millimeters.
            return f;

        }

        public static float FromMM(UnitType unittype, float f)
        {
            switch (unittype)
            {
                case UnitType.cm: return f/10.0f;
                case UnitType.inch: return f/25.4f ;
                case UnitType.mm: return f;
                case UnitType.pica: return f*6.0f/25.4f ;
                case UnitType.point: return f*72.0f/25.4f;
            }

            return f;

        }

        public static bool IsValid( RDLSize s)
        {
            if (s == null) return false;
            // Only checks for non-blank text; it does not parse, so "abc" counts as valid.
            return !string.IsNullOrWhiteSpace(s.m_Value);


        }

        public override bool Equals(object obj)
        {
            var s = (obj as RDLSize);
            if (s != null)
            {
                // Sizes are compared in millimeters within 0.001, so "1in" equals "25.4mm".
                return this.ToMM().Nearby(s.ToMM(), 0.001f);
            }
            // Other objects are compared by their text, and a null argument is replaced with "x"
            // before comparing.
            return m_Value == ((obj) ?? "x").ToString();
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
