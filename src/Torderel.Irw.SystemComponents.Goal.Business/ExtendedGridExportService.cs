using Torderel.Framework.Dataelements;
using Torderel.Framework.Messages;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Goal.Interface;
using System;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    #region ExtendedGridExportService

    /// <summary>
    /// Service für den Export von Strukturen
    /// </summary>
    [Service(typeof(IExtendedGridExportService))]
    public class ExtendedGridExportService : IExtendedGridExportService, IDisposable
    {
        private ISpecificEnvironmentService m_EnvironmentService;
        private IDataelementManager m_DataelementManager;
        private IResourceDataManager m_ResourceDataManager;
        private IMessageManager m_MessageManager;
        private IPlugInManager m_PlugInManager;

        /// <summary>
        /// Never assigned here, so CanUseContract always returns false.
        /// </summary>
        private static bool bUseContract;

        [ServiceDependency(Type = typeof(Torderel.Framework.WorkItemModel.WorkItem))]
        public Torderel.Framework.WorkItemModel.WorkItem WorkItem { get; set; }

        /// <summary>
        /// Gibt den MessageManager zur Ausgabe von Messageboxen zurück/fest.
        /// </summary>
        [ServiceDependency(Type = typeof(Torderel.Framework.Messages.IMessageManager))]
        public Torderel.Framework.Messages.IMessageManager MessageManager { get { return m_MessageManager; } set { m_MessageManager = value; } }

        /// <summary>
        /// Der Umgebungsservice, um die Office-Assemblies zu ermitteln.
        /// </summary>
        [ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
        public ISpecificEnvironmentService EnvironmentService { get { return m_EnvironmentService; } set { m_EnvironmentService = value; } }

        /// <summary>
        /// Dataelement Manager der A+L Umgebung
        /// </summary>
        [ServiceDependency(Type = typeof(IDataelementManager))]
        public IDataelementManager DataelementManager { get { return m_DataelementManager; } set { m_DataelementManager = value; } }

        /// <summary>
        /// Der Ressource Daten Manager der A+L Umgebung
        /// </summary>
        [ServiceDependency(Type = typeof(IResourceDataManager))]
        public IResourceDataManager ResourceDataManager { get { return m_ResourceDataManager; } set { m_ResourceDataManager = value; } }

        /// <summary>
        /// Der PlugInManager der A+L Umgebung
        /// </summary>
        [ServiceDependency(Type = typeof(IPlugInManager))]
        public IPlugInManager PlugInManager { get { return m_PlugInManager; } set { m_PlugInManager = value; } }

        /// <summary>
        /// Created once on first use and shared by all callers, so they share one queue and one
        /// Finished property.
        /// </summary>
        private ExtendedGridExporter GridExporter;
        
        /// <summary>
        /// Erzeugt einen Exporter.
        /// </summary>
        /// <returns>Der erzeugte Exporter.</returns>
        public IExtendedGridExporter CreateExporter()
        {
            // Not synchronized, so two callers racing here on different threads can each create an
            // exporter with its own thread.
            if (GridExporter == null)
                GridExporter = ExtendedGridExporter.CreateInstance(SharedUtility.LoadOfficeAssemblies(m_EnvironmentService), m_DataelementManager, m_ResourceDataManager, m_MessageManager);
            return GridExporter;
        }

        internal static bool CanUseContract()
        {
            return bUseContract;
        }


        #region IDisposable Members

        /// <summary>
        /// Der Bereinigungscode für alle Business-Daten für den Service.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt den erzeugten Exporter frei, wenn <paramref name="disposing"/> <see langword="true"/> ist.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (GridExporter != null)
                {
                    // The exporter is not set to null, so CreateExporter would return the disposed
                    // instance, whose queue no longer runs jobs.
                    GridExporter.Dispose();
                }
            }
        }
        #endregion
    }
    #endregion



}
