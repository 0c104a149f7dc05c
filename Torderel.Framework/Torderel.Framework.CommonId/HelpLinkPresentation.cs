namespace Torderel.Framework.CommonId
{
    /// <summary>
    /// The presentations a help link can be shown with. Each public field names one; the help runtime
    /// designer offers the fields whose Browsable attribute is not false, and a link refers to one by
    /// its name or as "HelpLinkPresentation.Name".
    /// </summary>
    public static class HelpLinkPresentation
    {
        /// <summary>The presentation of the control that is active when help is asked for.</summary>
        public const string ActiveControl = "ActiveControl";
    }
}
