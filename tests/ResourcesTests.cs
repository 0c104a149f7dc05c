using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// Resources of the views: the settings views and the case selection of RWTelemodulPro (Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation) read
    /// their images and texts from their resource managers while they are built, and fail to open when the
    /// resources are not embedded under the name the resource manager asks for.
    /// </summary>
    public class ResourcesTests
    {
        /// <summary>
        /// The three views open, and each resource manager finds the view's resources with the help image
        /// and, for the selection, the text of the hidden-files notice.
        /// </summary>
        [Fact]
        public void SettingsAndSelectionViewsOpenWithTheirResources()
        {
            Func<Control>[] views =
            {
                () => new PrgEinstellungenView(null),
                () => new EorEinstellungenView(null),
                () => new TmSelectionView(null, null, null, null, null),
            };
            foreach (Func<Control> open in views)
            {
                // The views are not disposed: outside their work item they have no controller to let go of.
                Control view = open();
                var resources = new ComponentResourceManager(view.GetType());
                Assert.NotNull(resources.GetResourceSet(CultureInfo.InvariantCulture, true, false));
                Assert.IsAssignableFrom<Image>(resources.GetObject("helpButtonOption.Image"));
            }

            Assert.NotNull(new ComponentResourceManager(typeof(TmSelectionView)).GetString("extendedLabelHiddenfiles.Text"));
        }
    }
}
