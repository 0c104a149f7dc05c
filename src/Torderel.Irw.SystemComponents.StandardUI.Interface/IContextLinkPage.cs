/*
 * A keyed page that lists context link groups from its manager and has a settable default link; it
 * raises events when groups or the default link change.
 */
using System;
using System.Collections.Generic;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IContextLinkPage : IKeyedObject
    {
        event EventHandler DefaultContextLinkChanged;
        event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupAdded;
        event EventHandler<DataEventArgs<IContextLinkGroup>> ContextLinkGroupRemoved;

        IContextLinkManager Manager { get; }

        IEnumerable<IContextLinkGroup> ContextLinkGroups { get; }

        DefaultContextLink DefaultContextLink { get; set; }


        /// <summary>
        /// Groups are attached by key, and AddContextLinkGroup returns nothing, so callers use
        /// GetContextLinkGroup to get the group object.
        /// </summary>
        void AddContextLinkGroup(string key);
        IContextLinkGroup GetContextLinkGroup(string key);
        void RemoveContextLinkGroup(string key);
        bool ContainsContextLinkGroup(string key);

    }
}
