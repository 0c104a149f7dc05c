using System;
using System.Globalization;
using System.Xml;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Irw.SystemComponents.Data.DataAccess;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Reports.Interface;

namespace PrintHost
{
    /// <summary>
    /// The reports' archive: the report packages of a client kept in the accounting program's database (u_irw_ReportPackage
    /// of Irw on the server that TorderelSqlServer or TORDEREL_SQLSERVER names) through the report server, as a program
    /// of the product line keeps its edited reports: the host registers its data components (metadata, data access,
    /// environment) under its name as every program of the product line does for its database, saves the report of its
    /// archive for the client's year, loads it back, and opens the reports' diagnostics window, whose package page
    /// lists the packages of the database.
    /// </summary>
    public static class Archiv
    {
        /// <summary>The name the host's data components are registered under (the specific service component of its contexts).</summary>
        public const string Component = "PrintHost";

        /// <summary>Saves and loads the report's package of the client (consultant, client, fiscal year begin); returns the client's context.</summary>
        public static Context Run(WorkItem workItem, string href, string berater, string mandant, string wj)
        {
            Context context = Mandant(workItem, berater, mandant, wj);
            string[] names = href.Split('/');
            IReportServer reportServer = workItem.Services.Get<IReportServer>();
            const BestandsContext Bestand = BestandsContext.Mandant | BestandsContext.Jahr;
            // The report under a Reports node, as the reports' print work item (PrintNowWorkItem) saves an edited report.
            var reports = new XmlDocument();
            reports.AppendChild(reports.CreateElement("Reports")).CreateNavigator().AppendChild(reportServer.GetReportNavigable(names[0], names[1]).CreateNavigator().SelectSingleNode("Report"));
            Console.WriteLine("SaveReports({0}, {1}/{2}/{3}) = {4}", href, berater, mandant, wj,
                reportServer.SaveReports(context, names[0], names[1], reports, Bestand)?.Value);
            foreach (IReportPackage package in reportServer.LoadReports(context, names[0], names[1], Bestand).Value)
            {
                Console.WriteLine("  Paket {0}/{1}: MdtId {2}, WJ {3}, Version {4}-{5}, {6:yyyy-MM-dd HH:mm}, {7} Zeichen", package.Application, package.Name,
                    package.MdtId, package.WJ, package.InsVersion, package.DelVersion, package.DateChanged, package.Data.Length);

                // Its reports as the print work item reads them back (/Reports/Report, found by their GUID).
                var data = new XmlDocument();
                data.LoadXml(package.Data);
                foreach (XmlElement report in data.SelectNodes("/Reports/Report"))
                {
                    Console.WriteLine("    Report {0} ({1})", report.GetAttribute("Name"), report.GetAttribute("GUID"));
                }
            }

            return context;
        }

        /// <summary>
        /// The context of the client (consultant, client, fiscal year begin) in the host's database: registers the host's data
        /// components under its name once, as every program of the product line does for its database. An unknown client
        /// (MdtId 0) is refused.
        /// </summary>
        public static Context Mandant(WorkItem workItem, string berater, string mandant, string wj)
        {
            var manager = workItem.RootWorkItem.Services.Get<ISpecificImplementationManager>();
            if (!manager.ExistsInstance(new SpecificImplementationIdentifier(Component, typeof(IMetaDataSpecificService))))
            {
                manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(ISpecificEnvironmentService)), workItem.RootWorkItem.Services.Get<ISpecificEnvironmentService>());
                manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(IMetaDataSpecificService)), workItem.RootWorkItem.Items.AddNew<ArchivMetaDataService>());
                manager.RegisterInstance(new SpecificImplementationIdentifier(Component, typeof(IDataAccessSpecificService)), workItem.RootWorkItem.Items.AddNew<DataAccessSpecificBase>());
            }

            var context = new Context(Component)
            {
                Datapath = workItem.RootWorkItem.Services.Get<ISpecificEnvironmentService>().GetCurrentDataPath(),
                Consult = int.Parse(berater, CultureInfo.InvariantCulture),
                Client = int.Parse(mandant, CultureInfo.InvariantCulture),
                WjBegin = int.Parse(wj, CultureInfo.InvariantCulture)
            };
            context.MdtId = workItem.Services.Get<IDataAccessService>().GetMdtId(context.DatabaseInfo, context.Consult, context.Client, 0);
            if (context.MdtId == 0)
            {
                throw new FormatException("Mandant " + context.Consult + "/" + context.Client + " unbekannt");
            }

            return context;
        }
    }

    /// <summary>The metadata of the host's database, read from its catalog.</summary>
    public sealed class ArchivMetaDataService : MetaDataServiceBase
    {
        [InjectionConstructor]
        public ArchivMetaDataService([ServiceDependency] WorkItem workItem)
            : base(workItem, Archiv.Component)
        {
        }
    }
}
