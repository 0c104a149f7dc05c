namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// This interface describes a data provider, which encapsulates a data source containing information about a client.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Gets a bstr with an specific ID stored by the client.
        /// Hint : The GetOBBSTR method is used to query a variable (String) of a target DLL to which the client has sent data with SetOBBSTR(...).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetOBBSTR(int id, out string data);

        /// <summary>
        /// Gets a long with an specific ID stored by the client.
        /// Hint : The GetOBLONG method is used to query a variable (LONG) of a target DLL to which the client has sent data with SetOBLONG(...).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetOBLONG(int id, out int data);

        /// <summary>
        /// Gets a short with an specific ID stored by the client.
        /// Hint : The GetOBSHORT method is used to query a variable (SHORT) of a target DLL to which the client has sent data with SetOBSHORT(...).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetOBSHORT(int id, out short data);

        /// <summary>
        /// Gets the start type. One parameter is read from the client: the type of client. If the client is launched by the ProgramLink, ID_SK_DIRECTXCHANGE_MIT is returned, otherwise ID_SK_DIRECTXCHANGE_OHNE is returned.
        /// Hint : The GetOBTyp method is used at start time by the program link client (supply program) to determine, if the target program was launched via ProgramLink or in a normal way.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetOBTyp(out short data);

        /// <summary>
        /// Gets a object with an specific ID stored by the client.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetStartParam(int id, out object data);

        /// <summary>
        /// Gets the system data in BSTR format.
        /// Hint: This method GetSystemDataBSTR is used to query administrative client data in BSTR format.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetSystemDataBSTR(int id, out string data);

        /// <summary>
        /// Gets the system data in LONG format.
        /// Hint : This method GetSystemDataLONG is used to query administrative client data in LONG format.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetSystemDataLONG(int id, out int data);

        /// <summary>
        /// Gets the system data.
        /// Hint : This method GetSystemData is used to query administrative client data in VariantType format.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool GetSystemData(int id, out object data);

        /// <summary>
        /// Sets the open bank.
        /// Hint : The GetOBBSTR method is used to store a variable (String) of a target DLL to which the client wants to send data. The recieving program can query the data by using the GetOBBSTR(...) method.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool SetOBBSTR(int id, string data);

        /// <summary>
        /// Sets the open bank.
        /// Hint : The SetOBLONG method is used to store a variable (LONG) of a target DLL to which the client wants to send data. The recieving program can query the data by using the GetOBLONG(...) method.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool SetOBLONG(int id, int data);

        /// <summary>
        /// Sets the open bank.
        /// Hint : The SetOBSHORT method is used to store a variable (SHORT) of a target DLL to which the client wants to send data. The recieving program can query the data by using the GetOBSHORT(...) method.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool SetOBSHORT(int id, short data);

        /// <summary>
        /// Sets the OBTyp.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool SetOBTyp(short data);

        /// <summary>
        /// Sets the start parameter with the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="data">The data.</param>
        /// <returns>
        /// <c>true</c> on success; otherwise<c>false</c>.
        /// </returns>
        bool SetStartParam(int id, object data);
    }
}
