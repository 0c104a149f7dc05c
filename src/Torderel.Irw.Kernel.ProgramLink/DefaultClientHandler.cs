using System;
using Torderel.Irw.Kernel;
using DvDiStrtLib;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Default client
    /// </summary>
    internal class DefaultClientHandler : IClientHandler, IDvDiStrtClient
    {
        // fields
        private IDataProvider dataProvider;
        /// <summary>
        /// Optional handler; when null, InformClient broadcasts server-closed itself.
        /// </summary>
        private IInformClientHandler informClientHandler;
        private IExtendeddataProvider extendedDataProvider;

        //Events
        public event EventHandler ProgramLinkServerClosed;

        // properties
        public IDataProvider DataProvider
        {
            set { dataProvider = value; }
            get { return dataProvider; }
        }

        public IInformClientHandler InformClientHandler
        {
            set { informClientHandler = value; }
            get { return informClientHandler; }
        }

        public IExtendeddataProvider ExtendedDataProvider
        {
            set { extendedDataProvider = value; }
            get { return extendedDataProvider; }
        }

        // methods

        #region ClientHandler implementation


        /// <summary>
        /// Sends Startcommand to Component
        /// </summary>
        /// <returns></returns>
        public short CtrlApp(int functionId, int appId)
        {
            // Not supported in this client; always reports error -1.
            return -1;
        }

        /// <summary>
        /// Registers the app command called by IDvDiStrtClient
        /// </summary>
        /// <param name="logName"> Logical Name</param>
        /// <param name="argMode">1 Client must be manually started 2 Client starts batch</param>
        /// <param name="appID">Application ID (assigned to server object instance; must be submitted with every application request)</param>
        /// <returns>Server instance found: 1; Server instance not found: 0; Error: -1</returns>
        public short CtrlAppStart(string logName, short argMode, out int appID)
        {
            // Server start from this client is not supported: appID -1 with error result.
            appID = -1;
            return -1;
        }

        /// <summary>
        /// Registers the app command with version
        /// </summary>
        /// <param name="compID">Component identifier</param>
        /// <param name="version">Version of component</param>
        /// <param name="logName"> Logical Name</param>
        /// <param name="argMode">1 Client must be manually started 2 Client starts batch</param>
        /// <param name="appID">Application ID (assigned to server object instance; must be submitted with every application request)</param>
        /// <returns>Server instance found: 1; Server instance not found: 0; Error: -1</returns>
        public short CtrlAppStartWDVS(string compID, string version, string logName, short argMode, out int appID)
        {
            appID = -1;
            return -1;
        }


        /// <summary>
        /// Gets an enviroment object from server
        /// </summary>
        /// <param name="environment">returns environment object as part of the servers execution context</param>
        /// <returns>
        /// <para> Environment found: 1 </para>
        /// <para> Environment not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetEnvironment(out object environment)
        {
            // -1 means no extended provider is attached, as distinct from 0 for "provider has no
            // environment".
            environment = null;
            if (ExtendedDataProvider != null)
            {
                var retrieved = ExtendedDataProvider.GetEnvironment(out environment);
                return (retrieved) ? (short)1 : (short)0;
            }
            return -1;
        }


        /// <summary>
        /// Gets data from client
        /// </summary>
        /// <param name="dataId">ID of Data</param>
        /// <param name="info">Info</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetInfo(int dataId, out string info)
        {
            info = null;
            if (ExtendedDataProvider != null)
            {
                var retrieved = ExtendedDataProvider.GetInfo(dataId, out info);
                return (retrieved) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// The Objekt with the specified ID from IDvDiStrtOBManager-Interface
        /// </summary>
        /// <param name="objectId">Data ID</param>
        /// <returns>Objekt</returns>
        public object GetNextObject(int objectId)
        {
            if (ExtendedDataProvider != null)
                return ExtendedDataProvider.GetNextObject(objectId);

            // Without an extended provider this returns a boxed short -1, not null, so callers
            // receive an object either way.
            return (short)-1;
        }

        /// <summary>
        /// Retrieves string data from client
        /// </summary>
        /// <param name="dataId">ID of Data</param>
        /// <param name="data">data</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetOBBSTR(int dataId, out string data)
        {
            data = null;
            if (dataProvider != null)
            {
                return dataProvider.GetOBBSTR(dataId, out data) ? (short)1 : (short)0;
            }
            return -1;
        }


        /// <summary>
        /// Retrieves integer data from client
        /// </summary>
        /// <param name="dataId">ID of Data</param>
        /// <param name="data">data</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetOBLONG(int dataID, out int data)
        {
            // data stays -1 when no provider is attached; otherwise the provider sets it.
            data = -1;
            if (dataProvider != null)
            {
                return dataProvider.GetOBLONG(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// Retrieves short data from client
        /// </summary>
        /// <param name="dataId">ID of Data</param>
        /// <param name="data">data</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetOBSHORT(int dataID, out short data)
        {
            data = -1;
            if (dataProvider != null)
            {
                return dataProvider.GetOBSHORT(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// Gets the OB Type
        /// 
        /// </summary>
        /// <param name="typeOB">OB Type</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetOBTyp(out short typeOB)
        {
            typeOB = -1;
            if (dataProvider != null)
            {
                return dataProvider.GetOBTyp(out typeOB) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// Gets a start parameter from the client
        /// </summary>
        /// <param name="dataId">Data ID</param>
        /// <param name="data">Parameter dependent on the data ID</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetStartParam(int dataID, out object data)
        {
            data = null;
            if (dataProvider != null)
            {
                return dataProvider.GetStartParam(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// Gets a System data from the client
        /// </summary>
        /// <param name="dataId">Data ID</param>
        /// <param name="data">Parameter dependent on the data ID</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetSystemData(int dataID, out object data)
        {
            data = null;
            if (dataProvider != null)
            {
                return dataProvider.GetSystemData(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }

        /// <summary>
        /// Gets a system data string from the client
        /// </summary>
        /// <param name="dataId">Data ID</param>
        /// <param name="data">Parameter dependent on the data ID</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetSystemDataBSTR(int dataID, out string data)
        {
            data = null;
            if (dataProvider != null)
            {
                return dataProvider.GetSystemDataBSTR(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }


        /// <summary>
        /// Gets a system data integer from the client
        /// </summary>
        /// <param name="dataId">Data ID</param>
        /// <param name="data">Parameter dependent on the data ID</param>
        /// <returns>
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </returns>
        public short GetSystemDataLONG(int dataID, out int data)
        {
            data = -1;
            if (dataProvider != null)
            {
                return dataProvider.GetSystemDataLONG(dataID, out data) ? (short)1 : (short)0;
            }
            return -1;
        }


        public void SetInfo(int dataID, string info, ref short defined)
        {
            // Setting info is not supported; defined is always -1.
            defined = -1;
        }


        /// <summary>
        /// Sets string data in the client
        /// </summary>
        /// <param name="dataId">ID of data</param>
        /// <param name="data">Data</param>
        /// <param name="defined">
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </param>
        public void SetOBBSTR(int dataID, string data, ref short defined)
        {
            // Unlike the getters, a missing provider reports 0 rather than -1.
            if (dataProvider != null && dataProvider.SetOBBSTR(dataID, data))
            {
                defined = 1;
                return;
            }
            defined = 0;
        }

        /// <summary>
        /// Sets integer data in the client
        /// </summary>
        /// <param name="dataId">ID of data</param>
        /// <param name="data">Data</param>
        /// <param name="defined">
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </param>
        public void SetOBLONG(int dataID, int data, ref short defined)
        {
            if (dataProvider != null && dataProvider.SetOBLONG(dataID, data))
            {
                defined = 1;
                return;
            }
            defined = 0;
        }


        /// <summary>
        /// Sets short data in the client
        /// </summary>
        /// <param name="dataId">ID of data</param>
        /// <param name="data">Data</param>
        /// <param name="defined">
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </param>
        public void SetOBSHORT(int dataID, short data, ref short defined)
        {
            if (dataProvider != null && dataProvider.SetOBSHORT(dataID, data))
            {
                defined = 1;
                return;
            }
            defined = 0;
        }

        /// <summary>
        /// Sets the OB type in the client
        /// </summary>
        /// <param name="typeOB">Data</param>
        /// <param name="defined">
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </param>
        public void SetOBTyp(short typeOB, ref short defined)
        {
            if (dataProvider != null && dataProvider.SetOBTyp(typeOB))
            {
                defined = 1;
                return;
            }
            defined = 0;
        }


        /// <summary>
        /// Sets a command parameter in the client.
        /// The client can respond.
        /// </summary>
        /// <param name="dataId">ID of data</param>
        /// <param name="data">Parameter depending on the data ID</param>
        /// <param name="defined">
        /// <para> Data found: 1 </para>
        /// <para> Data not found: 0 </para>
        /// <para> Application error: -1 </para>
        /// </param>
        public void SetStartParam(int dataID, object data, ref short defined)
        {
            if (dataProvider != null && dataProvider.SetStartParam(dataID, data))
            {
                defined = 1;
                return;
            }
            defined = 0;
        }
        /// <summary>
        /// Informs the Client-Object
        /// </summary>
        /// <param name="functionId">Function ID</param>
        /// <returns>procedure successful: 1 (Procedure not successful: 0)</returns>
        public short InformClient(int functionId)
        {
            // Result is 1 if any of the steps below handled the notification.
            short ret = 0;
            // Function 1 means the server is closing the connection.
            if (functionId == 1) // client has to close connection
            {
                if (ProgramLinkServerClosed != null)
                {
                    ret = 1;
                    ProgramLinkServerClosed(this, new EventArgs());
                }
                // Must handle programlink server closing automatically?
                if (informClientHandler == null || !informClientHandler.HandlesServerClosed)
                {
                    ret = 1;
                    ProgramLinkActionHandler.TheProgramLinkActionHandler.BroadcastServerClosed(this);
                }
            }
            // The inform handler also sees function 1, after the event and the broadcast.
            if (informClientHandler != null && informClientHandler.InformClient(functionId))
                ret = 1;

            return ret;
        }

        /// <summary>
        /// For future applications
        /// </summary>
        /// <param name="functionId">For future applications</param>
        /// <returns>For future applications</returns>
        public short ProgramList(int functionId)
        {
            // Not implemented; always -1.
            return -1;
        }

        #endregion
    }
}
