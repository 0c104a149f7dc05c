using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DVDISTRTLib2;
using DvDiStrtLib;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// COM Class that is registered under the ClassifierRot Guid and provides the CompareOB method
    /// which gets called by the @pm to find out which component must be started for this payroll.
    /// </summary>
    [Guid("B107210A-66ED-40e5-83D8-61DFFD279B76")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class ClassifierRot : IDvDiStrtOBManager
    {
        private uint registeredId;
        private readonly DirectStartConfigurationElement serverInfo;
        
        #region IDvDiStrtOBManager implementation
        /// <summary>
        /// Checks whether the current payroll must be served by this server or not.
        /// 
        /// </summary>
        /// <param name="pIDispClient"> IDvDiStrtClient Interface </param>
        /// <param name="bstrKompID"> Component Identification </param>
        /// <param name="bstrVersion"> Programm Version </param>
        /// <param name="bstrLogName"> Logical programm module name </param>
        /// <param name="sOB"> 1 is given back if payroll values is relevant for this module </param>
        /// <returns> ProgramLinkServer instance (there is a single instance for each profile)</returns>
        public object CompareOB(object pIDispClient, string bstrKompID, string bstrVersion, string bstrLogName, out short sOB)
        {
            sOB = 0;
            // The client object arrives as IDispatch and is cast to IDvDiStrtClient; this COM
            // reference is released before returning.
            var dsres2Client = (IDvDiStrtClient)pIDispClient;
            string kennung;
            // Each query returns 1 when the value exists; any other result falls back to a default
            // so comparison can go on with partial data.
            if ((short)1 != dsres2Client.GetSystemDataBSTR(11, out kennung))
                kennung = string.Empty;
            string mitarbeiterName;
            if ((short)1 != dsres2Client.GetSystemDataBSTR(12, out mitarbeiterName))
                mitarbeiterName = string.Empty;
            string sqlPassword;
            if ((short)1 != dsres2Client.GetSystemDataBSTR(14, out sqlPassword))
                sqlPassword = string.Empty;
            int mandantenNummer;
            if ((short)1 != dsres2Client.GetOBLONG(38, out mandantenNummer))
                mandantenNummer = 0;
            int beraterNummer;
            if ((short)1 != dsres2Client.GetOBLONG(27, out beraterNummer))
                beraterNummer = 0;
            short jahr;
            // If id 22 is missing the year is read from id 25; if both fail, jahr keeps whatever
            // the second call wrote.
            if ((short)1 != dsres2Client.GetOBSHORT(22, out jahr))
                dsres2Client.GetOBSHORT(25, out jahr);
            int zmsdNummer;
            if ((short)1 != dsres2Client.GetOBLONG(33, out zmsdNummer))
                zmsdNummer = 0;
            var clientId = Guid.Empty;
            string idString;
            // must use bstr
            if (1 == dsres2Client.GetOBBSTR(44, out idString))
            {
                clientId = new Guid(idString);
            }
            string dataPath;
            if ((short)1 != dsres2Client.GetOBBSTR(56, out dataPath))
                dataPath = string.Empty;
            string applicationProfileKey;
            // Without a profile key the default "IRW" profile is used.
            if ((short)1 != dsres2Client.GetOBBSTR(45, out applicationProfileKey))
                applicationProfileKey = DirectStartConfigurationElement.DefProfileAttrib;
            string executeActionForCompareOB;
            // start parameter for tax offices can be delivered in case of activation of component
            if ((short)1 != dsres2Client.GetOBBSTR(66, out executeActionForCompareOB))
                executeActionForCompareOB = string.Empty;
            // Stored in a static field before the comparison, so it is set even when this server
            // does not take the client.
            ProgramLinkBroadcastStart.ExecuteActionForCompareOB = executeActionForCompareOB;
            int workingYearBegin;
            // -1 marks "not delivered" and disables the fallback lookup by site number below.
            if ((short)1 != dsres2Client.GetOBLONG(23, out workingYearBegin))
                workingYearBegin = -1;
            string clientYearBegin;
            if ((short)1 != dsres2Client.GetOBBSTR(74, out clientYearBegin))
                clientYearBegin = string.Empty;
            int zmsdNummerSite;
            if ((short)1 != dsres2Client.GetOBLONG(30, out zmsdNummerSite))
                zmsdNummerSite = -1;
            int wjBeg = ProgramLinkClient.GetWjBegFromClient(dsres2Client);
            // OB for this module?
            object ret = null;
            // Only when a registered handler claims the client does sOB become 1 and the profile's
            // server get returned.
            if (IsOBEqual(  mandantenNummer,
                            beraterNummer,
                            jahr,
                            wjBeg,
                            zmsdNummer,
                            clientId,
                            bstrKompID,
                            applicationProfileKey,
                            dataPath,
                            kennung,
                            mitarbeiterName,
                            sqlPassword)
                )
            {
                sOB = 1;
                ret = ProgramLinkServer.GetProgramLinkServer(bstrKompID, true, serverInfo);
            }
            else if (workingYearBegin > -1 && zmsdNummerSite > -1)
            {
                ret = ProgramLinkServer.GetServer(zmsdNummerSite, dataPath, workingYearBegin);
                if (ret != null)
                    sOB = 1;
            }
            // Releases the client reference taken at the cast above, on both the match and the
            // no-match path.
            if (Marshal.IsComObject(dsres2Client))
            {
                Marshal.ReleaseComObject(dsres2Client);
            }
            return ret;
        }

        /// <summary>
        /// No further objects are offered; always returns null.
        /// </summary>
        public object GetNextObject(int lObjectID)
        {
            return null;
        }
        #endregion


        internal ClassifierRot(DirectStartConfigurationElement serverInfo)
        {
            this.serverInfo = serverInfo;
        }


        /// <summary>
        /// Registers this instance in the running object table under TheClassifierRotGuid; the id
        /// is kept for Revoke.
        /// </summary>
        public void Register()
        {
            Guid rotGuid = serverInfo.TheClassifierRotGuid;
            // we pass the parsed managed class object pointer for activation
            try
            {
                NativeMethods.RegisterActiveObject(this, ref rotGuid, 0, out registeredId);
            }
            catch (DllNotFoundException)
            {
                // No running object table (Mono): the object is registered in this process.
                Torderel.Irw.Kernel.SimpleDirectStart.RunningObjectTable.RegisterInProcess(rotGuid, this);
            }
        }


        /// <summary>
        /// Revoke after Register; the id is reset to 0 afterwards.
        /// </summary>
        public void Revoke()
        {
            try
            {
                NativeMethods.RevokeActiveObject(registeredId, null);
            }
            catch (DllNotFoundException)
            {
                Torderel.Irw.Kernel.SimpleDirectStart.RunningObjectTable.RevokeInProcess(this);
            }
            registeredId = 0;
        }

        private static bool IsOBEqual(int mandantenNummer, int beraterNummer, short jahr, int wjBeg, int zmsdNummer, Guid clientId, string bstrKompID,
            string applicationProfileKey, string dataPath, string kennung, string mitarbName, string sqlPassword)
        {
            // Für LODAS-Startdatei Sonderregelung: Mandantennummer und Beraternummer sind das selbe
            if (bstrKompID == "I0000001" && beraterNummer == 0)
            {
                beraterNummer = zmsdNummer;
            }

            // only in case of an update the component has a reaction
            bool ret = ProgramLinkActionHandler.TheProgramLinkActionHandler.BroadcastCompareOB(
                                                                                                mandantenNummer,
                                                                                                beraterNummer,
                                                                                                jahr,
                                                                                                wjBeg,
                                                                                                zmsdNummer,
                                                                                                clientId,
                                                                                                applicationProfileKey,
                                                                                                bstrKompID,
                                                                                                dataPath,
                                                                                                kennung,
                                                                                                mitarbName,
                                                                                                sqlPassword
                                                                                                );
            return ret;
        }
    }
}
