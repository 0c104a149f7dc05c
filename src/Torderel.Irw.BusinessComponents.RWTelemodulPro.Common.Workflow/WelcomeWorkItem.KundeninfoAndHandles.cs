using Torderel.Framework.EventModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Kernel;
using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    public partial class WelcomeWorkItem : WorkItemBase
    {
        /// <summary>
        /// Prüft zunächst ob Kundeninfo vorhanden ist, liegt dieses vor wird geprüft ob der Nutzer berechtigt ist mit dieser Kundeninfo ein Benutzerkonto anzulegen 
        /// </summary>
        /// <returns>Ergebnis der Prüfung</returns>
        public bool CheckKundeninfo()
        {
            TmXmlTaxData TaxData = null;
            bool checkresult = true;
            // State and the entry are both null-checked; if either is missing, TaxData stays null
            // and the check fails below.
            if ((State != null) && (State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"] != null))
            {
                TaxData = (TmXmlTaxData)State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.StateDataLoaded"];
            }
            if (TaxData != null)
            {
                string KundeninfostringRaw = TaxData.GetKundenInfo().ToString();
                // The client info is expected as three '/'-separated numbers, e.g. "12/345/2019"
                // gives ber 12, mandant 345, jahr 2019.
                string[] KundeninfostringArray = KundeninfostringRaw.Split(Convert.ToChar(@"/"));
                int ber = -1;
                int mandant = -1;
                int jahr = -1;
                // Anything other than exactly three parts leaves all three at -1. A non-numeric
                // part becomes 0, not -1, because int.TryParse sets its out value to 0 on failure.
                if (KundeninfostringArray.Length > 0 && KundeninfostringArray.Length == 3)
                {
                    int.TryParse(KundeninfostringArray[0], out ber);
                    int.TryParse(KundeninfostringArray[1], out mandant);
                    int.TryParse(KundeninfostringArray[2], out jahr);
                }
                // The -1 and 0 placeholders are passed on unchanged, and IsBmjAllowed alone
                // decides on them.
                checkresult = IsBmjAllowed(ber, mandant, jahr);
            }
            else
            {
                // If no tax data is loaded, creating an account is not allowed.
                checkresult = false;
            }

            return checkresult;
        }
        /// <summary>
        /// Prüft ob das Jahr bei dem verwendeten Berater für diesen Mandanten bereitsliegt
        /// </summary>
        /// <param name="berater">Berater Id</param>
        /// <param name="mandant">Mandanten Id</param>
        /// <param name="jahr">Jahr das im Bmj übergeben wird</param>
        internal bool IsBmjAllowed(int? berater, int? mandant, int? jahr)
        {
            // The result stays true when no ITmVerwaltungService is registered, so the answer then
            // defaults to allowed.
            bool checkresult = true;
            if (this != null)
            {
                var MyTmVerwaltungService = Services.Get<ITmVerwaltungService>();
                if (MyTmVerwaltungService != null)
                {
                    checkresult = MyTmVerwaltungService.IsBmjAllowed(berater, mandant, jahr);
                }
            }
            return checkresult;
        }

        /// <summary>
        /// Gibt die Handles des dem Programm bisher bekannten Zertifikate frei
        /// </summary>
        /// <param name="sender">Objekt das das Event gesendet hat</param>
        /// <param name="e">Eventargumente</param>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.EventConstants.TmFreeHandles")]
        public void FreeZertifikatArray(object sender, DataEventArgs<string> e)
        {
            // A terminated work item ignores the event and leaves the handles as they are.
            if (Status == WorkItemStatus.Terminated)
            {
                return;
            }
            for (int i = 0; i < m_ZertifikatArray.Length; i++)
            {
                // -1 marks a slot with no open handle. Resetting the slot after closing it keeps a
                // repeated event from closing the same handle twice.
                if (m_ZertifikatArray[i] != (IntPtr)(-1))
                {
                    myERiCClassClass.EricCloseHandleToCertificate(m_ZertifikatArray[i]);
                    m_ZertifikatArray[i] = (IntPtr)(-1);
                }
            }
        }
    }
}
