using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// A data path of a component's data category: where it lies and whether it can be used.
    /// </summary>
    public interface IEnvironmentDatapathInfo : IBaseObject
    {
        /// <summary>The data path.</summary>
        string Datapath { get; set; }

        /// <summary>The data path as UNC path.</summary>
        string DatapathDnc { get; set; }

        /// <summary>Description of the data path.</summary>
        string DatapathDescription { get; set; }

        /// <summary>Id of the component.</summary>
        string ComponentID { get; set; }

        /// <summary>The data category.</summary>
        string DataCategory { get; set; }

        /// <summary>The machine the data path lies on.</summary>
        string MachineName { get; set; }

        /// <summary>Whether the data path is shown (1) or not (0).</summary>
        int IsVisible { get; set; }

        /// <summary>Whether the data path can be reached (1) or not (0).</summary>
        int IsAvailable { get; set; }

        /// <summary>Whether the data path lies on another machine (1) or not (0).</summary>
        int IsRemoteDirectory { get; set; }

        /// <summary>Whether the data path is the installation folder (1) or not (0).</summary>
        int IsInstallDirectory { get; set; }

        /// <summary>Id of the data path.</summary>
        Guid? DatapathId { get; set; }

        /// <summary>A new empty object of the same type.</summary>
        IEnvironmentDatapathInfo Clone();

        /// <summary>A copy with the same values.</summary>
        IEnvironmentDatapathInfo Copy();

        /// <summary>Whether the other object is this one.</summary>
        bool Equals(IEnvironmentDatapathInfo item);
    }

    /// <summary>
    /// A list of <see cref="IEnvironmentDatapathInfo"/>.
    /// </summary>
    public interface IEnvironmentDatapathInfoList : IExtendedMappedDataObjectList<IEnvironmentDatapathInfo>, IList<IEnvironmentDatapathInfo>
    {
        /// <summary>A new item; it is not added.</summary>
        IEnvironmentDatapathInfo NewEnvironmentDatapathInfo();

        /// <summary>A new empty list.</summary>
        IEnvironmentDatapathInfoList Clone();

        /// <summary>A copy with copies of the items.</summary>
        IEnvironmentDatapathInfoList Copy();

        /// <summary>Whether the other list is this one.</summary>
        bool Equals(IEnvironmentDatapathInfoList obj);
    }
}
