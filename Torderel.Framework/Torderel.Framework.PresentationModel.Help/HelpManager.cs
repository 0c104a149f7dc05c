/*
 * Keeps help data and shows help for Windows Forms controls. HelpManager owns data handlers,
 * starting with a "Default" one. Each HelpDataHandler keeps dictionaries of help links, of help
 * infos (a help key with its ordered link refs), of states and of object adapters that give a
 * control and its named children help keys. On a help request the manager takes the form's active
 * control and walks up its parents to find an adapter and the help key it gives. The adapter then
 * runs the first link ref of that key's info, which uses a state-dependent link instead when a
 * state holds the matching value. SaveConfiguration keeps a snapshot as the setup and writes XML;
 * LoadConfiguration reads it back and ReloadFromSetup restores the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel.Help
{
    /// <summary>
    /// A state-dependent link.
    /// </summary>
    internal sealed class HelpStateLinkRef : IHelpStateLinkRef
    {
        /// <summary>
        /// An unchangeable record; the value is already an invariant-culture string when it gets
        /// here.
        /// </summary>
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
                // Active only when the state holds the key and that value, converted with the
                // invariant culture, equals the stored string ordinally. Example: an int 1 gives
                // "1" and a bool true gives "True" in any culture. Convert.ToString turns null
                // into an empty string, so a null state value matches a ref appended with a null
                // value.
                return this.HelpState != null && this.HelpState.State.TryGetValue(this.HelpStateKey, out value)
                    && string.Equals(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), this.HelpStateValue, StringComparison.Ordinal);
            }
        }
    }

    /// <summary>
    /// A link of a help info.
    /// </summary>
    internal sealed class HelpLinkRef : IHelpLinkRef
    {
        /// <summary>
        /// Kept in append order; HelpLink uses the first active one.
        /// </summary>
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
                // Example: with refs for mode "Edit" and "View" and the state at "View", the
                // "View" ref's link is returned; with no ref active, the base link is returned.
                IHelpStateLinkRef active = this.stateLinkRefs.FirstOrDefault(s => s.IsHelpStateActive);
                return active != null ? active.HelpLink : this.HelpLinkWithoutState;
            }
        }

        /// <summary>
        /// SaveConfiguration writes only this base link, so state-dependent links are not kept in
        /// the file.
        /// </summary>
        public IHelpLink HelpLinkWithoutState { get; private set; }

        public string PresentationRef { get; set; }

        public IList<IHelpStateCondition> HelpStateConditions { get; private set; }

        public ReadOnlyCollection<IHelpStateLinkRef> HelpStateLinkRefs
        {
            get { return this.stateLinkRefs.AsReadOnly(); }
        }

        public IHelpStateLinkRef AppendNewHelpStateLinkRef(HelpState helpState, string helpStateKey, object helpStateValue, IHelpLink helpLink)
        {
            // Converting here, with the same culture IsHelpStateActive uses, lets the two sides
            // compare as equal strings.
            var stateLinkRef = new HelpStateLinkRef(helpState, helpStateKey, Convert.ToString(helpStateValue, System.Globalization.CultureInfo.InvariantCulture), helpLink);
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
        /// <summary>
        /// Ordered; the first entry is the one WinControlHelpAdapter.ShowHelp runs.
        /// </summary>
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
            // Of the parameters, presentationRef is stored on the new ref, and isDefault decides
            // where it goes in the list.
            var linkRef = new HelpLinkRef(this, helpLink, presentationRef);
            if (isDefault)
            {
                // A default ref goes to the front so that it is shown. Example: refs A, B, then
                // default C give C, A, B.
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
    /// The help key of a child control of an adapted control.
    /// </summary>
    internal sealed class SubObjectHelpInfo : ISubObjectHelpInfo
    {
        public SubObjectHelpInfo(string objectId, string objectHelpId)
        {
            this.ObjectId = objectId;
            this.ObjectHelpId = objectHelpId;
        }

        public string ObjectId { get; private set; }

        public string ObjectHelpId { get; set; }
    }

    /// <summary>
    /// Gives a control and its named children their help keys; a help request shows the first link of the
    /// control's help info.
    /// </summary>
    [TypeCatalogEntry("Torderel.Framework.PresentationModel.Help.WinControlHelpAdapter")]
    public class WinControlHelpAdapter : IHelpObjectAdapter
    {
        /// <summary>
        /// Used to look up help infos and the handler's other adapters.
        /// </summary>
        private readonly IHelpDataHandler handler;
        private readonly List<ISubObjectHelpInfo> subObjectHelpInfos;

        // The runtime designer re-keys adapters through these fields.
        private string key;
        private string objectHelpId;

        /// <summary>
        /// Initializes a new instance; <paramref name="parameters"/> may give "objectHelpId" and "subObjectHelpInfos".
        /// </summary>
        public WinControlHelpAdapter(IHelpDataHandler handler, string objectId, object adaptedObject, IDictionary<string, object> parameters)
        {
            this.handler = handler;
            // The Guid makes the key unique per adapter even for the same object id, so the
            // handler's dictionary can hold several adapters for one id.
            this.key = objectId + "@@@" + Guid.NewGuid();
            this.ObjectId = objectId;
            this.AdaptedObject = adaptedObject;
            object value;
            // A non-null "objectHelpId" value is used through ToString; otherwise the help key is
            // the object id. Example: with no parameters, object id "grid" is also the help key.
            this.objectHelpId = parameters != null && parameters.TryGetValue("objectHelpId", out value) && value != null ? value.ToString() : objectId;
            // The entries are copied into this adapter's own list; a value that is not an
            // IEnumerable of ISubObjectHelpInfo gives an empty list.
            var infos = parameters != null && parameters.TryGetValue("subObjectHelpInfos", out value) ? value as IEnumerable<ISubObjectHelpInfo> : null;
            this.subObjectHelpInfos = infos == null ? new List<ISubObjectHelpInfo>() : new List<ISubObjectHelpInfo>(infos);
        }

        /// <inheritdoc />
        public string Key
        {
            get { return this.key; }
        }

        /// <inheritdoc />
        public object AdaptedObject { get; set; }

        /// <inheritdoc />
        public string ObjectId { get; set; }

        /// <inheritdoc />
        public string ObjectHelpId
        {
            get { return this.objectHelpId; }
        }

        /// <inheritdoc />
        public IList<ISubObjectHelpInfo> SubObjectHelpInfos
        {
            get { return this.subObjectHelpInfos; }
        }

        /// <inheritdoc />
        public bool IsNormalizedHelpObjectAdapter { get; set; }

        /// <inheritdoc />
        public IHelpObjectAdapter NormalizedHelpObjectAdapter
        {
            get
            {
                // Returns itself when flagged; otherwise the first flagged adapter of the handler
                // on the same object by reference, else itself. While AdaptedObject is null this
                // matches flagged adapters that are not bound yet either.
                return this.IsNormalizedHelpObjectAdapter
                    ? this
                    : this.handler.HelpObjectAdapters.Values.FirstOrDefault(a => a.IsNormalizedHelpObjectAdapter && ReferenceEquals(a.AdaptedObject, this.AdaptedObject)) ?? this;
            }
        }

        /// <inheritdoc />
        public ISubObjectHelpInfo AddNewSubObjectHelpInfo(string objectId, string objectHelpId, bool replaceExisting)
        {
            // Without replaceExisting an entry for the same id is added beside the old one, and
            // FindAdapter takes the first match, which is the old one.
            if (replaceExisting)
            {
                this.subObjectHelpInfos.RemoveAll(i => i.ObjectId == objectId);
            }

            var info = new SubObjectHelpInfo(objectId, objectHelpId);
            this.subObjectHelpInfos.Add(info);
            return info;
        }

        /// <inheritdoc />
        public void SendObjectActivateEvent(object activatedObject)
        {
            // Only controls are handled; other objects are ignored.
            var control = activatedObject as Control;
            if (control != null)
            {
                RefreshExplorerViews(control);
            }
        }

        /// <inheritdoc />
        public void AdapterObjectHelpRequest()
        {
            this.ShowHelp(this.ObjectHelpId, this.AdaptedObject);
        }

        /// <summary>
        /// Shows the first link of the help info of <paramref name="helpKey"/>; false when there is none.
        /// </summary>
        internal bool ShowHelp(string helpKey, object helpObject)
        {
            // Only the first link ref is tried, and its HelpLink already resolves the active
            // state. It is false when the key has no info, the info has no refs or the link is
            // null.
            IHelpInfo info = this.handler.GetHelpInfo(helpKey);
            IHelpLinkRef linkRef = info == null ? null : info.HelpLinkRefs.FirstOrDefault();
            if (linkRef == null || linkRef.HelpLink == null)
            {
                return false;
            }

            linkRef.HelpLink.Execute(new HelpObjectInfo(helpObject));
            return true;
        }

        private static void RefreshExplorerViews(Control control)
        {
            // Walks the whole tree below the control depth first; the control itself is not
            // checked.
            foreach (Control child in control.Controls)
            {
                var view = child as IHelpExplorerView;
                if (view != null)
                {
                    view.RefreshHelpPanels();
                }

                RefreshExplorerViews(child);
            }
        }
    }

    /// <summary>
    /// Help links, infos, states and object adapters held in memory. <see cref="SaveConfiguration"/> keeps their
    /// present state as the setup that <see cref="ReloadFromSetup"/> puts back, and writes the links, infos and
    /// adapters to <see cref="FileName"/>, which <see cref="LoadConfiguration"/> reads.
    /// </summary>
    public class HelpDataHandler : IHelpDataHandler
    {
        /// <summary>
        /// The snapshot handler; null until SaveConfiguration or a LoadConfiguration that finds a
        /// file.
        /// </summary>
        private HelpDataHandler setup;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpDataHandler(string key)
        {
            this.Key = key;
            this.HelpLinks = new Dictionary<string, IHelpLink>();
            this.HelpInfos = new Dictionary<string, IHelpInfo>();
            this.HelpStates = new Dictionary<string, HelpState>();
            this.HelpObjectAdapters = new Dictionary<string, IHelpObjectAdapter>();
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
        public IDictionary<string, IHelpObjectAdapter> HelpObjectAdapters { get; private set; }

        /// <summary>Gets or sets the action manager that action links run their actions with.</summary>
        public IActionManager ActionManager { get; set; }

        /// <summary>Gets or sets the file the help data are kept in, or null.</summary>
        public string FileName { get; set; }

        /// <inheritdoc />
        public IHelpLink AddNewHelpLink(string key, Type helpLinkType, string presentationRef, IDictionary<string, object> parameters)
        {
            Guard.ArgumentNotNullOrEmptyString(key, "key");
            Guard.ArgumentNotNull(helpLinkType, "helpLinkType");
            // The link type needs a constructor that takes the key string, or Activator throws;
            // the key must be non-empty.
            var link = (IHelpLink)Activator.CreateInstance(helpLinkType, key);
            link.PresentationRef = presentationRef;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    // Parameters are copied into the link; a name given twice keeps the last
                    // value.
                    link.CustomParameters[parameter.Key] = parameter.Value;
                }
            }

            var actionLink = link as HelpLinkAction;
            if (actionLink != null)
            {
                // An action link gets the action manager set at this moment; setting ActionManager
                // later does not reach links made before.
                actionLink.ActionManager = this.ActionManager;
            }

            // The indexer replaces a link already stored under the same key.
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
            // An info already stored under the key is replaced, with its link refs.
            IHelpInfo info = new HelpInfo(this, helpKey);
            this.HelpInfos[helpKey] = info;
            return info;
        }

        /// <inheritdoc />
        public IHelpInfo GetHelpInfo(string helpKey)
        {
            IHelpInfo info;
            // A null key is checked first because Dictionary.TryGetValue throws on it.
            return helpKey != null && this.HelpInfos.TryGetValue(helpKey, out info) ? info : null;
        }

        /// <inheritdoc />
        public void RemoveHelpInfo(IHelpInfo helpInfo)
        {
            if (helpInfo != null)
            {
                // Infos are keyed by Value, which is also their Key.
                this.HelpInfos.Remove(helpInfo.Value);
            }
        }

        /// <inheritdoc />
        public HelpState AddNewHelpState(string key, string stateKey, object value)
        {
            // Replaces a state already stored under the same key.
            var state = new HelpState(key, stateKey, value);
            this.HelpStates[key] = state;
            return state;
        }

        /// <inheritdoc />
        public IHelpObjectAdapter AddNewHelpObjectAdapter(string objectId, Type adapterType, object adaptedObject, IDictionary<string, object> parameters)
        {
            // A null type means WinControlHelpAdapter. The type needs a constructor taking the
            // handler, the object id, the object and the parameters, and the adapter is stored
            // under its own Key.
            var adapter = (IHelpObjectAdapter)Activator.CreateInstance(adapterType ?? typeof(WinControlHelpAdapter), this, objectId, adaptedObject, parameters);
            this.HelpObjectAdapters[adapter.Key] = adapter;
            return adapter;
        }

        /// <inheritdoc />
        public IHelpObjectAdapter GetHelpObjectAdapter(object adaptedObject)
        {
            // The first adapter holding this exact object, taken in the dictionary's enumeration
            // order.
            IHelpObjectAdapter adapter = this.HelpObjectAdapters.Values.FirstOrDefault(a => ReferenceEquals(a.AdaptedObject, adaptedObject));
            var control = adaptedObject as Control;
            if (adapter == null && control != null)
            {
                // An adapter read from the file takes the control of its name when that is first asked for.
                adapter = this.HelpObjectAdapters.Values.FirstOrDefault(a => a.AdaptedObject == null && a.ObjectId == control.Name);
                // From now on the adapter is found by reference, and no other control with that
                // name can bind it.
                if (adapter != null)
                {
                    adapter.AdaptedObject = control;
                }
            }

            return adapter;
        }

        /// <inheritdoc />
        public void RemoveHelpObjectAdapter(IHelpObjectAdapter adapter)
        {
            if (adapter != null)
            {
                this.HelpObjectAdapters.Remove(adapter.Key);
            }
        }

        /// <summary>
        /// Keeps the present links, infos, states and adapters as the setup.
        /// </summary>
        public void SaveConfiguration()
        {
            // The setup holds the same link, info, state and adapter objects, not copies, so later
            // changes inside them also show in the setup; ReloadFromSetup only puts back which
            // entries exist.
            this.setup = new HelpDataHandler(this.Key);
            CopyInto(this, this.setup, true);
            // Without a file name only the snapshot is kept.
            if (string.IsNullOrEmpty(this.FileName))
            {
                return;
            }

            var root = new XElement("helpData", new XAttribute("key", this.Key));
            foreach (IHelpLink link in this.HelpLinks.Values)
            {
                // The assembly-qualified type name lets Type.GetType load the link type again;
                // null text is written as empty, and parameters are written as invariant strings,
                // so they come back as strings on load.
                root.Add(new XElement(
                    "helpLink",
                    new XAttribute("key", link.Key),
                    new XAttribute("type", link.HelpLinkType.AssemblyQualifiedName),
                    new XAttribute("presentationRef", link.PresentationRef ?? string.Empty),
                    new XAttribute("value", link.Value ?? string.Empty),
                    link.CustomParameters.Select(p => new XElement("param", new XAttribute("name", p.Key), new XAttribute("value", Convert.ToString(p.Value, CultureInfo.InvariantCulture) ?? string.Empty)))));
            }

            foreach (IHelpInfo info in this.HelpInfos.Values)
            {
                // Each ref is written by the key of its base link, in list order, so load rebuilds
                // the same order.
                root.Add(new XElement(
                    "helpInfo",
                    new XAttribute("key", info.Value),
                    info.HelpLinkRefs.Select(r => new XElement("helpLinkRef", new XAttribute("link", r.HelpLinkWithoutState.Key), new XAttribute("presentationRef", r.PresentationRef ?? string.Empty)))));
            }

            foreach (IHelpObjectAdapter adapter in this.HelpObjectAdapters.Values)
            {
                // The adapter's Key and object are not written: loading gives it a new Guid key,
                // and GetHelpObjectAdapter binds it later by control name.
                root.Add(new XElement(
                    "helpObjectAdapter",
                    new XAttribute("objectId", adapter.ObjectId ?? string.Empty),
                    new XAttribute("objectHelpId", adapter.ObjectHelpId ?? string.Empty),
                    new XAttribute("normalized", adapter.IsNormalizedHelpObjectAdapter),
                    adapter.SubObjectHelpInfos.Select(i => new XElement("subObject", new XAttribute("objectId", i.ObjectId ?? string.Empty), new XAttribute("objectHelpId", i.ObjectHelpId ?? string.Empty)))));
            }

            // Creates the folder of the file if it is missing, so a new path can be saved.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(this.FileName)));
            root.Save(this.FileName);
        }

        /// <summary>
        /// Reads the links, infos and adapters that <see cref="SaveConfiguration"/> wrote to <see cref="FileName"/>
        /// (nothing when there is no file) and keeps them as the setup.
        /// </summary>
        public void LoadConfiguration()
        {
            // With no file the data and the setup are left as they are.
            if (string.IsNullOrEmpty(this.FileName) || !File.Exists(this.FileName))
            {
                return;
            }

            // Entries read here are added to those already held: links and infos under the same
            // key are replaced, and adapters get new keys, so they are added beside existing ones.
            XElement root = XDocument.Load(this.FileName).Root;
            foreach (XElement link in root.Elements("helpLink"))
            {
                // A type that cannot be loaded makes Type.GetType throw, because throwOnError is
                // true.
                IHelpLink helpLink = this.AddNewHelpLink(
                    (string)link.Attribute("key"),
                    Type.GetType((string)link.Attribute("type"), true),
                    (string)link.Attribute("presentationRef"),
                    link.Elements("param").ToDictionary(p => (string)p.Attribute("name"), p => (object)(string)p.Attribute("value")));
                helpLink.Value = (string)link.Attribute("value");
            }

            // Infos are read after links because each ref must find its link; a ref to a link key
            // not held is skipped.
            foreach (XElement info in root.Elements("helpInfo"))
            {
                IHelpInfo helpInfo = this.AddNewHelpInfo((string)info.Attribute("key"));
                foreach (XElement linkRef in info.Elements("helpLinkRef"))
                {
                    IHelpLink helpLink;
                    if (this.HelpLinks.TryGetValue((string)linkRef.Attribute("link"), out helpLink))
                    {
                        // Appended in file order as non-default refs, so the first ref in the file
                        // stays first.
                        helpInfo.AppendNewHelpLinkRef(helpLink, (string)linkRef.Attribute("presentationRef"), false, true);
                    }
                }
            }

            foreach (XElement adapter in root.Elements("helpObjectAdapter"))
            {
                var parameters = new Dictionary<string, object>
                {
                    { "objectHelpId", (string)adapter.Attribute("objectHelpId") },
                    { "subObjectHelpInfos", adapter.Elements("subObject").Select(i => (ISubObjectHelpInfo)new SubObjectHelpInfo((string)i.Attribute("objectId"), (string)i.Attribute("objectHelpId"))).ToList() },
                };
                // The adapter starts with no object; its normalized flag is restored from the
                // file.
                this.AddNewHelpObjectAdapter((string)adapter.Attribute("objectId"), null, null, parameters).IsNormalizedHelpObjectAdapter = (bool)adapter.Attribute("normalized");
            }

            // Like SaveConfiguration, the state just loaded becomes the setup.
            this.setup = new HelpDataHandler(this.Key);
            CopyInto(this, this.setup, true);
        }

        /// <inheritdoc />
        public void ReloadFromSetup(bool keepStates)
        {
            if (this.setup != null)
            {
                // With keepStates the present states are kept; otherwise they are replaced by the
                // states of the setup.
                CopyInto(this.setup, this, !keepStates);
            }
        }

        private static void CopyInto(HelpDataHandler from, HelpDataHandler to, bool withStates)
        {
            // Each target dictionary is cleared and refilled with the same entry objects.
            Replace(from.HelpLinks, to.HelpLinks);
            Replace(from.HelpInfos, to.HelpInfos);
            Replace(from.HelpObjectAdapters, to.HelpObjectAdapters);
            if (withStates)
            {
                Replace(from.HelpStates, to.HelpStates);
            }
        }

        private static void Replace<T>(IDictionary<string, T> from, IDictionary<string, T> to)
        {
            // The two handlers are always different here, so clearing the target never empties the
            // source.
            to.Clear();
            foreach (KeyValuePair<string, T> entry in from)
            {
                to.Add(entry.Key, entry.Value);
            }
        }
    }

    /// <summary>
    /// Shows the help of the objects the data handlers know: the first link of the object's (or its nearest
    /// parent's) help key.
    /// </summary>
    [Service(typeof(IHelpManager))]
    public class HelpManager : IHelpManager, IHelpProvider
    {
        /// <summary>The key of the storage provider that names the file of the help data.</summary>
        public const string StorageProviderKey = "HelpManagerStorageProvider";

        /// <summary>
        /// The first entry is the "Default" handler made by the constructor, which
        /// GetHelpDataHandler() returns.
        /// </summary>
        private readonly List<IHelpDataHandler> handlers = new List<IHelpDataHandler>();

        /// <summary>
        /// Initializes a new instance with an empty data handler.
        /// </summary>
        public HelpManager()
        {
            this.handlers.Add(new HelpDataHandler("Default"));
        }

        /// <summary>
        /// Sets the action manager that the action links of the data handlers run their actions with.
        /// </summary>
        [ServiceDependency(Required = false)]
        public IActionManager ActionManager
        {
            set
            {
                // Only HelpDataHandler instances get the manager, and only links created
                // afterwards pick it up.
                foreach (HelpDataHandler handler in this.handlers.OfType<HelpDataHandler>())
                {
                    handler.ActionManager = value;
                }
            }
        }

        /// <summary>
        /// Sets the configuration manager: the data handler keeps its help data in the file of the storage provider
        /// "HelpManagerStorageProvider" (its FileName, beside the program unless rooted) and reads them from there.
        /// </summary>
        [ServiceDependency(Required = false)]
        public IConfigurationManager ConfigurationManager
        {
            set
            {
                // The file name is taken only when the "HelpManagerStorageProvider" provider
                // exists and its FileName parameter is a string; otherwise nothing changes.
                IKeyedObjectCollection<IStorageProviderSetup> providers = value == null ? null : value.GetStorageProviders(null);
                object fileName;
                if (providers != null && providers.Contains(StorageProviderKey) && providers[StorageProviderKey].CustomParameters.TryGetValue("FileName", out fileName) && fileName is string)
                {
                    foreach (HelpDataHandler handler in this.handlers.OfType<HelpDataHandler>())
                    {
                        // Example: "help.xml" becomes help.xml in the program's base folder, while
                        // a rooted path is kept as given because Path.Combine returns it. Every
                        // handler then loads from that same file.
                        handler.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, (string)fileName);
                        handler.LoadConfiguration();
                    }
                }
            }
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
            // A null handler gives null.
            return helpDataHandler != null && helpDataHandler.HelpStates.TryGetValue(key, out state) ? state : null;
        }

        /// <inheritdoc />
        public IHelpLink GetHelpLink(string key)
        {
            // Handlers are searched in list order; the first one holding the key wins.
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
            // The first handler that has an info for the key wins.
            return this.handlers.Select(h => h.GetHelpInfo(helpKey)).FirstOrDefault(i => i != null);
        }

        /// <inheritdoc />
        public IHelpObjectAdapter GetHelpObjectAdapter(object helpObject)
        {
            // The first handler that has an adapter for the object wins.
            return this.handlers.Select(h => h.GetHelpObjectAdapter(helpObject)).FirstOrDefault(a => a != null);
        }

        /// <inheritdoc />
        public void AttachHelp(object window)
        {
            var control = window as Control;
            if (control != null)
            {
                // Removing first keeps a window attached twice from getting the handler twice.
                control.HelpRequested -= this.OnHelpRequested;
                control.HelpRequested += this.OnHelpRequested;
            }
        }

        /// <summary>Gets whether the object or one of its parents has an adapter.</summary>
        public bool IsBound(object helpObject)
        {
            string helpKey;
            return this.FindAdapter(helpObject, out helpKey) != null;
        }

        /// <summary>Shows the help of the object or its nearest parent that has an adapter.</summary>
        public void ActivateContextHelp(object helpObject)
        {
            string helpKey;
            IHelpObjectAdapter adapter = this.FindAdapter(helpObject, out helpKey);
            // A WinControlHelpAdapter is given the help key found on the path, which may be a
            // child's; any other adapter runs its own request.
            var controlAdapter = adapter as WinControlHelpAdapter;
            if (controlAdapter != null)
            {
                controlAdapter.ShowHelp(helpKey, helpObject);
            }
            else if (adapter != null)
            {
                adapter.AdapterObjectHelpRequest();
            }
        }

        /// <summary>Shows the link's help.</summary>
        public void ExecuteHelpLink(HelpObjectInfo helpObjectInfo, IHelpLink helpLink)
        {
            // A null link is ignored.
            if (helpLink != null)
            {
                helpLink.Execute(helpObjectInfo);
            }
        }

        /// <summary>
        /// Finds the adapter of the object or of its nearest parent, and the help key it gives the object: its
        /// own help key, or the key of the object's entry among the parent adapter's children.
        /// </summary>
        private IHelpObjectAdapter FindAdapter(object helpObject, out string helpKey)
        {
            // The first control on the path, which is the object itself when it is a control;
            // parent adapters are asked for an entry with its name.
            Control child = null;
            // Each step moves to the control's Parent; an object that is not a control is checked
            // alone and ends the walk.
            for (object current = helpObject; current != null; current = current is Control ? ((Control)current).Parent : null)
            {
                IHelpObjectAdapter adapter = this.GetHelpObjectAdapter(current);
                if (adapter != null)
                {
                    // At the object itself any adapter matches, with its own help key. A parent's
                    // adapter matches only when it has an entry named like the child; otherwise
                    // the walk goes on upward. Example: a text box "txtName" without adapter
                    // inside a panel whose adapter lists "txtName" gives the panel's adapter and
                    // that entry's help key.
                    ISubObjectHelpInfo sub = child == null ? null : adapter.SubObjectHelpInfos.FirstOrDefault(i => i.ObjectId == child.Name);
                    if (child == null || sub != null)
                    {
                        helpKey = sub == null ? adapter.ObjectHelpId : sub.ObjectHelpId;
                        return adapter;
                    }
                }

                // Set only once, so the name matched in every parent is always the original
                // control's.
                if (child == null)
                {
                    child = current as Control;
                }
            }

            // No object on the path has a matching adapter.
            helpKey = null;
            return null;
        }

        private void OnHelpRequested(object sender, HelpEventArgs e)
        {
            // For a form or other container the focused control is used; any other sender is used
            // as it is.
            var form = sender as ContainerControl;
            object focused = form != null && form.ActiveControl != null ? form.ActiveControl : sender;
            if (this.IsBound(focused))
            {
                this.ActivateContextHelp(focused);
                // Marked handled only when help was found, so unbound requests are left to other
                // handlers.
                e.Handled = true;
            }
        }
    }
}
