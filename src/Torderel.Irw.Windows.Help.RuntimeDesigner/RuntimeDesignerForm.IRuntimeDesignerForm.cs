/*
 * Forwards the IRuntimeDesignerForm event and its Activate, Close and Show calls straight to the
 * form's own members, so callers holding only the interface drive this form.
 */
using System.Windows.Forms;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
	internal partial class RuntimeDesignerForm : Form, IRuntimeDesignerForm
	{
		#region IRuntimeDesignerForm Members

		event FormClosedEventHandler IRuntimeDesignerForm.FormClosed
		{
			add
			{
				// Handlers added through the interface go onto the form's own FormClosed event, so
				// they run whenever the form closes.
				FormClosed += value;
			}
			remove
			{
				FormClosed -= value;
			}
		}

		void IRuntimeDesignerForm.Activate()
		{
			Activate();
		}

		void IRuntimeDesignerForm.Close()
		{
			Close();
		}

		void IRuntimeDesignerForm.Show()
		{
			base.Show();
		}

		#endregion
	}
};
