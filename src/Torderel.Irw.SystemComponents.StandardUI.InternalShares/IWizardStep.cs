/*
 * Describes one wizard step through two key pairs, a presentation key and a resource-data-handler
 * key, each with an Info variant, plus the step's ISmartPart and visibility.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.InternalShares
{
	using Framework.PresentationModel.SmartParts;

    public interface IWizardStep
	{
		string PresentationKey
		{
			get;
			set;
		}

		string ResourceDataHandlerKey
		{
			get;
			set;
		}

		string PresentationKeyInfo
		{
			get;
			set;
		}

		string ResourceDataHandlerKeyInfo
		{
			get;
			set;
		}

		ISmartPart SmartPart
		{
			get;
			set;
		}

		bool Visible
		{
			get;
			set;
		}
	}
}
