using System;
using System.Reflection;

using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics;

using Torderel.Zahlungsverkehr.IbanManager;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Service zum Vorschlagen und Prüfen von IBANs über das IBAN-PlugIn
	/// </summary>
	[Service(typeof(IExtendedIbanManager))]
	[global::System.Reflection.Obfuscation(Feature="controlflow",ApplyToMembers=true)]
	public sealed class ExtendedIbanManager : IExtendedIbanManager
	{
		/// <summary>
		/// Set only on the first Init. IbanManager reads this field, so it must be set before
		/// IbanManager is used.
		/// </summary>
		private WorkItem parentWorkItem;
		private bool initialized;

		private object ibanManager;
		/// <summary>
		/// Static, so the outcome of loading the plug-in is shared by all instances of this
		/// service.
		/// </summary>
		private static bool zahlungsverkehrIbanAvailable;

		/// <summary>
		/// Initialisierung
		/// </summary>
		/// <param name="workItem">WorkItem dieses Service</param>
		public void Init(WorkItem workItem)
		{
			if (!initialized)
			{
				parentWorkItem = workItem;

				// Loading is attempted only once per instance. After a failure, the flag stays
				// false until another instance runs Init again.
				EnsureIbanPlugIn();
				initialized = true;
			}
		}

		/// <summary>
		/// Die IBAN auf der Grundlage der übergebenen Kontodaten generiert und zurückgibt.
		/// </summary>
		/// <param name="countryCode">der verwendete ISO 3166-Ländercode. Er ist die internationale Kennzeichnung eines Landes mit 2 Buchstaben.</param>
		/// <param name="bankCode">die Bankleitzahl</param>
		/// <param name="accountNumber">Kontonummer</param>
		/// <returns>liefert die IBAN wenn alle Parameter korrekt sind. bei Fehler wird <c>Null</c> zurückgegeben</returns>
		public string SuggestIban(string countryCode, string bankCode, string accountNumber)
		{
            // Lazy init when Init was never called: the root work item becomes the parent. If
            // WorkItem is not injected, nothing is initialised.
            if (!initialized && WorkItem != null)
            {
                this.Init(WorkItem.RootWorkItem);
            }

            // Without the plug-in, the result is null, the same as for invalid input.
            if (zahlungsverkehrIbanAvailable)
			{
				return SuggestIbanInternal(countryCode, bankCode, accountNumber);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// die IBAN auf der Grundlage der übergebenen Kontodaten zu generieren und zurückgeben.
		/// </summary>
		/// <param name="countryCode">der verwendete ISO 3166-Ländercode. Er ist die internationale Kennzeichnung eines Landes mit 2 Buchstaben.</param>
		/// <param name="bankCode">die Bankleitzahl</param>
		/// <param name="accountNumber">Kontonummer</param>
		/// <returns>liefert die IBAN wenn alle Parameter korrekt sind. bei Fehler wird <c>Null</c> zurückgegeben</returns>
		private string SuggestIbanInternal(string countryCode, string bankCode, string accountNumber)
		{
			// The lookup may still find no IIbanManager service even when the plug-in loaded, and
			// then the result is null.
			IIbanManager theIbanManager = this.IbanManager as IIbanManager;
			if (theIbanManager != null)
			{
				return theIbanManager.SuggestIban(countryCode, bankCode, accountNumber);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// die Gültigkeit der übergebenen IBAN.
		/// </summary>
		/// <param name="iban">die IBAN die geprüft werden soll.</param>
		/// <returns>Ergebnis der Gültigkeitsprüfung</returns>
		public IbanValidity ValidateIban(string iban)
		{
            if (!initialized && WorkItem != null)
            {
                this.Init(WorkItem.RootWorkItem);
            }

            // Without the plug-in, NoPlugIn is returned instead of a validity result.
            if (zahlungsverkehrIbanAvailable)
			{
				return ValidateIbanInternal(iban);
			}
			else
			{
				return IbanValidity.NoPlugIn;
			}
		}

		/// <summary>
		/// die Gültigkeit der übergebenen IBAN.
		/// </summary>
		/// <param name="iban">die IBAN die geprüft werden soll.</param>
		/// <returns>Ergebnis der Gültigkeitsprüfung</returns>
		private IbanValidity ValidateIbanInternal(string iban)
		{
			IIbanManager theIbanManager = this.IbanManager as IIbanManager;
			if (theIbanManager != null)
			{
				// German IBANs use the dedicated DE check. The prefix test ignores case, so
				// "de..." counts too. Strings shorter than 2 go to the general check, and a null
				// iban throws here.
				if (iban.Length > 1 && iban.Substring(0, 2).ToUpper().Equals("DE"))
				{
					return ChechIbanValidityForGermany(iban, theIbanManager);
				}
				else
				{
					return CheckIbanValidityForAllCountries(theIbanManager, iban);
				}
			}
			else
			{
				return IbanValidity.NoPlugIn;
			}
		}

		/// <summary>
		/// check IBAN validity for germany
		/// </summary>
		/// <param name="iban">ISO IBAN</param>
		/// <param name="internalIbanManager">iban manager instance</param>
		/// <returns>Iban validity result</returns>
		private static IbanValidity ChechIbanValidityForGermany(string iban, IIbanManager internalIbanManager)
		{
			// Only four statuses are mapped; any other status becomes Warning rather than Fail.
			Status status = internalIbanManager.CheckIbanDe(iban);
			switch (status)
			{
				case Status.Warning_ALTKTO:
					return IbanValidity.OldAccount;

				case Status.Warning_VerarbeitungMglich:
					return IbanValidity.ValsesWarning;

				case Status.Error_CheckBLZ:
					return IbanValidity.Fail;

				case Status.Valid:
					return IbanValidity.Ok;

				default:
					return IbanValidity.Warning;
			}
		}

		/// <summary>
		/// check IBAN validity for all countries
		/// </summary>
		/// <param name="internalIbanManager">iban manager instance</param>
		/// <param name="iban">ISO IBAN</param>
		/// <returns>Iban validity result</returns>
		private static IbanValidity CheckIbanValidityForAllCountries(IIbanManager internalIbanManager, String iban)
		{
			// Two passes: first with false, and only if that gives Ok, again with true. Any other
			// result of the first pass is returned unchanged.
			IbanValidity validity = CheckIbanValidity(() => 
				{ 
					return internalIbanManager.CheckIban(iban, Mode.KentoVersuch, false); 
				});

            if (validity == IbanValidity.Ok)
            {
                return CheckIbanValidity(() => 
                    { 
                        return internalIbanManager.CheckIban(iban, Mode.KentoVersuch, true); 
                    });
            }

			return validity;
		}

		/// <summary>
		/// check IBAN validity 
		/// </summary>
		/// <param name="statusHandler">results of actual iban manager check</param>
		/// <returns>Iban validity result</returns>
		private static IbanValidity CheckIbanValidity(Func<CheckStatus> statusHandler)
		{
			// Statuses that are not listed fall back to Warning, so they never fail a check.
			switch(statusHandler())
			{
				case CheckStatus.NoError:
					return IbanValidity.Ok;

				case CheckStatus.KontoPruefungNichtDurchgefuehrt:
				case CheckStatus.NochNichtIntegriert:
					return IbanValidity.Warning;
				
				case CheckStatus.NichtErmittelbarAlleFaelleWerdenAkzeptiert:
					return IbanValidity.FailoverOk;
				
				case CheckStatus.LandAbDatumVeraltet_PrefixVerwenden:
					return IbanValidity.Fail;

				default:
					return IbanValidity.Warning;
			}
		}

		/// <summary>
		/// Lädt bzw. aktiviert das IBAN-PlugIn, falls notwendig
		/// </summary>
		private void EnsureIbanPlugIn()
		{
            try
            {
                // The plug-in is loaded and activated only when it is not already listed. Either
                // way the flag becomes true unless an exception is thrown.
                if (!PlugInManager.PlugIns.Contains("Torderel.Zahlungsverkehr.IbanManager"))
                {
                    PlugInManager.LoadPlugIn("Torderel.Zahlungsverkehr.IbanManager");
                    PlugInManager.ActivatePlugIns();

                    Tracer.Information(TraceCategories.Default, "ExtendedIbanManager: PlugIn -Torderel.Zahlungsverkehr.IbanManager- loaded");
                    zahlungsverkehrIbanAvailable = true;
                }
                else
                {
                    zahlungsverkehrIbanAvailable = true;
                }
            }
            catch (Exception)
            {
                // Any exception while loading or activating the plug-in means it is treated as
                // unavailable.
                zahlungsverkehrIbanAvailable = false;
                Tracer.Information(TraceCategories.Default, "ExtendedIbanManager: PlugIn -Torderel.Zahlungsverkehr.IbanManager- missing");
            }
		}

		/// <summary>
		/// PlugIn-Manager
		/// </summary>
		[ServiceDependency]
		public IPlugInManager PlugInManager { get; set; }

		/// <summary>
		/// WorkItem dieses Service
		/// </summary>
		[ServiceDependency]
		public WorkItem WorkItem { get; set;}

		/// <summary>
		/// IbanManagerinstanz
		/// </summary>
		public object IbanManager
		{
			get
			{
				// Cached only once it is found, so a null result is looked up again on the next
				// access. This throws if Init has not set parentWorkItem.
				if (ibanManager == null)
				{
					ibanManager = parentWorkItem.Services.Get<IIbanManager>(false);
				}
				return ibanManager;
			}
		}
	}
}
