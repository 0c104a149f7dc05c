using System;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;

/// <summary>
/// Namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
/// </summary>
namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
    [WorkItem( "Torderel.Irw.AppFrame.Diagnostics.DiagnosticsTypeCatalogWorkItem", GlobalSingleton = true )]
    public sealed class DiagnosticsTypeCatalogWorkItem : ApplicationWorkItemBase
    {
        private TypeCatalogForm typeCatalogForm;

		/// <summary>
		/// Called when [run started].
		/// </summary>
        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            // Global singleton: a repeated run reuses the open form and only brings it forward
            // instead of opening a second one.
            if (this.typeCatalogForm == null)
            {
                this.typeCatalogForm = new TypeCatalogForm(this);
                // Subscribed before Show so closing the form always ends the work item.
                this.typeCatalogForm.FormClosed += this.OnTypeCatalogFormClosed;
                this.typeCatalogForm.Show();
                this.typeCatalogForm.Activate();
            }
            else
            {
                this.typeCatalogForm.Activate();
            }
        }

		/// <summary>
		/// Ons the type catalog form closed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
		private void OnTypeCatalogFormClosed(Object sender, FormClosedEventArgs e)
        {
            // Closing the form ends this work item, except while it is already unloading, where
            // terminating again would re-enter the unload it is part of.
            if ( Status != WorkItemStatus.InUnload ) 
            {
                Terminate();
            }
        }
    }
}
