using System.Windows.Forms;

using Torderel.Framework.PresentationModel.CommandBars;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    /// <summary>
    /// Host for designer panels. Skin is applied to a control when it is added and released when it
    /// is removed, in matching pairs.
    /// </summary>
    public interface IParent4Panels
    {
        void ApplySkin(Control ctrl);
        void ReleaseSkin(Control ctrl);

        IIrwDruckDesignerController Controller
        {
            get;
        }

        WorkItemBase WorkItem
        {
            get;
        }

        ICommandBarManager CommandBarManager
        {
            get;
        }

        ICommandBarHost CommandBarHost
        {
            get;
            set;
        }
        
        /// <summary>
        /// Updates the explanation text shown to the user for the current context.
        /// </summary>
        void ChangeExplanationText(string text);

        /// <summary>Switches the loading of the stored settings (e.g. a grid's layout) of a panel control on or off.</summary>
        void SetSettingsLoadingEnabled(bool loadingEnabled, Torderel.Framework.Windows.Controls.ISettingsAware control);

        /// <summary>Switches the saving of the settings of a panel control on or off.</summary>
        void SetSettingsSavingEnabled(bool savingEnabled, Torderel.Framework.Windows.Controls.ISettingsAware control);
    }
}
