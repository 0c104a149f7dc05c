using System.ComponentModel;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.CommandBars;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The grid's ties to its work item and command bars.
    /// </summary>
    public partial class ExtendedGrid : IExtendedDflContext
    {
        private UIWorkItem ownerWorkItem;

        /// <summary>
        /// Gets or sets the work item that owns the grid (its actions and context menus). A grid without a host
        /// of its context menus gets one from the owner's command bar manager.
        /// </summary>
        [DefaultValue(null)]
        public UIWorkItem OwnerWorkItem
        {
            get
            {
                return this.ownerWorkItem;
            }

            set
            {
                this.ownerWorkItem = value;
                ICommandBarManager commandBarManager = value == null ? null : value.Services.Get<ICommandBarManager>();
                if (this.CommandBarHost == null && commandBarManager != null)
                {
                    this.CommandBarHost = commandBarManager.AddNewHost(null, value);
                }
            }
        }

        /// <summary>Gets or sets the host of the grid's context menus.</summary>
        [DefaultValue(null)]
        public ICommandBarHost CommandBarHost { get; set; }
    }
}
