/*
 * Three zoom settings with implicit values 0, 1 and 2 in declaration order, so reordering them
 * changes their numbers.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }
}
