namespace Torderel.Framework.Windows.Controls
{
    public class ExtendedChart : System.Windows.Forms.Control
    {
    }
}
