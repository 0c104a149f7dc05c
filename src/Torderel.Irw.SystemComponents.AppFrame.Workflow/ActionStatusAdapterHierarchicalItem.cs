using System;
using System.Collections.Generic;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// Interception of the enabled/disabled and visible/hidden status of an action for IHierarchicalItemInfos.
    /// <para>
    /// Copy of Framework with hidden tree view nodes.
    /// </para>
    /// </summary>
    internal sealed class ActionStatusAdapterHierarchicalItem : ActionStatusAdapter, IDisposable
    {
        private CommandStatusQueryResultDefaults defaultStatus;
        private HierarchicalCollectionItem hierarchicalCollectionItem;
        private IHierarchicalItemInfo hierarchicalItemInfo;
        // IActionSource ist für ViewImplementations gedacht.
        // Zu beachten bei Erzeugung des ActionStatusAdapter, dass IAction nur eine gebundene ActionSource haben kann.
        // Solange der Aufrufer nicht beim Databinding aufräumt, muss die Implementation das in seinem Dispose() erledigen (zweimal Aufrufen ist nicht schlimm).
        private IActionSource actionSource;
        // Die DelayedStatus-Felder sind für verzögerte Aktualisierung des enabled/visible der Navigationselemente gedacht.
        private bool delayedStatusExecutable;
        private bool delayedStatusVisible = true;

        /// <summary>
        /// Adapts one tree entry. The entry's Data must implement IHierarchicalItemInfo, or the
        /// cast below throws before any field is set.
        /// </summary>
        public ActionStatusAdapterHierarchicalItem(HierarchicalCollectionItem hierarchicalCollectionItem, IAction action, CommandStatusQueryResultDefaults defaultStatus, IActionSource actionSource)
            : base(Guid.NewGuid().ToString(), hierarchicalCollectionItem.Data, action)
        {
            this.hierarchicalCollectionItem = hierarchicalCollectionItem;
            this.hierarchicalItemInfo = (IHierarchicalItemInfo)hierarchicalCollectionItem.Data;
            this.defaultStatus = defaultStatus;
            this.actionSource = actionSource;
        }

        public IHierarchicalItemInfo HierarchicalItemInfo
        {
            get { return this.hierarchicalItemInfo; }
        }

        /// <summary>
        /// Beim Aufruf von ApplyStatus wird diese Methode umgangen. Hier geht es dann direkt zum Benutzeroberflächenelement.
        /// </summary>
        protected override void ApplyStatus(IActionStatus actionStatus)
        {
            // A null status from an entry with children keeps these defaults of enabled and
            // visible, so a folder's own visibility is left to CheckForVisibleItem.
            bool executable = true;
            bool visible = true;
            if (actionStatus != null)
            {
                executable = actionStatus.Executable;
                visible = actionStatus.Visible;
            }
            else if (this.hierarchicalCollectionItem.Children.Count == 0)
            {
                // Bei Ordnern mit entsprechenden Untereinträgen muss der Eigene Status nicht neu bestimmt werden, s.u. CheckForVisibleItem.
                executable = this.defaultStatus.Executable;
                visible = this.defaultStatus.Visible;
            }

            if (this.hierarchicalItemInfo != null)
            {
                if (DelayedTreeStatusAdapterUpdater.Enabled)
                {
                    // Queue only a real change; an unchanged state is taken off the queue so a
                    // stale pending value cannot overwrite it later.
                    if (this.hierarchicalItemInfo.Enabled != executable || this.hierarchicalItemInfo.Visible != visible)
                    {
                        this.delayedStatusExecutable = executable;
                        this.delayedStatusVisible = visible;
                        DelayedTreeStatusAdapterUpdater.Add(this);
                    }
                    else
                    {
                        DelayedTreeStatusAdapterUpdater.Remove(this);
                    }
                }
                else
                {
                    try
                    {
                        this.hierarchicalItemInfo.Enabled = executable;
                        if (visible)
                        {
                            // Only an actual change triggers the parent recheck, which keeps
                            // repeated status pushes from walking the tree each time.
                            if (!this.hierarchicalItemInfo.Visible) // Kollision zwischen Invisible-Rules ergibt bei Update veraltete Zustände
                            {
                                try
                                {
                                    this.hierarchicalItemInfo.Visible = true;
                                }
                                catch (Exception)
                                {
                                }
                                // Runs even if setting Visible threw, so the folder is recomputed
                                // from whatever state the entry ended up in.
                                SetParentNodeVisibleStatus(this.hierarchicalCollectionItem);
                            }
                        }
                        else
                        {
                            if (this.hierarchicalItemInfo.Visible)
                            {
                                try
                                {
                                    this.hierarchicalItemInfo.Visible = false;
                                }
                                catch (Exception)
                                {
                                }
                                SetParentNodeVisibleStatus(this.hierarchicalCollectionItem);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Tracer.Error(TraceCategories.Default, ex);
                        RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, null, null, null, false);
                    }
                }
            }
        }

        /// <summary>
        /// Setzt die Sichtbarkeit des übergeordneten Ordners abhängig davon, ob er noch sichtbare Einträge enthält.
        /// </summary>
        /// <param name="item"></param>
        private static void SetParentNodeVisibleStatus(HierarchicalCollectionItem item)
        {
            // Only the direct parent folder is recomputed, and only when its Data is the concrete
            // HierarchicalItemInfo; higher folders are not updated here.
            if (item != null && item.Parent != null && item.Parent.OwnerItem != null && item.Parent.OwnerItem.IsFolder && item.Parent.OwnerItem.Data is HierarchicalItemInfo)
            {
                ((IHierarchicalItemInfo)item.Parent.OwnerItem.Data).Visible = CheckForVisibleItem(item.Parent.OwnerItem);
            }
        }

        /// <summary>
        /// Prüft rekursiv, ob unterhalb des Knotens ein sichtbarer Eintrag (kein Ordner) existiert.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static bool CheckForVisibleItem(HierarchicalCollectionItem item)
        {
            // An empty folder counts as having nothing visible, so it is hidden.
            if (item.Children.Count == 0)
            {
                return false;
            }
            else
            {
                bool visible = false;
                foreach (HierarchicalCollectionItem child in item.Children)
                {
                    // A subfolder is searched first; if it yields nothing, the subfolder itself is
                    // still tested, but being a folder it never counts.
                    if (child.Children.Count > 0)
                    {
                        visible = CheckForVisibleItem(child);
                    }
                    if (!visible)
                    {
                        if (!child.IsFolder && ((IHierarchicalItemInfo)child.Data).Visible)
                        {
                            visible = true;
                            // Stops at the first visible leaf. Example: children [hidden leaf,
                            // folder holding a visible leaf] returns true on the second child.
                            break; // Erstes Item, dass gültig ist, beendet die Prüfung
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                return visible;
            }
        }

        /// <summary>
        /// Wird von der verzögerten Benutzeroberflächenstatusaktualisierung aufgerufen.
        /// </summary>
        internal void UpdateDelayed()
        {
            // Null after Dispose, so a queued update for a disposed adapter does nothing.
            if (this.hierarchicalItemInfo != null)
            {
                try
                {
                    // Writes the values as stored at queue time; the parent folder is not
                    // recomputed on this path.
                    this.hierarchicalItemInfo.Enabled = this.delayedStatusExecutable;
                    this.hierarchicalItemInfo.Visible = this.delayedStatusVisible;
                }
                catch (Exception)
                {
                }
            }
        }

        internal bool CanExecuteAfterDelayUpdate()
        {
            // Reports the queued value, not what the entry currently shows.
            if (this.hierarchicalItemInfo != null && delayedStatusExecutable == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Implementation of the <see cref="System.IDisposable.Dispose()">IDisposable</see> interface.
        /// <para>
        /// This method calls the Dispose( bool disposing ) method for cleanup
        /// and suppresses garbage collection.
        /// </para>
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt die gehaltenen Referenzen frei und entfernt die Bindungen an die ActionSource.
        /// </summary>
        /// <param name="disposing"><c>true</c> if <see cref="Dispose()">Dispose</see> was called.</param>
        private void Dispose(bool disposing)
        {
            // Runs once; a second Dispose is a no-op.
            if (disposing && !this.IsDisposed)
            {
                this.defaultStatus = null;
                this.hierarchicalItemInfo = null;
                this.hierarchicalCollectionItem = null;

                // Must run before actionSource is cleared, because RemoveActionStatusBindings does
                // nothing while the field is null.
                RemoveActionStatusBindings(this.actionSource);
                this.actionSource = null;

                this.IsDisposed = true;
            }
        }

        public void RemoveActionStatusBindings(IActionSource actionSourceToUnbindFrom)
        {
            try
            {
                if (actionSource != null)
                {
                    if (actionSourceToUnbindFrom != null && actionSourceToUnbindFrom.ActionStatusBindings.Count > 0)
                    {
                        // Copied to an array because removing bindings while enumerating the live
                        // collection would change it during the loop.
                        IActionStatusBinding[] actionStatusBindings = new IActionStatusBinding[actionSourceToUnbindFrom.ActionStatusBindings.Count];
                        actionSourceToUnbindFrom.ActionStatusBindings.CopyTo(actionStatusBindings, 0);
                        foreach (IActionStatusBinding actionStatusBinding in actionStatusBindings)
                        {
                            // Only bindings whose adapter is this instance are removed; other
                            // adapters on the same source stay bound.
                            if (actionStatusBinding.Adapter != null && actionStatusBinding.Adapter.Equals(this))
                            {
                                actionSourceToUnbindFrom.RemoveActionStatusBinding(actionStatusBinding);
                            }
                        }
                    }

                    // The source is removed from its host only once no status or target bindings
                    // remain, so a shared source survives.
                    if (actionSourceToUnbindFrom != null && actionSourceToUnbindFrom.ActionStatusBindings.Count == 0 &&
                        actionSourceToUnbindFrom.ActionTargetBindings.Count == 0)
                    {
                        actionSourceToUnbindFrom.ActionSourceHost.RemoveActionSource(actionSourceToUnbindFrom);
                    }
                }
            }
            catch (Exception ex)
            {
                RealTimeTraceHelpers.DumpException(ex, ObjectId.None, ObjectId.None, null, null, null, false);
                Tracer.Error(TraceCategories.Default, ex);
            }
        }

        /// <summary>
        /// Specifies whether this object has been disposed.
        /// </summary>
        /// <value>
        /// <c>True</c> if the Dispose pattern has been completed.
        /// </value>
        public bool IsDisposed
        {
            get;
            private set;
        }

        #endregion
    }
}
