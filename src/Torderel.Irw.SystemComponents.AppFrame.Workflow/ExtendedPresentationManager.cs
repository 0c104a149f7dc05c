using System.Threading;

using Torderel.Framework.PresentationModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Diagnostics;

using Torderel.Irw.Kernel;

using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	/// <summary>
	/// Created on demand. Setup may be null because missing configuration is injected as null.
	/// </summary>
	[Service(typeof(IExtendedPresentationManager), AddOnDemand = true)]
	public class ExtendedPresentationManager : ServiceBase, IExtendedPresentationManager
	{
		private IPresentationManager presentationManager;
		private ExtendedPresentationManagerSetup setup;

		[ConfigurationDependency(typeof(ExtendedPresentationManagerSetup), NotPresentBehavior = NotPresentBehavior.ToNull)]
		public ExtendedPresentationManagerSetup Setup
		{
			get
			{
				return setup;
			}
			set
			{
				// Only the first non-null value is kept; later injections are ignored.
				if (setup == null)
				{
					setup = value;
				}
			}
		}

		[ServiceDependency]
		public UIWorkItem WorkItem { get; set; }

		[ServiceDependency(Type = typeof(IPresentationManager))]
		public IPresentationManager PresentationManager
		{
			get
			{
				return presentationManager;
			}

			set
			{
				if (value == null)
				{
					// A null is accepted and only traced; GetPresentation would then throw when it
					// uses the manager.
					Tracer.Information(TraceCategories.Default, "ExtendedPresentationManager.PresentationManager.Set: Null injected." );					
				}
				presentationManager = value;
			}
		}

		/// <summary>
		/// Liefert die Präsentation eines UI-Workitems anhand des SmartParts.
		/// Diese Methode muss vom Home-WorkItem aus mit WorkItem.Services.Get aufgerufen werden.
		/// 
		/// Ein weiteres Presentation-Objekt mit dem gewünschten Key wird angelegt, falls es in der
		/// Service-Liste des WorkItems noch nicht vorhanden ist.
		/// </summary>
		/// <param name="presentationKey">AppDevKey (z.B. HeadDev.Finanzen.Banken.Gui.BankTSelection)</param>
		/// <param name="resourceDataHandlerKey">UI-WorkItem/TheService-Key (z.B. HeadDev.Finanzen.Banken.Gui.BankTSelection_Gui)</param>
		/// <param name="uiWorkItem">UI-WorkItem, zu dem die Präsentation gehört</param>
		/// <returns>Vorhandenes oder neu angelegtes Presentation-Objekt</returns>
		public IPresentation GetPresentation(string presentationKey,
			string resourceDataHandlerKey, UIWorkItem uiWorkItem)
		{
			Guard.ArgumentNotNullOrEmptyString(presentationKey, "presentationKey");
			Guard.ArgumentNotNullOrEmptyString(resourceDataHandlerKey, "resourceDataHandlerKey");			
			Guard.ArgumentNotNull(uiWorkItem, "uiWorkItem");
			
			/// Vor diesem Lock wird _kein_ IPresentationManagerLock verwendet (siehe AT 5922 - harten Deadlock behoben)
			ReaderWriterLockSlim presentationLock = uiWorkItem.GetPresentationLock();
			// Without a lock there is no presentation, so the caller gets null.
			if (presentationLock == null)
			{
				return null;
			}
			
			try
			{
				// An upgradeable read lock allows the lookup and, if needed, the upgrade to a
				// write lock without releasing it in between. Only one thread at a time can hold
				// it.
				presentationLock.EnterUpgradeableReadLock();
				
				IPresentation presentation = PresentationManager.GetPresentation(presentationKey, uiWorkItem);
				// No presentation is created while the work item is closing; null is then
				// returned.
				if (presentation == null && uiWorkItem.Status != WorkItemStatus.Closing)
				{
					try 
					{
						presentationLock.EnterWriteLock();  
						// Without Setup the presentation is added with its default publishing
						// behaviour; with Setup, false suppresses publishing.
						if (Setup != null)
						{
							presentation = Setup.PublishPresentationAdded
								? presentationManager.AddNewPresentation(presentationKey, uiWorkItem)
								: presentationManager.AddNewPresentation(presentationKey, uiWorkItem, false);
						}
						else
						{
							presentation = presentationManager.AddNewPresentation(presentationKey, uiWorkItem);
						}

						presentation.ResourceDataHandlerRef = resourceDataHandlerKey;
						
						// AT16794 - Da diese AddNewPresentation-Funkionalität vom PresentationManager aufgerufen wird, muss an dieser Stelle nun expilzit ein Update() von der neuen Presentation vorgenommen werden.
						presentation.Update();							
					}
					finally
					{
						// The write lock is released before the outer finally releases the
						// upgradeable lock; the order must stay nested like this.
						presentationLock.ExitWriteLock();
					}
				}

				return presentation;
			}
			finally
			{
				presentationLock.ExitUpgradeableReadLock();
			}
		}
	}
}
