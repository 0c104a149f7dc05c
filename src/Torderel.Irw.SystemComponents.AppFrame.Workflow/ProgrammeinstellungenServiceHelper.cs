/*
 * Asks the DMS interop object whether its version is supported and, for `GetDdmSystem`, which DMS
 * type it reports, then maps that type to an integer code. Each method creates its own
 * `DvDMSClass` instance and runs the same version check first. Outcomes are written to the trace.
 * Any exception is turned into a false result, so callers never see it. The methods share no state
 * and can be called in any order.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;

    using Torderel.Framework.Diagnostics.RealTimeTracing;

    using TORDEREL.DMS.Interop.DVBSTDDDMA001;

    /// <summary>
    /// Hilfsfunktionen zur Ermittlung des installierten DMS.
    /// </summary>
    internal static class ProgrammeinstellungenServiceHelper
    {
        /// <summary>
        /// Ermittelt, welches DMS installiert ist.
        /// </summary>
        /// <param name="ddmSystem">Wert fuer jeweiliges DMS</param>
        /// <returns>true, wenn das DMS ermittelt werden konnte</returns>
        public static bool GetDdmSystem(ref int ddmSystem)
        {
            var erfolg = true;
            // Set before anything can fail, so the caller gets 1 when the version check fails,
            // when an exception is thrown before the switch, and when `GetTypeEnum` returns a type
            // the switch does not handle.
            ddmSystem = 1;
            try
            {
                        IDvDMS ddma = new DvDMSClass();
                        // The type is queried only if the version check returns exactly the True
                        // result value. Any other result skips the query and makes the method
                        // return false.
                        if (ddma.SupportThisVersionOfDDMA() == (int)EnumSupportThisVersionOfDDMAResult.SupportThisVersionOfDDMAResult_True)
                        {
                            TraceEvent.Trace("ProgrammeinstellungenServiceHelper: GetDdmSystem vor GetTypeEnum");
                            EnumDMSType ddmInWorkflowBenutztErmittelt = ddma.GetTypeEnum();
                            // DavidPlus gives 3, DPEnterprise gives 2 and DPPersonal gives 1. Any
                            // other enum value leaves the preset 1 and still returns true.
                            switch (ddmInWorkflowBenutztErmittelt)
                            {
                                case EnumDMSType.EnumDMSType_DavidPlus:
                                    ddmSystem = 3;
                                    break;
                                case EnumDMSType.EnumDMSType_DPEnterprise:
                                    ddmSystem = 2;
                                    break;
                                case EnumDMSType.EnumDMSType_DPPersonal:
                                    ddmSystem = 1;
                                    break;
                            }

                            TraceEvent.Trace("ProgrammeinstellungenServiceHelper: GetDdmSystem vorhandenesDMS ermittelt");
                        }
                        else
                        {
                            TraceEvent.Trace("ProgrammeinstellungenServiceHelper: GetDdmSystem kein richtiges DMS ermittelt");
                            erfolg = false;
                        }
                  }
            catch (Exception e)
            {
                TraceEvent.Trace("ProgrammeinstellungenServiceHelper: GetDdmSystem: DDMA nicht benutzbar, Exception");
                TraceEvent.TraceError(e);
                erfolg = false;
            }

            return erfolg;
        }

        /// <summary>
        /// Gibt zurueck, ob ueberhaupt ein DMS installiert ist.
        /// </summary>
        /// <returns>true, wenn ein DMS in unterstuetzter Version installiert ist</returns>
        public static bool IsDdmInstalliert()
        {
            // Starts as true. Only a failed version check or an exception sets it to false.
            var ddmInstalliert = true;
            try
            {
                IDvDMS ddma = new DvDMSClass();
                if (ddma.SupportThisVersionOfDDMA() == (int)EnumSupportThisVersionOfDDMAResult.SupportThisVersionOfDDMAResult_True)
                {
                    // Erfolg
                }
                else
                {
                    TraceEvent.Trace("ProgrammeinstellungenServiceHelper: IsDdmInstalliert: DDMA nicht benutzbar, falsche Version");
                    ddmInstalliert = false;
                }
            }
            catch (Exception e)
            {
                TraceEvent.Trace("ProgrammeinstellungenServiceHelper: IsDdmInstalliert: DDMA nicht benutzbar, Exception");
                TraceEvent.TraceError(e);
                ddmInstalliert = false;
            }

            return ddmInstalliert;
        }
    }
}
