namespace Torderel.Framework.Windows.Controls
{
    public class ExtendedDataSource
    {
    }
}
