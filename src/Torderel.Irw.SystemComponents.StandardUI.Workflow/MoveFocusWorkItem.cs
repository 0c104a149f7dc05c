using System;
using System.Collections.Generic;

using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    /// <summary>
    /// Workitem-class for handling with move focus between some MoveFocusItems.
    /// </summary>
    [WorkItem( "Torderel.Irw.SystemComponents.StandardUI.MoveFocusWorkItem" )]

    [ActionContext( "WorkItem" )]
    [TypeOptimizer]
    public sealed class MoveFocusWorkItem : WorkItemBase, IMoveFocusWorkItem
    {
        /// <summary> List with MoveFocusItems </summary>
        private List<MoveFocusItem> moveFocusItems = new List<MoveFocusItem>();

        /// <summary> Last focused MoveFocusItem </summary>
        private MoveFocusItem lastFocusedItem;

        /// <summary> TopLevelUserControl, the outmost usercontrol-parent of all MoveFocusItems. </summary>
        private System.Windows.Forms.UserControl topLevelUserControl;

        /// <summary>Constructor.</summary>
        public MoveFocusWorkItem()
        {
        }

        /// <summary> Overrides OnTerminated method. </summary>
        protected override void OnTerminated()
        {
            // The list is cleared before being set to null, so other holders of the list returned
            // by MoveFocusItems also see it empty.
            this.moveFocusItems.Clear();
            this.moveFocusItems = null;
            this.topLevelUserControl = null;
            this.lastFocusedItem = null;

            base.OnTerminated();
        }
        
        #region Properties

        /// <summary>
        /// Gets the list of move focus items.
        /// </summary>
        public List<MoveFocusItem> MoveFocusItems
        {
            get
            {
                // Returns the live list; callers add and remove items directly, and list order is
                // the order in which focus moves.
                return this.moveFocusItems;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This method startes a MoveFocusWorkItem. It has to be explicitley called.
        /// </summary>
        /// <param name="topLevelSmartPart">SmartPart, which is the top level parent of a MoveFocusItem. This is needed for the position of a MoveFocusItem.</param>
        public void Run( ISmartPart topLevelSmartPart )
        {
            Guard.ArgumentNotNull( topLevelSmartPart, "topLevelSmartPart" );
            // The control is taken from PlatformObject when the smart part is an adapter; it may
            // be null if the object is not a UserControl.
            this.topLevelUserControl = ( topLevelSmartPart.IsAdapter ? topLevelSmartPart.PlatformObject as System.Windows.Forms.UserControl : topLevelSmartPart as System.Windows.Forms.UserControl );
            // The base Run is called only after the top-level control is set, since callers must
            // use this overload explicitly.
            base.Run();
        }

        /// <summary>
        /// Method for updating the status of the action 'go to next panel', if any is executed.
        /// </summary>
        public void UpdateStatus()
        {
            // Skipped while terminating, because the action status must not be queried on a work
            // item being torn down.
            if ( this.Status != WorkItemStatus.Terminating )
                this.ActionManager.QueryStatus( this );
        }

        #region private methods

        /// <summary>
        /// Method for getting the first as focused valuated MoveFocus item.
        /// </summary>
        /// <returns>First as focused valuated MoveFocusItem or null, if not found.</returns>
        private MoveFocusItem GetFirstFocusedItem()
        {
            // An item whose focus check throws is traced and skipped, so one faulty item does not
            // stop the search.
            foreach ( MoveFocusItem item in this.moveFocusItems )
            {
                try
                {
                    if ( HasFocus( item ) )
                        return item;
                }
                catch ( Exception ex )
                {
                    TraceEvent.TraceError( ex );
                }
            }
            return null;
        }

        /// <summary>
        /// Method for getting the first as focusable valuated MoveFocus item.
        /// </summary>
        /// <returns>First as focusable valuated MoveFocusItem or null, if not found.</returns>
        private MoveFocusItem GetFirstFocusableItem()
        {
            foreach ( MoveFocusItem item in this.moveFocusItems )
            {
                try
                {
                    if ( CanMoveFocus( item ) )
                        return item;
                }
                catch ( Exception ex )
                {
                    TraceEvent.TraceError( ex );
                }
            }
            return null;
        }

        /// <summary>
        /// Method for getting the next focusable MoveFocusItem, that follows up the startFocusItem..
        /// </summary>
        /// <param name="startFocusItem">Starttem, where the search should begin.</param>
        /// <returns>Next MoveFocusItem or null, if not found.</returns>
        private MoveFocusItem GetNextFocusableItem( MoveFocusItem startFocusItem )
        {
            // The search wraps around: items after the start come first, then items from the
            // beginning up to and including the start item. Example: with five items and the start
            // at index 2, the order checked is 3, 4, 0, 1, 2.
            if ( startFocusItem != null )
            {
                // wenn Startitem bekannt, dann suche erst einmal weiter hinten nach focussierbaren Item
                int index = this.moveFocusItems.IndexOf( startFocusItem );
                index++;
                for ( int i = index; i < this.moveFocusItems.Count; i++ )
                {
                    try
                    {
                        if ( CanMoveFocus( this.moveFocusItems[i] ) )
                            return this.moveFocusItems[i];
                    }
                    catch ( Exception ex )
                    {
                        TraceEvent.TraceError( ex );
                    }
                }
                // nichts gefunden
                // dann versuche weiter vorne nach Item zu suchen
                for ( int i = 0; i < index; i++ )
                {
                    try
                    {
                        if ( CanMoveFocus( this.moveFocusItems[i] ) )
                            return this.moveFocusItems[i];
                    }
                    catch ( Exception ex )
                    {
                        TraceEvent.TraceError( ex );
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Method for focussing a given MoveFcousItem.
        /// </summary>
        /// <param name="item">MoveFcousItem which is to be focussed.</param>
        private void FocusItem( MoveFocusItem item )
        {
            if ( item != null )
            {
                try
                {
                    // Focusability is checked again immediately before changing focus, since the
                    // state may change after the item was selected.
                    if ( CanMoveFocus( item ) )
                    {
                        item.FocusInstance.ChangeFocusControl( item.FocusControl, item.FocusStatus );
                        // Recorded only after the focus change succeeds, so a failed change leaves
                        // the last focused item as it was.
                        this.lastFocusedItem = item;
                    }
                }
                catch ( Exception ex )
                {
                    TraceEvent.TraceError( ex );
                }
            }
        }

        /// <summary>
        /// Method to test, wether given MoveFocusItem is still allowed to be focussed.
        /// </summary>
        /// <param name="item">Relevant MoveFocusItem.</param>
        /// <returns>True, if allowed.</returns>
        private static bool CanMoveFocus( MoveFocusItem item )
        {
            // An item with no focus instance is never focusable.
            if ( item != null && item.FocusInstance != null && item.FocusInstance.CanFocusChange( item.FocusControl ) == true )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to test, wether given MoveFocusItem is focussed at the moment.
        /// </summary>
        /// <param name="item">Relevant MoveFocusItem.</param>
        /// <returns>True, if focussed.</returns>
        private static bool HasFocus( MoveFocusItem item )
        {
            if ( item != null && item.FocusInstance != null && item.FocusInstance.HasFocus( item.FocusControl ) == true )
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region Actions

        /// <summary>
        /// Action for moving focus to next focussable MouseFocusItem. Moveing order is made by position of items.
        /// </summary>
        [ActionTarget( "View.GoToNextPanel" )]
        public void OnMoveFocus()
        {
            // The focus order falls back in three steps: after the item that has focus now, then
            // after the last item this work item focused if it is still listed, then the first
            // focusable item.
            if ( this.Status != WorkItemStatus.Terminating )
            {
                try
                {
                    MoveFocusItem focusedItem = GetFirstFocusedItem();

                    if ( focusedItem != null )
                    {
                        MoveFocusItem nextFocusableItem = GetNextFocusableItem( focusedItem );
                        if ( nextFocusableItem != null )
                        {
                            FocusItem( nextFocusableItem );
                        }
                    }
                    else
                        if ( this.lastFocusedItem != null && this.moveFocusItems.Contains( this.lastFocusedItem ) )
                        {
                            MoveFocusItem nextFocusableItem = GetNextFocusableItem( this.lastFocusedItem );
                            if ( nextFocusableItem != null )
                            {
                                FocusItem( nextFocusableItem );
                            }
                        }
                        else
                        {
                            MoveFocusItem firstFocusableItem = GetFirstFocusableItem();
                            if ( firstFocusableItem != null )
                            {
                                FocusItem( firstFocusableItem );
                            }
                        }
                }
                catch ( Exception ex )
                {
                    TraceEvent.TraceError( ex );
                }
            }
        }
        #endregion

        #region ActionStatus

        /// <summary>
        /// Method for giving out the status of the OnMoveFocus Action.
        /// </summary>
        /// <param name="status">status Object, which is delivered.</param>
        [ActionStatus( "View.GoToNextPanel" )]
        public void OnActionMoveFocusStatus( CommandStatusQueryResult status )
        {
            if ( this.Status != WorkItemStatus.Terminating )
            {
                // The action is enabled whenever any item is listed, even if none can currently
                // take focus.
                if ( this.moveFocusItems.Count > 0 )
                {
                    ActionStatusDefault.SetActive( status );
                }
                else
                {
                    ActionStatusDefault.SetInactive( status );
                }
            }
        }
        #endregion
    }
}
