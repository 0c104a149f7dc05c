using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.PresentationModel.Help
{
    /// <summary>
    /// A state-dependent link.
    /// </summary>
    internal sealed class HelpStateLinkRef : IHelpStateLinkRef
    {
        public HelpStateLinkRef(HelpState helpState, string helpStateKey, string helpStateValue, IHelpLink helpLink)
        {
            this.HelpState = helpState;
            this.HelpStateKey = helpStateKey;
            this.HelpStateValue = helpStateValue;
            this.HelpLink = helpLink;
        }

        public IHelpLink HelpLink { get; private set; }

        public HelpState HelpState { get; private set; }

        public string HelpStateKey { get; private set; }

        public string HelpStateValue { get; private set; }

        public bool IsHelpStateActive
        {
            get
            {
                object value;
                return this.HelpState != null && this.HelpState.State.TryGetValue(this.HelpStateKey, out value)
                    && string.Equals(Convert.ToString(value), this.HelpStateValue, StringComparison.Ordinal);
            }
        }
    }

    /// <summary>
    /// A link of a help info.
    /// </summary>
    internal sealed class HelpLinkRef : IHelpLinkRef
    {
        private readonly List<IHelpStateLinkRef> stateLinkRefs = new List<IHelpStateLinkRef>();

        public HelpLinkRef(IHelpInfo parent, IHelpLink helpLink, string presentationRef)
        {
            this.Parent = parent;
            this.HelpLinkWithoutState = helpLink;
            this.PresentationRef = presentationRef;
            this.HelpStateConditions = new List<IHelpStateCondition>();
        }

        public string Key
        {
            get { return this.HelpLinkWithoutState.Key; }
        }

        public IHelpInfo Parent { get; private set; }

        public IHelpLink HelpLink
        {
            get
            {
                IHelpStateLinkRef active = this.stateLinkRefs.FirstOrDefault(s => s.IsHelpStateActive);
                return active != null ? active.HelpLink : this.HelpLinkWithoutState;
            }
        }

        public IHelpLink HelpLinkWithoutState { get; private set; }

        public string PresentationRef { get; set; }

        public IList<IHelpStateCondition> HelpStateConditions { get; private set; }

        public ReadOnlyCollection<IHelpStateLinkRef> HelpStateLinkRefs
        {
            get { return this.stateLinkRefs.AsReadOnly(); }
        }

        public IHelpStateLinkRef AppendNewHelpStateLinkRef(HelpState helpState, string helpStateKey, string helpStateValue, IHelpLink helpLink)
        {
            var stateLinkRef = new HelpStateLinkRef(helpState, helpStateKey, helpStateValue, helpLink);
            this.stateLinkRefs.Add(stateLinkRef);
            return stateLinkRef;
        }

        public void RemoveHelpStateLinkRef(IHelpStateLinkRef helpStateLinkRef)
        {
            this.stateLinkRefs.Remove(helpStateLinkRef);
        }
    }

    /// <summary>
    /// The links of a help key.
    /// </summary>
    internal sealed class HelpInfo : IHelpInfo
    {
        private readonly List<IHelpLinkRef> linkRefs = new List<IHelpLinkRef>();

        public HelpInfo(IHelpDataHandler parent, string value)
        {
            this.Parent = parent;
            this.Value = value;
        }

        public string Value { get; private set; }

        public string Key
        {
            get { return this.Value; }
        }

        public IHelpDataHandler Parent { get; private set; }

        public ReadOnlyCollection<IHelpLinkRef> HelpLinkRefs
        {
            get { return this.linkRefs.AsReadOnly(); }
        }

        public IHelpLinkRef AppendNewHelpLinkRef(IHelpLink helpLink, string presentationRef, bool isDefault, bool enabled)
        {
            var linkRef = new HelpLinkRef(this, helpLink, presentationRef);
            if (isDefault)
            {
                this.linkRefs.Insert(0, linkRef);
            }
            else
            {
                this.linkRefs.Add(linkRef);
            }

            return linkRef;
        }

        public void RemoveHelpLinkRef(IHelpLinkRef helpLinkRef)
        {
            this.linkRefs.Remove(helpLinkRef);
        }
    }

    /// <summary>
    /// Gives an object its help key; a help request shows the first link of that key's info.
    /// </summary>
    internal sealed class HelpObjectAdapter : IHelpObjectAdapter
    {
        private readonly IHelpDataHandler handler;

        public HelpObjectAdapter(IHelpDataHandler handler, string objectId, object adaptedObject, string objectHelpId)
        {
            this.handler = handler;
            this.ObjectId = objectId;
            this.AdaptedObject = adaptedObject;
            this.ObjectHelpId = objectHelpId;
        }

        public object AdaptedObject { get; private set; }

        public string ObjectId { get; private set; }

        public string ObjectHelpId { get; private set; }

        public void AdapterObjectHelpRequest()
        {
            IHelpInfo info = this.handler.GetHelpInfo(this.ObjectHelpId);
            IHelpLinkRef linkRef = info == null ? null : info.HelpLinkRefs.FirstOrDefault();
            if (linkRef != null && linkRef.HelpLink != null)
            {
                linkRef.HelpLink.Execute(new HelpObjectInfo(this.AdaptedObject));
            }
        }
    }

    /// <summary>
    /// Help links, infos, states and object adapters held in memory.
    /// </summary>
    public class HelpDataHandler : IHelpDataHandler
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpDataHandler(string key)
        {
            this.Key = key;
            this.HelpLinks = new Dictionary<string, IHelpLink>();
            this.HelpInfos = new Dictionary<string, IHelpInfo>();
            this.HelpStates = new Dictionary<string, HelpState>();
            this.HelpObjectAdapters = new List<IHelpObjectAdapter>();
        }

        /// <inheritdoc />
        public string Key { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, IHelpLink> HelpLinks { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, IHelpInfo> HelpInfos { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, HelpState> HelpStates { get; private set; }

        /// <inheritdoc />
        public IList<IHelpObjectAdapter> HelpObjectAdapters { get; private set; }

        /// <inheritdoc />
        public IHelpLink AddNewHelpLink(string key, Type helpLinkType)
        {
            var link = (IHelpLink)Activator.CreateInstance(helpLinkType ?? typeof(HelpLinkHtmlHelp), key);
            this.HelpLinks[key] = link;
            return link;
        }

        /// <inheritdoc />
        public void RemoveHelpLink(IHelpLink helpLink)
        {
            if (helpLink != null)
            {
                this.HelpLinks.Remove(helpLink.Key);
            }
        }

        /// <inheritdoc />
        public IHelpInfo AddNewHelpInfo(string helpKey)
        {
            IHelpInfo info = new HelpInfo(this, helpKey);
            this.HelpInfos[helpKey] = info;
            return info;
        }

        /// <inheritdoc />
        public IHelpInfo GetHelpInfo(string helpKey)
        {
            IHelpInfo info;
            return helpKey != null && this.HelpInfos.TryGetValue(helpKey, out info) ? info : null;
        }

        /// <inheritdoc />
        public void RemoveHelpInfo(IHelpInfo helpInfo)
        {
            if (helpInfo != null)
            {
                this.HelpInfos.Remove(helpInfo.Value);
            }
        }

        /// <inheritdoc />
        public HelpState AddNewHelpState(string key, string stateKey, object value)
        {
            var state = new HelpState(key, stateKey, value);
            this.HelpStates[key] = state;
            return state;
        }

        /// <inheritdoc />
        public IHelpObjectAdapter AddNewHelpObjectAdapter(string objectId, object adaptedObject, string objectHelpId)
        {
            IHelpObjectAdapter adapter = new HelpObjectAdapter(this, objectId, adaptedObject, objectHelpId);
            this.HelpObjectAdapters.Add(adapter);
            return adapter;
        }

        /// <inheritdoc />
        public IHelpObjectAdapter GetHelpObjectAdapter(object adaptedObject)
        {
            return this.HelpObjectAdapters.FirstOrDefault(a => ReferenceEquals(a.AdaptedObject, adaptedObject));
        }

        /// <inheritdoc />
        public void RemoveHelpObjectAdapter(IHelpObjectAdapter adapter)
        {
            this.HelpObjectAdapters.Remove(adapter);
        }
    }

    /// <summary>
    /// Shows the help of the objects the data handlers know: the first link of the object's (or its nearest
    /// parent's) help key.
    /// </summary>
    [Service(typeof(IHelpManager))]
    public class HelpManager : IHelpManager, IHelpProvider
    {
        private readonly List<IHelpDataHandler> handlers = new List<IHelpDataHandler>();

        /// <summary>
        /// Initializes a new instance with an empty data handler.
        /// </summary>
        public HelpManager()
        {
            this.handlers.Add(new HelpDataHandler("Default"));
        }

        /// <inheritdoc />
        public ReadOnlyCollection<IHelpDataHandler> HelpDataHandlers
        {
            get { return this.handlers.AsReadOnly(); }
        }

        /// <inheritdoc />
        public IHelpProvider HelpProvider
        {
            get { return this; }
        }

        /// <inheritdoc />
        public IHelpDataHandler GetHelpDataHandler()
        {
            return this.handlers.FirstOrDefault();
        }

        /// <inheritdoc />
        public IHelpDataHandler GetHelpDataHandler(string key)
        {
            return this.handlers.FirstOrDefault(h => h.Key == key);
        }

        /// <inheritdoc />
        public HelpState GetHelpState(string key, IHelpDataHandler helpDataHandler)
        {
            HelpState state;
            return helpDataHandler != null && helpDataHandler.HelpStates.TryGetValue(key, out state) ? state : null;
        }

        /// <inheritdoc />
        public IHelpLink GetHelpLink(string key)
        {
            foreach (IHelpDataHandler handler in this.handlers)
            {
                IHelpLink link;
                if (handler.HelpLinks.TryGetValue(key, out link))
                {
                    return link;
                }
            }

            return null;
        }

        /// <inheritdoc />
        public IHelpInfo GetHelpInfo(string helpKey)
        {
            return this.handlers.Select(h => h.GetHelpInfo(helpKey)).FirstOrDefault(i => i != null);
        }

        /// <inheritdoc />
        public IHelpObjectAdapter GetHelpObjectAdapter(object helpObject)
        {
            return this.handlers.Select(h => h.GetHelpObjectAdapter(helpObject)).FirstOrDefault(a => a != null);
        }

        /// <inheritdoc />
        public void AttachHelp(object window)
        {
            var control = window as Control;
            if (control != null)
            {
                control.HelpRequested -= this.OnHelpRequested;
                control.HelpRequested += this.OnHelpRequested;
            }
        }

        /// <summary>Gets whether the object or one of its parents has an adapter.</summary>
        public bool IsBound(object helpObject)
        {
            return this.FindAdapter(helpObject) != null;
        }

        /// <summary>Shows the help of the object or its nearest parent that has an adapter.</summary>
        public void ActivateContextHelp(object helpObject)
        {
            IHelpObjectAdapter adapter = this.FindAdapter(helpObject);
            if (adapter != null)
            {
                adapter.AdapterObjectHelpRequest();
            }
        }

        /// <summary>Shows the link's help.</summary>
        public void ExecuteHelpLink(HelpObjectInfo helpObjectInfo, IHelpLink helpLink)
        {
            if (helpLink != null)
            {
                helpLink.Execute(helpObjectInfo);
            }
        }

        private IHelpObjectAdapter FindAdapter(object helpObject)
        {
            for (object current = helpObject; current != null; current = current is Control ? ((Control)current).Parent : null)
            {
                IHelpObjectAdapter adapter = this.GetHelpObjectAdapter(current);
                if (adapter != null)
                {
                    return adapter;
                }
            }

            return null;
        }

        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            var form = sender as ContainerControl;
            object focused = form != null && form.ActiveControl != null ? form.ActiveControl : sender;
            if (this.IsBound(focused))
            {
                this.ActivateContextHelp(focused);
                e.Handled = true;
            }
        }
    }
}
