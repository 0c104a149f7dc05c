using System;
using System.Collections.Generic;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.DataAccessDependent.Interface;

namespace DataAccessHost
{
    /// <summary>
    /// The job <c>fremdzugriff</c>: access permits as a program outside .NET takes them.
    /// </summary>
    public partial class DatenWorkItem
    {
        /// <summary>
        /// Takes a permit by data path and component (as a caller without a context does) and releases it. A permit whose
        /// lock objects need the client, asked for by data path alone, is refused.
        /// </summary>
        private void Fremdzugriff(Context context)
        {
            var accessManager = this.Services.Get<IAccessManager>();
            string datenpfad = context.DatabaseInfo.Datapath;
            using (IAccessPermit permit = accessManager.GetNewAccessPermit(datenpfad, DataAccessHostMainWorkItem.Component, Zugriffsrechte.Datenpfad, "Import"))
            {
                Console.WriteLine("GetNewAccessPermit(Datenpfad, {0}, {1}, Import): Verbindung {2}, Recht {3}", DataAccessHostMainWorkItem.Component, Zugriffsrechte.Datenpfad, permit.ConnectionId, permit.AccessPermitId);
                foreach (IAccessRightInfo recht in accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value)
                {
                    Console.WriteLine("  gesperrt: {0} ({1})", recht.LockObject, recht.StringKey);
                }
            }

            Console.WriteLine("  freigegeben: gesperrt {0}", accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value.Count);

            try
            {
                accessManager.GetNewAccessPermit(datenpfad, DataAccessHostMainWorkItem.Component, Zugriffsrechte.Bearbeiten, (string)null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Recht mit Mandant über den Datenpfad: abgelehnt ({0})", ex.GetType().Name);
            }

            this.Interop(context, accessManager);
        }

        /// <summary>
        /// Takes the client's year for editing as a program outside .NET does through the COM class
        /// <see cref="AccessManagerInterop"/> (its own service provider, configured beside the program), lists the
        /// rights and releases the permit; a fiscal year given without month and day is refused.
        /// </summary>
        private void Interop(Context context, IAccessManager accessManager)
        {
            IAccessManagerInterop interop = new AccessManagerInterop();
            try
            {
                IAccessPermitInterop permit;
                string meldung;
                int ergebnis = interop.GetNewAccessPermit(context.Consult, context.Client, context.WjBegin, context.DatabaseInfo.Datapath,
                    DataAccessHostMainWorkItem.Component, Zugriffsrechte.Bearbeiten, null, out permit, out meldung);
                Console.WriteLine("AccessManagerInterop.GetNewAccessPermit({0}/{1}, {2}): 0x{3:X8} {4}", context.Consult, context.Client, context.WjBegin, ergebnis, meldung);
                if (permit != null)
                {
                    foreach (IAccessRightInfo recht in accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value)
                    {
                        Console.WriteLine("  gesperrt: {0} ({1})", recht.LockObject, recht.StringKey);
                    }

                    permit.Dispose();
                    Console.WriteLine("  freigegeben: gesperrt {0}", accessManager.GetCurrentAccessRightInfos(context.DatabaseInfo).Value.Count);
                }

                ergebnis = interop.GetNewAccessPermit(context.Consult, context.Client, context.WjBegin / 10000, context.DatabaseInfo.Datapath,
                    DataAccessHostMainWorkItem.Component, Zugriffsrechte.Bearbeiten, null, out permit, out meldung);
                Console.WriteLine("AccessManagerInterop.GetNewAccessPermit({0}/{1}, {2}): 0x{3:X8} {4}", context.Consult, context.Client, context.WjBegin / 10000, ergebnis, meldung);
            }
            finally
            {
                interop.Dispose();
            }
        }
    }
}
