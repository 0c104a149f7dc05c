/*
 * Exposes the start-page layout, title and help key as properties bound to state keys. It raises
 * PropertyChanged when the title state changes so that bound views can refresh. The handler is
 * tied to the title key on the user-interface thread. It copies the new value into Title and then
 * notifies listeners.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using System.ComponentModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.StateModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    public class StartPageController : ControllerBase, INotifyPropertyChanged
    {
        private StartPageLayout layout;
        
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        [State("Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageLayout")]
        public StartPageLayout Layout
        {
            set
            {
                this.layout = value;
            }
            get
            {
                return this.layout;
            }
        }

        [State("Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageTitle")]
        public string Title
        {
            get;
            set;
        }

        [State("Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageHelpKey")]
        public string HelpKey
        {
            get;
            set;
        }

        [StateChanged("Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageTitle", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "OnStateChanged:e");

            if (e.Key == "Torderel.Irw.SystemComponents.AppFrame.InternalShares.StartPageTitle")
            {
                // The "as string" cast turns any non-string new value into a null title.
                this.Title = e.NewValue as string;
            }

            // The event carries the full state key as the property name, not "Title". It is raised
            // for any key that reaches this handler.
            FirePropertyChanged(e.Key);

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyKey)
        {
            // Copying the delegate first ensures the null check and the call see the same
            // subscriber list, even if a listener detaches in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyKey));
            }
        }

        #endregion
    }   
}
