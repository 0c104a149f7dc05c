using System.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;

namespace Torderel.Framework.Windows.Forms
{
    /// <summary>
    /// How a zone workspace shows a smart part: the zone it goes into and how it docks there.
    /// </summary>
    public class ZoneSmartPartInfo : SmartPartInfo
    {
        /// <summary>Gets or sets the name of the zone.</summary>
        public string ZoneName { get; set; }

        /// <summary>Gets or sets how the smart part docks in the zone.</summary>
        public DockStyle Dock { get; set; }
    }
}
