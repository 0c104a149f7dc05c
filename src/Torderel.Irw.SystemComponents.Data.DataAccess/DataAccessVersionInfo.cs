using System;

using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    /// <summary>
    /// A Container class for version information.
    /// </summary>
   internal class DataAccessVersionInfo
    {
        #region Fields

        /// <summary>
        /// Set only through the constructor. A default-constructed instance keeps the default
        /// VersionType and a null value.
        /// </summary>
        private VersionType versionType;
        private Object versionValue;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DataAccessVersionInfo()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataAccessVersionInfo"/> class.
        /// </summary>
        /// <param name="versionType">Type of the version.</param>
        /// <param name="versionValue">The version value.</param>
        public DataAccessVersionInfo(VersionType versionType, Object versionValue)
            : this()
        {
            this.versionType = versionType;
            this.versionValue = versionValue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type of the version.
        /// </summary>
        /// <value>The type of the version.</value>
        public VersionType VersionType
        {
            get { return this.versionType; }
        }

        /// <summary>
        /// Gets the version value.
        /// </summary>
        /// <value>The version value.</value>
        public Object VersionValue
        {
            get { return this.versionValue; }
        }

        #endregion
    }
}
