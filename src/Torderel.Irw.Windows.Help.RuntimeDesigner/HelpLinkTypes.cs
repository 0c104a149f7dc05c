/*
 * Kinds of help-link target, each pinned to an explicit integer.
 */
namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal enum HelpLinkTypes
    {
        Html = 0,
        LexInform = 1,
        Url = 2,
        Action = 3,
        ExternProgram = 4,
    }
    
}
