/*
 * Describes a status-bar progress view: its visibility, a StatusBarProgressStyle, status text, a
 * current step with minimum and maximum step values, and a SupportCancel flag together with a
 * Canceled event.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	using Torderel.Irw.Kernel.Presentation;

    using System;

    public interface IStatusBarProgressView
	{
		bool Visible
		{
			get;
			set;
		}

		StatusBarProgressStyle ProgressStyle
		{
			get;
			set;
		}

		string StatusText
		{
			get;
			set;
		}

		int CurrentStep
		{
			get;
			set;
		}

		int MinimumSteps
		{
			get;
			set;
		}

		int MaximumSteps
		{
			get;
			set;
		}

		bool SupportCancel
		{
			get;
			set;
		}

		event EventHandler Canceled;

		void ResizeMe();
	}
}
