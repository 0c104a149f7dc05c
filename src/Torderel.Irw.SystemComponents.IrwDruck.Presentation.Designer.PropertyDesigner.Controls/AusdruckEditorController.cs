/*
 * Derives a controller from ControllerBase with no added behaviour; its Dispose override only
 * forwards to the base implementation.
 */
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls {
  public class AusdruckEditorController : ControllerBase {
    #region IDisposable-Implementierung
    /// <summary>
    /// Dispose methode
    /// </summary>
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
    }
    #endregion
    }
}
