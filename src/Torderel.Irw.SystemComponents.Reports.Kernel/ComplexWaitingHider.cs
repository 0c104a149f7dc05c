/*
 * Temporarily stops the wait dialog published by ComplexWaiting from activating itself. The
 * constructor turns off ActivateWaitForm and records the dialog's location through
 * PostJob.InvokeRequire on its control. Dispose puts the location back the same way and then
 * re-enables activation. When no dialog is published, both do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
	public class ComplexWaitingHider : IDisposable
	{
		private IWaitDialogInOwnThread m_WaitDlg;
		private Point m_SaveLoc;

		public ComplexWaitingHider ()
		{
			MethodInvoker mi0 = null;

			if (ComplexWaiting.g_IWaitDialog != null)
				{
					this.m_WaitDlg = ComplexWaiting.g_IWaitDialog as IWaitDialogInOwnThread;
					this.m_WaitDlg.ActivateWaitForm = false;

					Control c = (this.m_WaitDlg as IWaitDialog).PlatformObject as Control;

					if (mi0 == null)
						{
							mi0 = 
								delegate ()
									{ this.m_SaveLoc = ((this.m_WaitDlg as IWaitDialog).PlatformObject as Control).Location; }
									;
						}
					PostJob.InvokeRequire (c, mi0);
				}
		}


		public void Dispose()
		{
			MethodInvoker mi0 = null;

			if (this.m_WaitDlg != null)
				{
					Control c = (this.m_WaitDlg as IWaitDialog).PlatformObject as Control;

					if (mi0 == null)
						{
							mi0 = 
								delegate ()
									{
										((this.m_WaitDlg as IWaitDialog).PlatformObject as Control).Location =
											this.m_SaveLoc;
									}
									;
						}
					PostJob.InvokeRequire (c, mi0);

					// Re-enabled only after the location restore has been dispatched.
					this.m_WaitDlg.ActivateWaitForm = true;
					this.m_WaitDlg = null;
				}
		}
	}
}
