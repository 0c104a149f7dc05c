/*
 * Pairs a condition string with an image; the class only holds the two values.
 */
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL
{
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public class ConditionalImage
    {
        public string Condition { get; set; }
        public Image Image { get; set; }
    }
}
