/*
 * A keyed group of context links with a fixed style and a settable state; it raises events when
 * its state changes or when links are added or removed.
 */
using System.Collections.Generic;
using System;
using Torderel.Framework.Collections;
using Torderel.Framework.EventModel;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IContextLinkGroup : IKeyedObject
    {
        event EventHandler StateChanged;
        event EventHandler<DataEventArgs<IContextLink>> ContextLinkAdded;
        event EventHandler<DataEventArgs<IContextLink>> ContextLinkRemoved;

        IContextLinkManager Manager { get; }

        string ActionKey { get; }

        string PresentationKey { get; }

        string PresentationResourceDataKey { get; }

        ContextLinkGroupStyle Style { get; }

        ContextLinkGroupState State { get; set; }

        IEnumerable<IContextLink> ContextLinks { get; }

        /// <summary>
        /// Links are added and removed by key, not by instance, while ContextLinkAdded and
        /// ContextLinkRemoved carry the link object itself.
        /// </summary>
        void AddContextLink(string contextLinkKey);
        void RemoveContextLink(string contextLinkKey);
    }
}
