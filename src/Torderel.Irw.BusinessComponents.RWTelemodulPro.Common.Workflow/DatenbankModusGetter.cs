/*
 * Reports whether database transfer mode is switched on by loading the general Eor user settings
 * and returning their CheckDatenuebergabeDatenbank flag. It is offered as the
 * IDatenbankModusGetter service and added on demand, with both services supplied through the
 * constructor.
 */
using System.Collections.ObjectModel;
using Torderel.Framework;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Workflow
{
    [Service(typeof (IDatenbankModusGetter), AddOnDemand = true)]
    public class DatenbankModusGetter : IDatenbankModusGetter
    {
        private ITmProgrammEinstellungenService programmEinstellungenService;

        private ITmEnvironmentService environmentService;

        public DatenbankModusGetter(
            [ServiceDependency] ITmProgrammEinstellungenService tmProgrammEinstellungenService,
            [ServiceDependency] ITmEnvironmentService tmEnvironmentService)
        {
            programmEinstellungenService = tmProgrammEinstellungenService;
            environmentService = tmEnvironmentService;
        }

        public bool IsDatenbankModusAktiv()
        {
            bool datenbankModusAktiv = false;
            var collection = new Collection<IRegisterkarte>();
            // Loads with an empty tab list, the same key and section as the options dialog, and
            // the flag true, where the dialog passes false.
            OptionenAllgemeinUserSettings allgemeinSettings =
                programmEinstellungenService.GetUserSettings<OptionenAllgemeinEorSettings>(collection,
                    "Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.OptionenAllgemeinUserSettings.Eor",
                    "KanzleiRWT",
                    true);
            // The result is simply CheckDatenuebergabeDatenbank: true returns true and false
            // returns false.
            if (allgemeinSettings.CheckDatenuebergabeDatenbank)
            {
                datenbankModusAktiv = true;
            }
            else
            {
                datenbankModusAktiv = false;
            }
            return datenbankModusAktiv;
        }
    }
}
