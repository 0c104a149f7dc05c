using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's rich text box: a <see cref="RichTextBox"/> that shows RTF documents.
    /// </summary>
    public class ExtendedRichTextBox : RichTextBox
    {
    }
}
