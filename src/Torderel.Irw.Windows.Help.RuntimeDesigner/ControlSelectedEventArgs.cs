using System;
using System.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	/// <summary>
	/// Description of ControlSelectedEventArgs.
	/// </summary>
	internal sealed class ControlSelectedEventArgs : EventArgs
  {
    /// <summary>
    /// The control is fixed at construction and exposed read-only, so handlers cannot change it.
    /// </summary>
    private readonly Control selectedControl;
    
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="selectedControl"></param>
    public ControlSelectedEventArgs (Control selectedControl)
    {
      this.selectedControl = selectedControl;
    }

    /// <summary>
    /// Gets selected control
    /// </summary>
    public Control SelectedControl
    {
      get
      {
        return this.selectedControl;
      }
    }
  }
}
