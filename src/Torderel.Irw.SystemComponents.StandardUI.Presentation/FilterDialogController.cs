/*
 * Mirrors framework state entries into bindable properties for a filter dialog, and turns the
 * dialog's button actions into work-item events. Each StateChanged handler runs on the UI thread,
 * casts the new state value into its property and raises PropertyChanged so a bound view can
 * refresh. Width and Height state go through the workspace size properties. The view calls the
 * Broadcast methods to publish Execute, Cancel, OK and additional-input events. BroadcastOk sends
 * whatever name, comment and flag values are held at that moment, so those states need to have
 * arrived before OK is pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    /// <summary>
    /// Controller for filter dialog.
    /// </summary>
    public class FilterDialogController : ControllerBase, INotifyPropertyChanged
    {
        #region member

        /// <summary>
        /// Written only through WorkspaceHeight, which OnStateChanged sets whenever the "Height"
        /// state changes.
        /// </summary>
        private int workspaceHeight;
        private int workspaceWidth;

        #endregion
        
        /// <summary>
        /// Occurs when [OK button clicked].
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onOkClicked", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<string[]>> OkClicked;

        /// <summary>
        /// Occurs when [Cancel button clicked].
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.FilterModalView.onCancelClicked", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> CancelClicked;

        /// <summary>
        /// Occurs when [Execute button clicked].
        /// </summary>
        [EventPublication("Torderel.Irw.SystemComponents.StandardUI.FilterOnExectue", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ExecuteClicked;

        /// <summary>
        /// Occurs when [Filter Additional Input changed].
        /// </summary>
        [EventPublication("Torderel.Irw.SystemCompontents.StandardUI.FilterAdditionalInputChange", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<bool>> AdditionalInputChanged;

        #region ControllerBase

        /// <summary>
        /// Disposes resources of all controls a user has opened.
        /// </summary>
        /// <param name="disposing">true if resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Only the base class is disposed here; the controller keeps no resources of its own
            // apart from event subscriptions.
            base.Dispose(disposing);
        }

        #endregion

        /// <summary/>
        public int WorkspaceWidth
        {
            get
            {
                return this.workspaceWidth;
            }
            set
            {
                this.workspaceWidth = value;
                // The null check keeps the setter from throwing when the value is set before any
                // view has subscribed.
                if (this.PropertyChanged != null)
                {
                    // The notification carries "WidthChanged", not "WorkspaceWidth", so a listener
                    // must compare against this exact string to see width updates.
                    PropertyChanged(this, new PropertyChangedEventArgs("WidthChanged"));
                }
            }
        }

        /// <summary/>
        public int WorkspaceHeight
        {
            get
            {
                return this.workspaceHeight;
            }
            set
            {
                this.workspaceHeight = value;
                if (this.PropertyChanged != null)
                {
                    // Like the width setter, this raises "HeightChanged" rather than the
                    // property's own name.
                    PropertyChanged(this, new PropertyChangedEventArgs("HeightChanged"));
                }
            }
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterDialogButtons")]
        public FilterDialogButtons Buttons
        {
            // Buttons is an auto-property, so assigning it directly raises no PropertyChanged.
            // Only OnChangeButtons notifies, and the same holds for Title, FilterList, ReadOnly,
            // AdditionalInput and ShowAdditionalInput.
            get;
            set;
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterModalTitle")]
        public string Title
        {
            get;
            set;
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterModalList")]
        public IList<string> FilterList
        {
            get;
            set;
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.ControlName")]
        public string ControlName
        {
            get;
            set;
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterDialogEditable")]
        public bool ReadOnly
        {
            get;
            set;
        }

        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogAdditionalInput")]
        public bool AdditionalInput
        {
            get;
            set;
        }
        /// <summary/>
        [State("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogShowAdditionalInput")]
        public bool ShowAdditionalInput
        {
            get;
            set;
        }

        /// <summary/>
        [StateChanged("Height", ThreadOption.UserInterface)]
        [StateChanged("Width", ThreadOption.UserInterface)]
        public void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            // A null argument is rejected here, before e.Key is read.
            Guard.ArgumentNotNull(e, "StateChangedEventArgs null not allowed");
            // One handler is subscribed to both the "Width" and "Height" keys and picks the target
            // by key. Any other key is ignored.
            if (e.Key == "Width")
            {
                // This is an unboxing cast, so a null value or a value that is not a boxed int
                // (for example a long) throws instead of being converted.
                this.WorkspaceWidth = (int)e.NewValue;
            }
            else if (e.Key == "Height")
            {
                this.WorkspaceHeight = (int)e.NewValue;
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterDialogButtons", ThreadOption.UserInterface)]
        public void OnChangeButtons(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            // The cast throws if the state holds anything other than a FilterDialogButtons value.
            this.Buttons = (FilterDialogButtons)e.NewValue;
            if (this.PropertyChanged != null)
            {
                // The notification name is lowercase "buttons", so listeners matching on "Buttons"
                // will not see it.
                this.PropertyChanged(this, new PropertyChangedEventArgs("buttons"));
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterModalTitle", ThreadOption.UserInterface)]
        public void OnChangeTitle(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            this.Title = (string)e.NewValue;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Title"));
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterModalList", ThreadOption.UserInterface)]
        public void OnChangeFilterList(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            // Only the reference is stored, so later changes made through the same list object
            // show up here without any new notification.
            this.FilterList = (IList<string>)e.NewValue;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("FilterList"));
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterDialogEditable", ThreadOption.UserInterface)]
        public void OnChangeEditable(object sender, StateChangedEventArgs e)
        {
            Guard.ArgumentNotNull(e, "e");
            // The value of the "FilterDialogEditable" state is stored in ReadOnly unchanged, and
            // the notification name is "Readonly".
            this.ReadOnly = (bool)e.NewValue;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("Readonly"));
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogAdditionalInput", ThreadOption.UserInterface)]
        public void OnAdditionalInputChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Unboxing to bool throws on a null state value. Only the stored flag changes here;
            // nothing is broadcast.
            this.AdditionalInput = (bool)se.NewValue;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("AdditionalInput"));
            }
        }

        /// <summary/>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterView.FilterDialogShowAdditionalInput", ThreadOption.UserInterface)]
        public void OnShowAdditionalInputChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Same pattern as OnAdditionalInputChanged: a bool cast, then a notification named
            // after the property.
            this.ShowAdditionalInput = (bool)se.NewValue;
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("ShowAdditionalInput"));
            }
        }

        #region apply new Filter Name
        /// <summary>
        /// Backing field for FilterName. Unlike the auto-properties above, its setter notifies on
        /// every assignment, including one that repeats the same value.
        /// </summary>
        private string filterName;
        /// <summary>
        /// Filter Name.
        /// </summary>
        [DisplayName("Filter")]
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterName")]
        public string FilterName
        {
            get { return this.filterName; }
            set
            {
                // The value is stored before the event is raised, so handlers that read FilterName
                // see the new value.
                this.filterName = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FilterName"));
                }
            }
        }

        /// <summary>
        /// Backing field for FilterComment, which is sent as element 1 of the OK payload when
        /// ShowFilterName is true.
        /// </summary>
        private string filterComment;

        /// <summary>
        /// Filter Comment.
        /// </summary>
        [State("Torderel.Irw.SystemComponents.StandardUI.FilterComment")]
        [DisplayName("Kommentar")]
        public string FilterComment
        {
            get { return this.filterComment; }
            set
            {
                this.filterComment = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FilterComment"));
                }
            }
        }

        /// <summary>
        /// Backing field for ShowFilterName, which decides whether BroadcastOk sends the real name
        /// and comment or empty strings.
        /// </summary>
        private Boolean showFilterName;
        /// <summary>
        /// Show filter name.
        /// </summary>
        [State("Torderel.Irw.SystemComponents.StandardUI.ShowFilterName")]
        public Boolean ShowFilterName
        {
            get { return this.showFilterName; }
            set
            {
                this.showFilterName = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ShowFilterName"));
                }
            }
        }

        /// <summary>
        /// Executing filter name state.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="se">event data</param>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterName", ThreadOption.UserInterface)]
        public void OnFilterNameChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // "as" turns a null or non-string value into null instead of throwing, unlike the bool
            // and int casts elsewhere. The setter then raises "FilterName" even when the value
            // becomes null.
            FilterName = se.NewValue as String;
        }

        /// <summary>
        /// Executing filter comment state.
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="se">event data</param>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterComment", ThreadOption.UserInterface)]
        public void OnFilterCommentChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Same null-tolerant conversion as for the name; the property setter raises
            // "FilterComment".
            FilterComment = se.NewValue as String;
        }

        /// <summary>
        /// Executing FilterName&EditComment disable/activate state
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="se">event data</param>
        [StateChanged("Torderel.Irw.SystemComponents.StandardUI.ShowFilterName", ThreadOption.UserInterface)]
        public void OnShowFilterNameChanged(object sender, StateChangedEventArgs se)
        {
            Guard.ArgumentNotNull(se, "se");
            // Assigning through the property (not the field) raises "ShowFilterName". A null state
            // value makes the unboxing throw.
            ShowFilterName = (bool)se.NewValue;
        }
        #endregion

        /// <summary>
        /// Broadcasts the filter execute command.
        /// </summary>
        public void BroadcastFilterExecute()
        {
            // The check prevents a NullReferenceException when nothing is subscribed.
            if (ExecuteClicked != null)
            {
                // The sender here is the controller itself, whereas the Cancel, OK and
                // additional-input events pass WorkItem as the sender.
                ExecuteClicked(this, EventArgs.Empty);
            }
        }

        #region PropertyChanged
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Broadcast Methods
        /// <summary/>
        public void BroadcastCancel()
        {
            if (CancelClicked != null)
            {
                // A fresh EventArgs is created for each call, and the sender is the WorkItem.
                this.CancelClicked(this.WorkItem, new EventArgs());
            }
        }
        /// <summary/>
        public void BroadcastOk()
        {
            {
                // Only when the name/comment fields are shown are their values sent; otherwise the
                // payload is three empty strings.
                if (ShowFilterName)
                {
                    if (OkClicked != null)
                    {
                        // Payload layout: [0] name, [1] comment, [2] the flag as text. For
                        // example, FilterName "Open orders", a null comment and AdditionalInput
                        // true give {"Open orders", null, "True"}.
                        string[] arrString = new String[3];
                        arrString[0] = FilterName;
                        arrString[1] = FilterComment;
                        arrString[2] = AdditionalInput.ToString();

                        this.OkClicked(this.WorkItem, new DataEventArgs<string[]>(arrString));
                    }
                }
                else
                {
                    if (OkClicked != null)
                    {
                        string[] arrString = new String[3];
                        // In this branch element 2 is also "", not "False", so subscribers receive
                        // no additional-input flag when the name fields are hidden.
                        arrString[0] = "";
                        arrString[1] = "";
                        arrString[2] = "";
                        OkClicked(WorkItem, new DataEventArgs<string[]>(arrString));
                    }
                }
            }
        }

        /// <summary/>
        public void BroadcastAdditionalInput(bool check)
        {
            if (AdditionalInputChanged != null)
            {
                // The check value is passed straight through; this does not update the
                // AdditionalInput property, which changes only through its state handler.
                AdditionalInputChanged(this.WorkItem, new DataEventArgs<bool>(check));
            }
        }

        #endregion
    }
}
