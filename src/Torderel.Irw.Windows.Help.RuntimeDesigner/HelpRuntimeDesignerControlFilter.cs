/*
 * Three filter modes; Standard is zero, the enum's default value.
 */
namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal enum HelpRuntimeDesignerControlFilter
    {
        Standard = 0,
        All = 1,
        SmartParts = 2
    }
}
