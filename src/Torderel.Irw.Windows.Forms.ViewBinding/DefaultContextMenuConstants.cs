namespace Torderel.Irw.Windows.Forms.ViewBinding
{
	/// <summary>
	/// Specifies default constants used for <see cref="ExtendedContextMenu"/>
	/// </summary>
    public sealed class DefaultContextMenuConstants
	{
        #region Fields
        /// <summary>
        /// ID for ContextmenuCenter
        /// </summary>
        public const string DefaultContextMenueControl = "Torderel.Irw.SystemComponentes.Common.DefaultContextMenueControl";
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of a <see cref="DefaultContextMenuConstants"/> class.
        /// </summary>
        private DefaultContextMenuConstants()
		{
		}
        #endregion
    }
}
