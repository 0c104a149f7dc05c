namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// This interface describes a data provider, which encapsulates a data source containing extended information about a client.
    /// </summary>
    public interface IExtendeddataProvider
    {
        /// <summary>
        /// Gets the environment.
        /// Hint: This method GetEnvironment is used to request the complete client runtime environment that is set and used in the current session. 
        /// Please NOTE the correct interface definition of the method GetEnvironment() in the ProgramLink driver interface.
        /// </summary>
        /// <param name="outEnvironment">The out environment.</param>
        /// <returns><c>true</c> on success; otherwise<c>false</c></returns>
        bool GetEnvironment(out object outEnvironment);

        /// <summary>
        /// Gets the info.
        /// Hint: The GetInfo method is used to query information about the client at runtime with a generic interface. The ID_ constant is used as switch information.
        /// </summary>
        /// <param name="dataId">The data id.</param>
        /// <param name="info">The info.</param>
        /// <returns><c>true</c> on success; otherwise<c>false</c></returns>
        bool GetInfo(int dataId, out string info);

        /// <summary>
        /// Gets the next object. The client may query an exposed object of a server EVENT callback .
        /// Hint: The GetNextObject method is used to query an exposed object of a target DLL.
        /// </summary>
        /// <param name="objectId">The object id.</param>
        /// <returns>The propery object.</returns>
        object GetNextObject(int objectId);
    }
}
