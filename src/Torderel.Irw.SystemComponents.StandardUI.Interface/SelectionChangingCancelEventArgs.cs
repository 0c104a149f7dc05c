namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System.ComponentModel;

    /// <summary>
    /// Raised before the selected (or edited) object of the list browser or edit form changes or
    /// is saved; a handler sets Cancel to keep the current one.
    /// </summary>
    public class SelectionChangingCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Initializes a new instance for the change from one object to another.
        /// </summary>
        public SelectionChangingCancelEventArgs(object currentObject, object newObject)
        {
            this.CurrentObject = currentObject;
            this.NewObject = newObject;
        }

        /// <summary>
        /// Gets the object selected now.
        /// </summary>
        public object CurrentObject { get; private set; }

        /// <summary>
        /// Gets the object to be selected.
        /// </summary>
        public object NewObject { get; private set; }

        /// <summary>
        /// Gets the object to be selected (or saved); the same as <see cref="NewObject"/>.
        /// </summary>
        public object ObjectToSelect
        {
            get { return this.NewObject; }
        }
    }
}
