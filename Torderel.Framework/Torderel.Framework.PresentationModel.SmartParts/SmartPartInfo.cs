using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// The title and description a workspace shows for a smart part.
    /// </summary>
    public class SmartPartInfo : Component, ISmartPartInfo
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public SmartPartInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance with a title and a description.
        /// </summary>
        public SmartPartInfo(string title, string description)
        {
            this.Title = title;
            this.Description = description;
        }

        /// <summary>Gets or sets the title.</summary>
        public string Title { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// Holds the smart part infos of a view and gives the one of a requested type.
    /// </summary>
    public class SmartPartInfoProvider : Component, ISmartPartInfoProvider
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public SmartPartInfoProvider()
        {
            this.Items = new List<ISmartPartInfo>();
        }

        /// <summary>Gets the infos.</summary>
        public List<ISmartPartInfo> Items { get; private set; }

        /// <summary>Raised by <see cref="FireRefreshSmartPartInfo"/>.</summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>Gets the first info that is of the type, or null.</summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.Items.FirstOrDefault(i => i != null && smartPartInfoType.IsInstanceOfType(i));
        }

        /// <summary>Raises <see cref="RefreshSmartPartInfo"/>.</summary>
        public void FireRefreshSmartPartInfo()
        {
            var handler = this.RefreshSmartPartInfo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
