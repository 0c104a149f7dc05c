using System;
using Torderel.Framework.Collections;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// A part of the user interface that a workspace shows. For an adapter, <see cref="PlatformObject"/> is the
    /// control it stands for.
    /// </summary>
    public interface ISmartPart : IKeyedObject
    {
        /// <summary>Gets the platform object (the WinForms control).</summary>
        object PlatformObject { get; }

        /// <summary>Gets whether this object only stands for <see cref="PlatformObject"/>.</summary>
        bool IsAdapter { get; }
    }

    /// <summary>
    /// How a workspace shows a smart part.
    /// </summary>
    public interface ISmartPartInfo
    {
        /// <summary>Gets or sets the title.</summary>
        string Title { get; set; }

        /// <summary>Gets or sets the description.</summary>
        string Description { get; set; }
    }

    /// <summary>
    /// Gives the <see cref="ISmartPartInfo"/> of a smart part.
    /// </summary>
    public interface ISmartPartInfoProvider
    {
        /// <summary>Gets the info of the given type, or null.</summary>
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);

        /// <summary>Raised when the info changed and the workspace should apply it again.</summary>
        event EventHandler RefreshSmartPartInfo;
    }

    /// <summary>
    /// Creates, finds and removes the smart parts of work items.
    /// </summary>
    public interface ISmartPartManager
    {
        /// <summary>Gets the smart parts the manager created that were not removed, in the order of creation.</summary>
        System.Collections.Generic.IList<ISmartPart> SmartParts { get; }

        /// <summary>Creates the smart part registered under the type key, adds it to the work item under the key,
        /// and returns it as an <see cref="PresentationModel.IWindow"/>.</summary>
        ISmartPart AddNewSmartPart(string key, string smartPartTypeKey, UIWorkItem workItem);

        /// <summary>Creates the smart part that implements <typeparamref name="T"/>.</summary>
        T AddNewSmartPart<T>(string key, UIWorkItem workItem);

        /// <summary>Gets the smart part with the key in the work item, or null.</summary>
        ISmartPart GetSmartPart(string key, UIWorkItem workItem);

        /// <summary>Removes a smart part (or the one with the key) from the work item and disposes it.</summary>
        void RemoveSmartPart(object smartPart, UIWorkItem workItem);
    }
}
