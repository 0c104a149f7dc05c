using System;
using System.Collections.Generic;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Interface;
using System.Collections;
using Torderel.Irw.SystemComponents.Goal.Interface;
using System.Reflection;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Messages;
using Torderel.Framework;
using Torderel.Irw.SystemComponents.AppFrame.Interface;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    #region ExtendedChartExporter

    /// <summary>
    /// Export eines Diagramms nach Microsoft Excel
    /// </summary>
    public class ExtendedChartExporter : ISupportChartExport, IExtendedChartExporter
    {
        /// <summary>
        /// May be null. The resolve handler then finds no assembly and returns null.
        /// </summary>
        private IEnumerable<Assembly> m_PreloadedOfficeAssemblies;
        private AppDomain m_CurrentDomain;
        private string m_Caption;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="preloadedOfficeAssemblies">Die bereits geladenen Office-Assemblies.</param>
        public ExtendedChartExporter(IEnumerable<Assembly> preloadedOfficeAssemblies)
        {
            m_PreloadedOfficeAssemblies = preloadedOfficeAssemblies;
            m_CurrentDomain = AppDomain.CurrentDomain;
            // The handler is added to the whole AppDomain and is never removed, so this instance
            // stays alive and its handler stays active for as long as the domain does.
            m_CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            m_Caption = null;
        }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ExtendedChartExporter()
            : this(null)
        {
        }

        /// <summary>
        /// Returns a preloaded Office assembly whose full name matches the requested name, ignoring
        /// case. Returning null lets the normal lookup fail as usual.
        /// </summary>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (m_PreloadedOfficeAssemblies != null)
            {
                foreach (var assembly in m_PreloadedOfficeAssemblies)
                {
                    if (assembly.FullName.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == args.Name.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                    {
                        return assembly;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Exportiert ein Diagramm nach Excel.
        /// </summary>
        /// <param name="extendedChart">Das Diagramm.</param>
        /// <param name="fileName">Die Datei, in die exportiert werden soll.</param>
        /// <param name="silentExport">Gibt an, ob der Export ohne Rückfrage durchgeführt werden soll.</param>
        /// <param name="caption">Zu exportierender Caption.</param>
        /// <returns>true, wenn der Export durchgeführt wurde. false, wenn der Benutzer abgebrochen hat.</returns>
        public bool Export(ExtendedChart extendedChart, string fileName, bool silentExport, string caption)
        {
            m_Caption = caption;
            // Passes false for macrocodeAllowed, which is ignored. m_Caption is set first because
            // the overload below reads it.
            return Export(extendedChart.ChartDescription, fileName, silentExport, false);
        }

        /// <summary>
        /// Exportiert ein Diagramm nach Excel.
        /// </summary>
        /// <param name="description">Das XML des Diagramms.</param>
        /// <param name="fileName">Die Datei, in die exportiert werden soll.</param>
        /// <param name="silentExport">Gibt an, ob der Export ohne Rückfrage durchgeführt werden soll.</param>
        /// <param name="caption">Zu exportierender Caption.</param>
        /// <returns>true, wenn der Export durchgeführt wurde. false, wenn der Benutzer abgebrochen hat.</returns>
        public bool Export(string description, string fileName, bool silentExport, string caption)
        {
            // Stored in a field, so the caption stays in place for later calls through the
            // four-argument Export unless a caption-setting overload changes it.
            m_Caption = caption;
            return Export(description, fileName, silentExport, false);
        }

        #region Implementation of ISupportChartExport

        /// <summary>
        /// Gibt an, ob exportiert werden kann.
        /// </summary>
        /// <returns>true, wenn der Export möglich ist, sonst false</returns>
        public bool CanExport()
        {
            return ChartExport.SheetCreator.CanCreateSheet();
        }

        /// <summary>
        /// Führt den Export eines in XML beschriebenen Diagramms nach Microsoft Excel durch.
        /// </summary>
        /// <param name="chartDescription">Die Beschreibung des Diagramms als XML String.</param>
        /// <param name="fileName">Die Zieldatei.</param>
        /// <param name="silentExport">Gibt an, ob der Export ohne Rückfrage durchgeführt werden soll.</param>
        /// <param name="macrocodeAllowed">Wird nicht verwendet.</param>
        /// <returns>true, wenn der Export geklappt hat, sonst false.</returns>
        public bool Export(string chartDescription, string fileName, bool silentExport, bool macrocodeAllowed)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // Throws XmlException if the description is not well-formed XML, before any sheet is
            // created.
            doc.LoadXml(chartDescription);

            // The stored caption goes along, so it is whatever the last caption-setting call left,
            // or null.
            Torderel.Irw.SystemComponents.Goal.Business.ChartExport.SheetCreator sheetCreator = new ChartExport.SheetCreator(doc, fileName, silentExport, m_Caption);
            return sheetCreator.CreateSheet();
        }

        /// <summary>
        /// Gibt den Dateifilter für die Dateiauswahl eines SaveDialogs zurück
        /// </summary>
        /// <returns>Dateifilter</returns>
        public string FileDialogFilter
        {
            get { return "Microsoft Excel 2003/2007 (*.xls; *.xlsx)| *.xls; *.xlsx"; }
        }

        /// <summary>
        /// Gibt den Namen des Exportes zurück.
        /// </summary>
        public string Name
        {
            get { return "Microsoft Excel Export"; }
        }
        #endregion

    }
    #endregion

    #region ExtendedChartExportService

    /// <summary>
    /// Service für den Export von Diagrammen
    /// </summary>
    [Service(typeof(IExtendedChartExportService))]
    public class ExtendedChartExportService : IExtendedChartExportService
    {
        private ISpecificEnvironmentService m_EnvironmentService;

        /// <summary>
        /// Der Umgebungsservice, um die Office-Assemblies zu ermitteln.
        /// </summary>
        [ServiceDependency(Type = typeof(ISpecificEnvironmentService))]
        public ISpecificEnvironmentService EnvironmentService { get { return m_EnvironmentService; } set { m_EnvironmentService = value; } }

        /// <summary>
        /// Erzeugt einen Exporter.
        /// </summary>
        /// <returns>Der erzeugte Exporter.</returns>
        public IExtendedChartExporter CreateExporter()
        {
            // Each call creates a new exporter, and each exporter adds its own AssemblyResolve
            // handler to the AppDomain.
            return new ExtendedChartExporter(SharedUtility.LoadOfficeAssemblies(m_EnvironmentService));
        }
    }
    #endregion
}
