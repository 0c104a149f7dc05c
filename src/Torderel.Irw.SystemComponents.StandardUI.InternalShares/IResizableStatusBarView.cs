/*
 * Lets a status-bar view raise RequestResize, with RequestResizeEventArgs, to its listeners.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
    using System;

	public interface IResizableStatusBarView
	{
		event EventHandler<RequestResizeEventArgs> RequestResize;
	}
}
