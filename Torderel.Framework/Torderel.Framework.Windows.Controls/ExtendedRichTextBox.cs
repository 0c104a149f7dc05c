namespace Torderel.Framework.Windows.Controls
{
    public class ExtendedRichTextBox : System.Windows.Forms.RichTextBox
    {
    }
}
