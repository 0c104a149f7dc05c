/*
 * Declares PropertiesController and PropertyController, both bodiless subclasses of ControllerBase
 * with only a public parameterless constructor; PropertyView exposes a PropertyController through
 * its Controller property.
 */
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;

using Torderel.Irw.Kernel;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class PropertiesController : ControllerBase
    {
        public PropertiesController() { }
    }

    public class PropertyController : ControllerBase
    {
        public PropertyController()
        {
        }
    }
}
