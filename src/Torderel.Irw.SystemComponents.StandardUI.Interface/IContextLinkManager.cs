using System;
using System.Collections.Generic;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    /// <summary>
    /// Owns all links and groups; groups and pages refer to links by key, so adding or removing
    /// here is what the other parts observe through the events.
    /// </summary>
    public interface IContextLinkManager
    {
        event EventHandler<DataEventArgs<IContextLink>> ContextLinkAdded;
        event EventHandler<DataEventArgs<IContextLink>> ContextLinkRemoved;
        event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupAdded;
        event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupRemoved;

        /// <summary>
        /// Includes links with no host group as well as those that belong to one.
        /// </summary>
        IEnumerable<IContextLink> ContextLinks { get; }

        IEnumerable<IContextLinkGroup> ContextLinkGroups { get; }

        /// <summary>
        ///     Fügt eine ContextLink ohne Hostgruppe hinzu
        /// </summary>
        /// <param name="key">Zugriffsschlüssel</param>
        /// <param name="resourceDataHandlerKey">ResourceKey...</param>
        /// <returns>erstelle ContextLink</returns>
        IContextLink AddLink(string key, string resourceDataHandlerKey);

        /// <summary>
        ///     Fügt eine ContextLink ohne Hostgruppe hinzu
        /// </summary>
        /// <param name="key">Zugriffsschlüssel</param>
        /// <param name="actionKey">key der auszuführende Aktion</param>
        /// <param name="resourceDataHandlerKey">ResourceKey...</param>
        /// <param name="presentationKey">Präsentationstext</param>
        /// <returns>erstelle ContextLink</returns>
        IContextLink AddLink(string key, string actionKey, string presentationKey, string resourceDataHandlerKey);

        /// <summary>
        ///     Fügt einen ContextLink mit Image hinzu
        /// </summary>
        /// <param name="key">Zugriffsschlüssel</param>
        /// <param name="actionKey">key der auszuführende Aktion</param>
        /// <param name="resourceDataHandlerKey">ResourceKey...</param>
        /// <param name="presentationKey">Zugriffsschlüssel</param>
        /// <param name="usePresentationImage">Angabe ob ein Image/Icon verwendet werden soll</param>
        /// <returns>erstelle ContextLink</returns>
        IContextLink AddLink(string key, string actionKey, string presentationKey, string resourceDataHandlerKey, bool usePresentationImage);

        /// <summary>
        ///     Fügt einen ContextLink ohne Presentation hinzu
        /// </summary>
        /// <param name="key">Zugriffsschlüssel</param>
        /// <param name="actionKey">key der auszuführende Aktion</param>
        /// <param name="resourceDataHandlerKey">ResourceKey...</param>
        /// <returns>erstelle ContextLink</returns>
        IContextLink AddLink(string key, string actionKey, string resourceDataHandlerKey);

        /// <summary>
        /// Looks up a link by its key; use ContainsContextLink first when the key may be missing.
        /// </summary>
        IContextLink GetContextLink(string key);

        /// <summary>
        /// Raises ContextLinkRemoved for the link with this key.
        /// </summary>
        void RemoveContextLink(string key);

        /// <summary>
        /// Checks for a key before Add or Get, to avoid a duplicate or missing key.
        /// </summary>
        bool ContainsContextLink(string key);


        /// <summary>
        /// Creates a group without an action key; the style cannot be changed afterwards.
        /// </summary>
        IContextLinkGroup AddLinkGroup(string key, ContextLinkGroupStyle style, string presentationKey, string resourceDataHandlerKey);

        /// <summary>
        /// Same as the overload above, but the group also carries an action key.
        /// </summary>
        IContextLinkGroup AddLinkGroup(string key, ContextLinkGroupStyle style, string presentationKey, string resourceDataHandlerKey, string actionKey);

        /// <summary>
        /// Looks up a group by its key.
        /// </summary>
        IContextLinkGroup GetContextLinkGroup(string key);

        /// <summary>
        /// Raises ContextLinkGroupRemoved.
        /// </summary>
        void RemoveContextLinkGroup(string key);

        /// <summary>
        /// Checks for a key before AddLinkGroup.
        /// </summary>
        bool ContainsContextLinkGroup(string key);
    }
}
