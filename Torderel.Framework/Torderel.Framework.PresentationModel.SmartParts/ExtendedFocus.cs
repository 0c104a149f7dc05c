namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// Why the focus is moved to a control.
    /// </summary>
    public enum ControlFocusStatus
    {
        /// <summary>The program moves the focus (not a click or key of the user on the control).</summary>
        AutomaticTransferFocus,
    }

    /// <summary>
    /// A view whose focusable parts are known by number, so that the focus can be moved among views from outside.
    /// </summary>
    public interface IExtendedFocus
    {
        /// <summary>Gets the number of the part that has the focus.</summary>
        int GetFocusedControl();

        /// <summary>Gets whether the part has the focus.</summary>
        bool HasFocus(int focusControl);

        /// <summary>Gets whether the focus may move to the part now.</summary>
        bool CanFocusChange(int focusControl);

        /// <summary>Moves the focus to the part.</summary>
        void ChangeFocusControl(int focusControl, ControlFocusStatus focusStatus);
    }

    /// <summary>
    /// The focusable parts of a list browser, by the numbers its <see cref="IExtendedFocus"/> members take.
    /// </summary>
    public static class ListBrowserFocusableControls
    {
        /// <summary>The search bar.</summary>
        public const int SearchBar = 1;

        /// <summary>The "add new" link.</summary>
        public const int AddNewLink = 2;
    }

    /// <summary>
    /// A stop of the focus round of a move-focus work item: a part of a view.
    /// </summary>
    public class MoveFocusItem
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="focusInstance">The view.</param>
        /// <param name="focusControl">The number of the part in the view.</param>
        /// <param name="focusStatus">What the view is told when the focus moves to the part.</param>
        public MoveFocusItem(IExtendedFocus focusInstance, int focusControl, ControlFocusStatus focusStatus)
        {
            this.FocusInstance = focusInstance;
            this.FocusControl = focusControl;
            this.FocusStatus = focusStatus;
        }

        /// <summary>Gets the view.</summary>
        public IExtendedFocus FocusInstance { get; private set; }

        /// <summary>Gets the number of the part in the view.</summary>
        public int FocusControl { get; private set; }

        /// <summary>Gets what the view is told when the focus moves to the part.</summary>
        public ControlFocusStatus FocusStatus { get; private set; }
    }
}
