using System.Collections.ObjectModel;
using Torderel.Framework.Collections;
using Torderel.Framework.PresentationModel.Workspaces;

namespace Torderel.Framework.MicroParts.SwitchMdiTab
{
    /// <summary>
    ///     Switches between the sheets (tabs) of an MDI workspace.
    /// </summary>
    public interface ISwitchMdiTabService
    {
        /// <summary>Gets whether the workspace has another sheet to switch to.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        /// <returns>True when it has.</returns>
        bool CanSelectNextTab(IMdiWorkspace workspace);

        /// <summary>Activates the sheet after the active one, the first after the last.</summary>
        /// <param name="workspace">The MDI workspace.</param>
        void SelectNextTab(IMdiWorkspace workspace);
    }

    /// <summary>
    ///     The switch service of the framework, registered in the type catalog for <see cref="ISwitchMdiTabService"/>.
    /// </summary>
    [TypeCatalogEntry(typeof(ISwitchMdiTabService))]
    public class SwitchMdiTabService : ISwitchMdiTabService
    {
        /// <inheritdoc />
        public bool CanSelectNextTab(IMdiWorkspace workspace)
        {
            return workspace != null && workspace.SmartParts.Count > 1;
        }

        /// <inheritdoc />
        public void SelectNextTab(IMdiWorkspace workspace)
        {
            if (!this.CanSelectNextTab(workspace))
            {
                return;
            }

            ReadOnlyCollection<object> sheets = workspace.SmartParts;
            int next = (sheets.IndexOf(workspace.ActiveSmartPart) + 1) % sheets.Count;
            workspace.Activate(sheets[next]);
        }
    }
}
