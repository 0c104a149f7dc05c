/*
 * Implements IWizardStep as a plain holder: the constructor stores its six arguments unchanged and
 * without null checks, and every property stays publicly writable afterwards.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	using Framework.PresentationModel.SmartParts;

	using System;

	/// <summary>
	/// Binary serialization also walks SmartPart, so the ISmartPart instance stored there must
	/// itself be serializable, or serialization throws.
	/// </summary>
	[Serializable]
	public sealed class WizardStep : IWizardStep
	{
		public WizardStep(string presentationKey, string resourceDataHandlerKey, string presentationKeyInfo, string resourceDataHandlerKeyInfo, ISmartPart smartPart, bool visible)
		{
			this.PresentationKey = presentationKey;
			this.ResourceDataHandlerKey = resourceDataHandlerKey;
			this.PresentationKeyInfo = presentationKeyInfo;
			this.ResourceDataHandlerKeyInfo = resourceDataHandlerKeyInfo;

			this.SmartPart = smartPart;
			this.Visible = visible;
		}

		public string PresentationKey
		{
			get;
			set;
		}

		public string PresentationKeyInfo
		{
			get;
			set;
		}

		public string ResourceDataHandlerKey
		{
			get;
			set;
		}

		public string ResourceDataHandlerKeyInfo
		{
			get;
			set;
		}

		public ISmartPart SmartPart
		{
			get;
			set;
		}

		public bool Visible
		{
			get;
			set;
		}
	}
}
