using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ServiceModel;

namespace Torderel.Framework.PresentationModel.Help
{
    /// <summary>
    /// The object help is asked for.
    /// </summary>
    public class HelpObjectInfo
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public HelpObjectInfo(object helpObject)
        {
            this.HelpObject = helpObject;
        }

        /// <summary>Gets the object (a control or window).</summary>
        public object HelpObject { get; private set; }
    }

    /// <summary>
    /// A named set of values (for example the active use case) that selects state-dependent help links.
    /// </summary>
    public class HelpState
    {
        /// <summary>
        /// Initializes a new instance with one value.
        /// </summary>
        public HelpState(string key, string stateKey, object value)
        {
            this.Key = key;
            this.StateKey = stateKey;
            this.State = new Dictionary<string, object> { { stateKey, value } };
        }

        /// <summary>Gets the key.</summary>
        public string Key { get; private set; }

        /// <summary>Gets the key of the first value.</summary>
        public string StateKey { get; private set; }

        /// <summary>Gets the values.</summary>
        public IDictionary<string, object> State { get; private set; }
    }

    /// <summary>
    /// A help target: a topic of a help file or an address.
    /// </summary>
    public interface IHelpLink
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets or sets the key of the presentation that names the link.</summary>
        string PresentationRef { get; set; }

        /// <summary>Gets or sets the key of the presentation the link's presentation is based on.</summary>
        string BasePresentationRef { get; set; }

        /// <summary>Gets the type of the link.</summary>
        Type HelpLinkType { get; }

        /// <summary>Gets the parameters ("helpNamespace": the help file).</summary>
        IDictionary<string, object> CustomParameters { get; }

        /// <summary>Gets or sets the topic or address.</summary>
        string Value { get; set; }

        /// <summary>Shows the help.</summary>
        void Execute(HelpObjectInfo helpObjectInfo);
    }

    /// <summary>
    /// A condition on the help states.
    /// </summary>
    public interface IHelpStateCondition
    {
        /// <summary>Gets whether the condition holds.</summary>
        bool IsHelpCondition { get; }
    }

    /// <summary>
    /// A link used instead of the plain one while a help state has a value.
    /// </summary>
    public interface IHelpStateLinkRef
    {
        /// <summary>Gets the link.</summary>
        IHelpLink HelpLink { get; }

        /// <summary>Gets the state.</summary>
        HelpState HelpState { get; }

        /// <summary>Gets the key of the state value.</summary>
        string HelpStateKey { get; }

        /// <summary>Gets the value the state must have.</summary>
        string HelpStateValue { get; }

        /// <summary>Gets whether the state has the value now.</summary>
        bool IsHelpStateActive { get; }
    }

    /// <summary>
    /// A link of a help info, with its state-dependent alternatives.
    /// </summary>
    public interface IHelpLinkRef
    {
        /// <summary>Gets the key (the key of the plain link).</summary>
        string Key { get; }

        /// <summary>Gets the help info.</summary>
        IHelpInfo Parent { get; }

        /// <summary>Gets the link of the first active state link, else the plain link.</summary>
        IHelpLink HelpLink { get; }

        /// <summary>Gets the plain link.</summary>
        IHelpLink HelpLinkWithoutState { get; }

        /// <summary>Gets or sets the key of the presentation.</summary>
        string PresentationRef { get; set; }

        /// <summary>Gets the conditions.</summary>
        IList<IHelpStateCondition> HelpStateConditions { get; }

        /// <summary>Gets the state-dependent links.</summary>
        ReadOnlyCollection<IHelpStateLinkRef> HelpStateLinkRefs { get; }

        /// <summary>Adds a state-dependent link.</summary>
        IHelpStateLinkRef AppendNewHelpStateLinkRef(HelpState helpState, string helpStateKey, object helpStateValue, IHelpLink helpLink);

        /// <summary>Removes a state-dependent link.</summary>
        void RemoveHelpStateLinkRef(IHelpStateLinkRef helpStateLinkRef);
    }

    /// <summary>
    /// The links of an object's help key.
    /// </summary>
    public interface IHelpInfo
    {
        /// <summary>Gets the help key.</summary>
        string Value { get; }

        /// <summary>Gets the help key (the same as <see cref="Value"/>).</summary>
        string Key { get; }

        /// <summary>Gets the data handler.</summary>
        IHelpDataHandler Parent { get; }

        /// <summary>Gets the links.</summary>
        ReadOnlyCollection<IHelpLinkRef> HelpLinkRefs { get; }

        /// <summary>Adds a link.</summary>
        IHelpLinkRef AppendNewHelpLinkRef(IHelpLink helpLink, string presentationRef, bool isDefault, bool enabled);

        /// <summary>Removes a link.</summary>
        void RemoveHelpLinkRef(IHelpLinkRef helpLinkRef);
    }

    /// <summary>
    /// The help key of a child object (a control by name) of an adapted object.
    /// </summary>
    public interface ISubObjectHelpInfo
    {
        /// <summary>Gets the id of the child object (the control's name).</summary>
        string ObjectId { get; }

        /// <summary>Gets or sets the child object's help key.</summary>
        string ObjectHelpId { get; set; }
    }

    /// <summary>
    /// Connects an object (a control) and its named children to their help keys.
    /// </summary>
    public interface IHelpObjectAdapter
    {
        /// <summary>Gets the key of the adapter in its data handler.</summary>
        string Key { get; }

        /// <summary>Gets or sets the object.</summary>
        object AdaptedObject { get; set; }

        /// <summary>Gets or sets the object's id (a control's name).</summary>
        string ObjectId { get; set; }

        /// <summary>Gets the object's help key.</summary>
        string ObjectHelpId { get; }

        /// <summary>Gets the help keys of the object's children.</summary>
        IList<ISubObjectHelpInfo> SubObjectHelpInfos { get; }

        /// <summary>Gets or sets whether this adapter is the one that holds the help of its object.</summary>
        bool IsNormalizedHelpObjectAdapter { get; set; }

        /// <summary>Gets the adapter that holds the help of the object: this one, or the normalized one of the same object.</summary>
        IHelpObjectAdapter NormalizedHelpObjectAdapter { get; }

        /// <summary>Adds the help key of a child; <paramref name="replaceExisting"/> replaces the entry the child has already.</summary>
        ISubObjectHelpInfo AddNewSubObjectHelpInfo(string objectId, string objectHelpId, bool replaceExisting);

        /// <summary>Tells the help explorer views inside <paramref name="activatedObject"/> (a form) to show its help.</summary>
        void SendObjectActivateEvent(object activatedObject);

        /// <summary>Shows the help of the object.</summary>
        void AdapterObjectHelpRequest();
    }

    /// <summary>
    /// A source of help links, infos, states and object adapters.
    /// </summary>
    public interface IHelpDataHandler
    {
        /// <summary>Gets the key.</summary>
        string Key { get; }

        /// <summary>Gets the links by key.</summary>
        IDictionary<string, IHelpLink> HelpLinks { get; }

        /// <summary>Gets the infos by help key.</summary>
        IDictionary<string, IHelpInfo> HelpInfos { get; }

        /// <summary>Gets the states by key.</summary>
        IDictionary<string, HelpState> HelpStates { get; }

        /// <summary>Gets the object adapters by their key.</summary>
        IDictionary<string, IHelpObjectAdapter> HelpObjectAdapters { get; }

        /// <summary>Adds a link of the type with the key; <paramref name="parameters"/> fill its <see cref="IHelpLink.CustomParameters"/>.</summary>
        IHelpLink AddNewHelpLink(string key, Type helpLinkType, string presentationRef, IDictionary<string, object> parameters);

        /// <summary>Removes a link.</summary>
        void RemoveHelpLink(IHelpLink helpLink);

        /// <summary>Adds an info for the help key.</summary>
        IHelpInfo AddNewHelpInfo(string helpKey);

        /// <summary>Gets the info of the help key, or null.</summary>
        IHelpInfo GetHelpInfo(string helpKey);

        /// <summary>Removes an info.</summary>
        void RemoveHelpInfo(IHelpInfo helpInfo);

        /// <summary>Adds a state.</summary>
        HelpState AddNewHelpState(string key, string stateKey, object value);

        /// <summary>Adds an adapter of <paramref name="adapterType"/> for the object; the parameters "objectHelpId"
        /// (the help key) and "subObjectHelpInfos" (the children's keys) set it up.</summary>
        IHelpObjectAdapter AddNewHelpObjectAdapter(string objectId, Type adapterType, object adaptedObject, IDictionary<string, object> parameters);

        /// <summary>Gets the adapter of the object, or null.</summary>
        IHelpObjectAdapter GetHelpObjectAdapter(object adaptedObject);

        /// <summary>Removes an adapter.</summary>
        void RemoveHelpObjectAdapter(IHelpObjectAdapter adapter);

        /// <summary>Puts back the links, infos and adapters as they were last saved (see <c>SaveConfiguration</c>);
        /// <paramref name="keepStates"/> keeps the help states as they are now.</summary>
        void ReloadFromSetup(bool keepStates);
    }

    /// <summary>
    /// Shows the help of objects.
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>Gets whether the object has help.</summary>
        bool IsBound(object helpObject);

        /// <summary>Shows the help of the object.</summary>
        void ActivateContextHelp(object helpObject);

        /// <summary>Shows the link's help for the object.</summary>
        void ExecuteHelpLink(HelpObjectInfo helpObjectInfo, IHelpLink helpLink);
    }

    /// <summary>
    /// The help data handlers and the provider that shows help.
    /// </summary>
    public interface IHelpManager
    {
        /// <summary>Gets the data handlers.</summary>
        ReadOnlyCollection<IHelpDataHandler> HelpDataHandlers { get; }

        /// <summary>Gets the provider.</summary>
        IHelpProvider HelpProvider { get; }

        /// <summary>Gets the first data handler, or null.</summary>
        IHelpDataHandler GetHelpDataHandler();

        /// <summary>Gets the data handler with the key, or null.</summary>
        IHelpDataHandler GetHelpDataHandler(string key);

        /// <summary>Gets the state with the key of the handler, or null.</summary>
        HelpState GetHelpState(string key, IHelpDataHandler helpDataHandler);

        /// <summary>Gets the link with the key of any handler, or null.</summary>
        IHelpLink GetHelpLink(string key);

        /// <summary>Gets the info of the help key of any handler, or null.</summary>
        IHelpInfo GetHelpInfo(string helpKey);

        /// <summary>Gets the adapter of the object of any handler, or null.</summary>
        IHelpObjectAdapter GetHelpObjectAdapter(object helpObject);

        /// <summary>Shows the help of the focused control when F1 is pressed in the window.</summary>
        void AttachHelp(object window);
    }
}
