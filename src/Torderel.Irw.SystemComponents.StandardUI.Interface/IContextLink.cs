/*
 * A keyed link owned by a manager: it names its action and presentation by key, may show an image,
 * and runs through Invoke.
 */
using Torderel.Framework.Collections;

namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    public interface IContextLink : IKeyedObject
    {
        IContextLinkManager Manager { get; }

        string ActionKey { get; }

        string PresentationKey { get; }

        string PresentationResourceDataKey { get; }

        bool UsePresentationImage { get; set; }

        void Invoke();
    }
}
