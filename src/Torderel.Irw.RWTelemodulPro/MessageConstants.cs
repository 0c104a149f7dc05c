using System.CodeDom.Compiler;

namespace Torderel.Irw.RWTelemodulPro
{
    /// <summary>
    /// Contains metadata about all messages defined in the source messages file.
    /// </summary>
    [GeneratedCodeAttribute("MessageEditor.Launcher", "2.2.0.0")]
    public static class MessageConstants
    {
        public const string RWTelemodulPro_00001_NotImplemented = "Torderel.Irw.RWTelemodulPro.00001";
    }
}
