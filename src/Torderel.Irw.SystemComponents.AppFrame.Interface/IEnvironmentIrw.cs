using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The installation data of a component: versions, product name and paths.
    /// </summary>
    public interface IEnvironmentIrw : IBaseObject
    {
        /// <summary>Id of the component.</summary>
        string ComponentID { get; set; }

        /// <summary>Main version.</summary>
        string MainVersion { get; set; }

        /// <summary>Component version.</summary>
        string CompVersion { get; set; }

        /// <summary>Product version.</summary>
        string ProductVersion { get; set; }

        /// <summary>Product name.</summary>
        string ProductName { get; set; }

        /// <summary>Program folder.</summary>
        string ProgPath { get; set; }

        /// <summary>Configuration folder.</summary>
        string ConfigPath { get; set; }

        /// <summary>Log folder.</summary>
        string LogPath { get; set; }

        /// <summary>Current data path.</summary>
        string CurrentDataPath { get; set; }

        /// <summary>Current import folder.</summary>
        string CurrentImportPath { get; set; }

        /// <summary>Current export folder.</summary>
        string CurrentExportPath { get; set; }

        /// <summary>Id of the current data path.</summary>
        Guid? CurrentDataPathId { get; set; }

        /// <summary>A new empty object of the same type.</summary>
        IEnvironmentIrw Clone();

        /// <summary>A copy with the same values.</summary>
        IEnvironmentIrw Copy();

        /// <summary>Whether the other object is this one.</summary>
        bool Equals(IEnvironmentIrw item);
    }

    /// <summary>
    /// A list of <see cref="IEnvironmentIrw"/>.
    /// </summary>
    public interface IEnvironmentIrwList : IExtendedMappedDataObjectList<IEnvironmentIrw>, IList<IEnvironmentIrw>
    {
        /// <summary>A new item; it is not added.</summary>
        IEnvironmentIrw NewEnvironmentIrw();

        /// <summary>A new empty list.</summary>
        IEnvironmentIrwList Clone();

        /// <summary>A copy with copies of the items.</summary>
        IEnvironmentIrwList Copy();

        /// <summary>Whether the other list is this one.</summary>
        bool Equals(IEnvironmentIrwList obj);
    }
}
