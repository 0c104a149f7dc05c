/*
 * Converts one border attribute, either width or color depending on PropertyName, between a single
 * property-grid string and the five border positions of a report Style. ConvertTo reads the
 * attribute at the path [position, PropertyName] for Border, LeftBorder, RightBorder, TopBorder
 * and BottomBorder in that order, and joins the values with semicolons. ConvertFrom splits such a
 * string and writes each non-empty value back to the same position through SetCreateProperties.
 * PropertyName must be set before either conversion is used, and Props supplies the sub-properties
 * shown when the grid entry is expanded.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Drawing.Design;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner
{
  public class ReportBorderConverter : ExpandableObjectConverter
  {
    /// <summary>
    /// The order of this array fixes which text position maps to which border, for both
    /// conversions.
    /// </summary>
    private readonly string[] Names = new string[] { "Border", "LeftBorder", "RightBorder", "TopBorder", "BottomBorder" };

    /// <summary>
    /// This is the second segment of every property path. ConvertTo formats the value as a size
    /// when it is "Width" and as a color for any other name.
    /// </summary>
    public string PropertyName { get; set; }

    public PropertyDescriptorCollection Props { get; set; }

    /// <summary>
    /// The collection returned is always Props, whatever value is passed in.
    /// </summary>
    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
    {
      TypeDescriptor.GetProperties(value, attributes);
      return Props;

    }
    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return destinationType == typeof(string);
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
      return false;
    }

    /// <summary>
    /// Converts a string of separated border values into the style of the described element
    /// </summary>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      string strValue = value as string;

      if (String.IsNullOrWhiteSpace(strValue))
      {
        return base.ConvertFrom(context, culture, value);
      }

      // Semicolons split the positions, and spaces and commas split inside them; an empty position
      // is kept, so "1pt;;2pt" gives Border, an unchanged LeftBorder and RightBorder.
      string[] lines = strValue.Split(';').SelectMany(p => p.Trim(' ', ',').Length == 0 ? new[] { "" } : p.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();

      // Needs a non-null context whose Instance is a ReportTypeDescriptor. It uses the wrapped
      // value when that is a Style itself, and otherwise that value's "Style" property.
      ReportTypeDescriptor d = context.Instance as ReportTypeDescriptor;
      if (d != null)
      {
        Style newSty = d.Value as Style;
        if (newSty == null)
          newSty = d.Value.GetProperty<Style>("Style");

        if (newSty != null)
        {
          // Entries beyond the fifth are ignored. A space inside a position shifts the later ones,
          // so "1pt 2pt;3pt" becomes Border=1pt, LeftBorder=2pt, RightBorder=3pt.
          for (int i = 0; i < Math.Min(Names.Length, lines.Length); i++)
          {
            if (lines[i].Length > 0)
              newSty.SetCreateProperties(new String[] { Names[i], PropertyName }, lines[i]);
          }
          return newSty;
        }

      }
      // Returns null, with nothing written, when no Style can be reached from the context.
      return null;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      // Unlike ConvertFrom, this reads only a value that is a Style itself. It returns null for a
      // blank PropertyName or for any other value.
      if (destinationType == typeof(string) && !string.IsNullOrWhiteSpace(PropertyName))
      {
        ReportTypeDescriptor d = value as ReportTypeDescriptor;
        if (d != null)
        {
          bool bWidth = PropertyName == "Width";
          Style sty = d.Value as Style;
          if (sty != null)
          {
            StringBuilder sb = new StringBuilder();
            foreach (string border in Names)
            {
              ReportBase n = sty.GetProperties(new String[] { border, PropertyName }) as ReportBase;
              // A border without the attribute keeps its position empty, so the text maps back by
              // position.
              if (n != null)
              {
                if (bWidth)
                  sb.Append( new RDLSize(n.XEle.Value).ToString( RDLSize.UnitType.point));
                else
                  sb.Append((new PGRDLColorConverter()).ConvertToString(n.XEle.Value));
              }
              sb.Append(";");
            }
            // Trailing separators are trimmed, giving e.g. ";1pt;2pt".
            return sb.ToString().TrimEnd(new char[] { ' ', ',', ';' });
          }
        }
      }
      return null;
    }
  }
}
