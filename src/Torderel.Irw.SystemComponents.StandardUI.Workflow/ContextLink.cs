/*
 * Stores the keys that tie one context link to an action and its presentation resources, and runs
 * that action on request. The constructor rejects null arguments and subscribes to the manager's
 * removal event. When the manager reports removal of a link with this key, the link unsubscribes
 * and releases its manager references.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Workflow
{
    internal class ContextLink : IContextLink
    {
        internal ContextLink(String key, IContextLinkManager manager, IActionManager actionManager, String actionKey, String presentationKey, String resourceDataHandlerKey)
        {
            Guard.ArgumentNotNull(key, "key");
            Guard.ArgumentNotNull(manager, "manager");
            Guard.ArgumentNotNull(actionManager, "ActionManager");
            Guard.ArgumentNotNull(actionKey, "actionKey");
            Guard.ArgumentNotNull(presentationKey, "presentationKey");
            Guard.ArgumentNotNull(resourceDataHandlerKey, "resourceDataHandlerKey");

            Key = key;
            Manager = manager;
            ActionManager = actionManager;
            ActionKey = actionKey;
            PresentationKey = presentationKey;
            PresentationResourceDataKey = resourceDataHandlerKey;
            UsePresentationImage = false;

            // This subscription keeps the link reachable from the manager until a matching removal
            // event runs CleanUp.
            Manager.ContextLinkRemoved += OnContextLinkRemoved;
        }

        private IActionManager ActionManager { get; set; }

        #region IContextLink Members

        public string Key { get; private set; }

        public IContextLinkManager Manager { get; private set; }

        public string ActionKey { get; private set; }

        public string PresentationKey { get; private set; }

        public string PresentationResourceDataKey { get; private set; }

        public bool UsePresentationImage { get; set; }

        public void Invoke()
        {
            // The action is looked up by key on each call rather than cached; if none is
            // registered under ActionKey, nothing happens.
            IAction invokeAction = ActionManager.GetAction(ActionKey);
            if (invokeAction != null) invokeAction.Execute();
        }

        #endregion

        #region Cleanup

        private void CleanUp()
        {
            // Unsubscribing must come before Manager is set to null, since the handler is removed
            // through Manager.
            Manager.ContextLinkRemoved -= OnContextLinkRemoved;
            Manager = null;
            ActionManager = null;
        }

        private void OnContextLinkRemoved(object sender, DataEventArgs<IContextLink> e)
        {
            // Each link subscribed to the manager sees every removal; the ordinal key comparison
            // limits cleanup to this link.
            if (e.Data.Key.Equals(Key)) CleanUp();
        }

        #endregion
    }
}
