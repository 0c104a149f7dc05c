namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.EventModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.PresentationModel.SmartParts;
    using Torderel.Framework.StateModel;
    using Torderel.Irw.Kernel;
    using System.ComponentModel;

    /// <summary>
    /// Empty view Controller class provides the display text of the empty smart part.
    /// The text is taken over from the shared state whenever it changes.
    /// </summary>
    public class EmptyViewController : ControllerBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Display text for smart part active view
        /// </summary>
        private string displayText;

        /// <summary>
        /// The property changed event handler.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;

        /// <summary>
        /// Gets or sets the DisplayText to the controller.
        /// </summary>
        [State("Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText")]
        public string DisplayText
        {
            get
            {
                return this.displayText;
            }

            set
            {
                this.displayText = value;
                // A copy of the handler is not taken, so this relies on handlers being added and
                // removed on the UI thread.
                if (this.propertyChanged != null)
                {
                    // The event uses this custom name rather than the property name, so bindings
                    // listening for "DisplayText" are not told of the change.
                    this.propertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponents.Presentation.EmptyView.DisplayTextChanged"));
                }
            }
        }

        /// <summary>
        /// Sets new DisplayText
        /// </summary>
        /// <param name="sender">
        /// Sender of this event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            Tracer.Verbose(TraceCategories.Default, "EmptyViewController: OnStateChanged");
            Guard.ArgumentNotNull(e, "StateChangedEventArgs e NULL not allowed");
            Guard.ArgumentNotNull(e.Key, "StateChangedEventArgs e.Key NULL not allowed");

            // Only the empty smart part text key changes the display text; other keys are ignored.
            switch (e.Key)
            {
                case "Torderel.Irw.SystemComponents.StandardUI.InternalShares.EmptySmartPartText":
                    // set new display text
                    this.DisplayText = (string)e.NewValue;

                    break;
            }
        }

        /// <summary>
        /// The property changed event handles PropertyChanged() action to the controller.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this.propertyChanged += value; }
            remove { this.propertyChanged -= value; }
        }
    }
}
