using System;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Validation;
using Torderel.Framework.Data;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.Kernel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Application.RWTelemodulPro.Workflow
{
    /// <summary>
    /// DataAccessSpecificWiproService für die Klassische Datenauswertung.
    /// <para />
    /// Daten- oder Rechenzentrum-seitige Logik zum Initialisieren von Connections und Prüfen deren Gültigkeit.
    /// <para />
    /// Funktionalität wird aktiviert, sobald der Service per [ServiceDependency] angefordert wird.
    /// </summary>
    [Service(typeof(IDataAccessSpecificService), AddOnDemand = true)]
    public class DataAccessSpecificWiproService : IDataAccessSpecificService
    {
        #region Services

        [SuppressMessage("Microsoft.CodeAnalysis.CSharp.Features", "CSHARP0169:Unused_field_declaration", Justification = "Services")]
        [ServiceDependency(Type = typeof(IValidationManager), Required = true)]
        public IValidationManager ValidationManager { get; set; }
        #endregion

        #region Members

        /// <summary>
        /// Shared by both checks, so a change made by one caller to this container is seen by every
        /// later caller.
        /// </summary>
        Torderel.Irw.Kernel.ServiceResultValueErrorContainerBase<bool> returnValue;
        #endregion

        #region Properties
        /// <summary>
        /// Standardisierte Rückgabe
        /// Wenn nicht initialisiert, wird ein Objekt mit Validationmanger und value = true erstellt
        /// </summary>
        private ServiceResultValueErrorContainerBase<bool> ReturnValue
        {
            get
            {
                // The container is created lazily on first use, so ValidationManager must already
                // be injected by then; every later call returns the same instance.
                if (this.returnValue == null)
                    this.returnValue = new ServiceResultValueErrorContainerBase<bool>(ValidationManager) { Value = true };
                return this.returnValue;
            }
        }

        #endregion
        #region Functions
        /// <summary>
        /// Prüfung der Datenbankversion; liefert stets die standardisierte Rückgabe mit value = true.
        /// </summary>
        /// <returns>Standardisierte Rückgabe mit value = true.</returns>
        public ServiceResultValueErrorContainerBase<bool> CheckDatabaseVersion(DatabaseInfo dbInfo, ITorderelSqlConnection connection)
        {
            // Every database version is reported as valid; both parameters are ignored, and null
            // is accepted.
            return ReturnValue;
        }

        /// <summary>
        /// Prüfung des Datapath; liefert stets die standardisierte Rückgabe mit value = true.
        /// </summary>
        public ServiceResultValueErrorContainerBase<bool> CheckDatapathExists(DatabaseInfo dbInfo)
        {
            // Every data path is reported as existing, including a null dbInfo, and the result is
            // the same shared container as in CheckDatabaseVersion.
            return ReturnValue;
        }        
        #endregion
    }
    class TraceCategories
    {
        /// <summary>
        /// Category name is the namespace of this class, fixed once when the type is first used.
        /// </summary>
        public static string Default = typeof(TraceCategories).Namespace;
    }
}
