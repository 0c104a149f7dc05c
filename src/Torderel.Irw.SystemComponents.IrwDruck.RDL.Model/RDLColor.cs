/*
 * Holds a report color as normalized text and converts it to and from System.Drawing.Color. Every
 * constructor and implicit conversion goes through the Value setter, so stored text is already
 * normalized. The setter keeps expressions verbatim and spells "Gray" as "Grey". It also turns
 * numeric or Color.ToString() forms into a known color name or #RRGGBB, and stores Transparent as
 * empty. ToColor reverses the Grey spelling and falls back to a default color for empty,
 * expression or unparsable text.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    [TypeConverterAttribute(typeof(RDLColorConverter))]
    public class RDLColor
    {
        string m_Value;

        public string Value
        {
            get { return m_Value; }
            set
            {
                if (value == null) value = "";

                if (ReportBase.IsExpression(value))
                {
                    m_Value = value;
                }
                else
                {
                    string c = value;
                    // Every occurrence is replaced, so "LightGray" is stored as "LightGrey";
                    // ToColor maps it back before parsing.
                    c = c.Replace("Gray", "Grey");
                    // Unwraps Color.ToString() output: "Color [A=255, R=10, G=20, B=30]" becomes
                    // "255, 10, 20, 30", and "Color [Red]" becomes "Red".
                    if (c.StartsWith("Color ["))
                    {
                        c = c.SubstringS(7);
                        c = c.Remove(c.Length-1,1);
                        c = c.Replace("A=", "").Replace("R=", "").Replace("G=", "").Replace("B=", "");
                    }

                    // Comma, semicolon, space or a leading digit marks a component list. Such text
                    // is parsed here; names and "#" values skip this step and are stored as given.
                    if (c.Contains(',') || c.Contains(';') || c.Contains(' ') || (c.Length > 0 && char.IsDigit(c[0])))
                    {
                        // Semicolons are accepted as separators but converted, because the
                        // invariant converter splits on commas.
                        if (c.Contains(';')) c = c.Replace(';', ',');
                        // Unlike ToColor, this call is not wrapped in a try block, so text the
                        // converter rejects throws out of the setter.
                        var col = (Color)new ColorConverter().ConvertFromInvariantString(c);
                        if (col.IsNamedColor)
                        {
                            c = col.Name;
                        }
                        else
                        {
                            // Alpha is dropped: "255, 10, 20, 30" is stored as "#0A141E".
                            c = string.Format("#{0:X2}{1:X2}{2:X2}", col.R, col.G, col.B);
                        }

                    }

                    // Storing Transparent as empty makes IsEmpty true and lets ToColor return its
                    // default color.
                    if (c == "Transparent") c = "";
                    m_Value = c;
                }
            }
        }

        

        public RDLColor()
        {
            Value = "";
        }

        public RDLColor( string s)
        {
            Value = s;
        }

        public RDLColor(string s, System.Globalization.CultureInfo culture)
        {
            Value = s;
        }

        public static implicit operator RDLColor( string s)
        {
            return new RDLColor(s);
        }

        /// <summary>
        /// Named colors keep their name. Others become invariant component text such as "255, 10,
        /// 20, 30", which the setter then rewrites as "#0A141E".
        /// </summary>
        public static implicit operator RDLColor( Color c)
        {
            if (c.IsNamedColor)
            {
                return new RDLColor(c.Name);
            }
            else
            {
                return new RDLColor(new ColorConverter().ConvertToInvariantString(c));
            }
        }


        public static implicit operator Color(RDLColor rdlcolor)
        {


            // A null reference converts to Transparent instead of throwing.
            if (rdlcolor==null ) return System.Drawing.Color.Transparent;
            return rdlcolor.ToColor();
        }


        public override string ToString()
        {
            return  m_Value;
        }

        public System.Drawing.Color ToColor()
        {
            return ToColor(m_Value);
        }

        public static System.Drawing.Color ToColor(string s)
        {
            return ToColor(s, System.Drawing.Color.Transparent);
        }

        public static System.Drawing.Color ToColor(string s, System.Drawing.Color defaultcolor)
        {
            // Expressions are resolved elsewhere, so here they count as no color.
            if (string.IsNullOrWhiteSpace(s) || ReportBase.IsExpression(s)) return defaultcolor;
            object col = null;
            ColorConverter conv;
            // Converter exceptions are swallowed, so any unknown text yields defaultcolor.
            try
            {
                conv = new ColorConverter();
                s = s.Replace("Grey", "Gray");
                col = conv.ConvertFromInvariantString(s);

            }
            catch
            {
            }

            if (col == null)
            {
                return defaultcolor;
            }
            else
            {
                return (Color)col;

            }
        }

        public static RDLColor FromColor(System.Drawing.Color c)
        {
            if (c.IsNamedColor) return new RDLColor(c.Name);
            // The text starts with "#", so the setter stores it unchanged instead of reformatting
            // it.
            return new RDLColor("#" + c.Name);
        }

        public bool IsEmpty { get { return string.IsNullOrWhiteSpace(m_Value); } }

        /// <summary>
        /// A comparison is exact and case-sensitive on the stored text. Any other object is
        /// compared by its ToString(), so an RDLColor holding "Red" equals the string "Red".
        /// </summary>
        public override bool Equals(object obj)
        {
            var r = obj as RDLColor;
            if( r != null)
            {
                return this.m_Value == r.m_Value;
            }

            if (obj == null) return false;

            return m_Value == obj.ToString();
            

        }

        /// <summary>
        /// The hash comes from the resolved ARGB value. Empty values and expressions all hash as
        /// Transparent.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToColor().ToArgb();
        }


    }


}
