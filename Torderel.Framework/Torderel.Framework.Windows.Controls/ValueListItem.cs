using System.Drawing;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     An entry of a value list: a data value and the text and image shown for it.
    /// </summary>
    public class ValueListItem
    {
        /// <summary>
        ///     Creates an item.
        /// </summary>
        /// <param name="dataValue">The data value.</param>
        /// <param name="displayText">The text shown for it.</param>
        public ValueListItem(object dataValue, string displayText)
        {
            this.DataValue = dataValue;
            this.DisplayText = displayText;
        }

        /// <summary>Gets or sets the data value.</summary>
        public object DataValue { get; set; }

        /// <summary>Gets or sets the text shown for the value.</summary>
        public string DisplayText { get; set; }

        /// <summary>Gets or sets the image shown for the value.</summary>
        public Image Image { get; set; }

        /// <summary>Returns the display text.</summary>
        /// <returns>The display text.</returns>
        public override string ToString()
        {
            return this.DisplayText;
        }
    }
}
