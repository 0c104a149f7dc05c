/*
 * Describes an entry by its display text, name and tooltip text; all three are read-write strings.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public interface IVariablen4Textbox
    {
        string DisplayText
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string TooltipText
        {
            get;
            set;
        }
    }
}
