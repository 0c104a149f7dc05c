/*
 * Wraps one grid export as a job for the export queue: the constructor stores the sheet
 * descriptions, target file, silent flag and the two managers, and Do hands them all to
 * WorkbookCreator.Export when the queue's worker thread reaches the job.
 */
using Torderel.Framework.Dataelements;
using Torderel.Framework.ResourceDataModel;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport.ExcelGridExport
{
    /// <summary>
    /// Job für Job-Queue.
    /// </summary>
    class GridExportJob : ExportQueueJob
    {
        private IEnumerable<SheetDescription> sheetDescriptions;
        private string fileName;
        private bool silentExport;
        /// <summary>
        /// Unlike the first three fields, the two managers have no properties, so they are fixed
        /// once the constructor runs.
        /// </summary>
        private IResourceDataManager resourceDataManager;
        private IDataelementManager dataelementManager;

        /// <summary>
        /// Sheetdescriptions
        /// </summary>
        public IEnumerable<SheetDescription> SheetDescriptions
        {
            get { return this.sheetDescriptions; }
            set { this.sheetDescriptions = value; }
        }

        /// <summary>
        /// Dateiname Excelexport
        /// </summary>
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }

        /// <summary>
        /// Export ohne Dialog
        /// </summary>
        public bool SilentExport
        {
            get { return this.silentExport; }
            set { this.silentExport = value; }
        }

        /// <summary>
        /// GridExportJob Konstruktor.
        /// </summary>
        /// <param name="sheetDescriptions">Sheetbeschreibungen zum exportieren.</param>
        /// <param name="fileName">Zieldatei.</param>
        /// <param name="silentExport">Heimlicher Export</param>
        /// <param name="dataelementManager">Dataelemente</param>
        /// <param name="resourceDataManager">RessourcenManager</param>
        public GridExportJob(IEnumerable<SheetDescription> sheetDescriptions, string fileName, bool silentExport, IDataelementManager dataelementManager, IResourceDataManager resourceDataManager)
        {
            this.sheetDescriptions = sheetDescriptions;
            this.fileName = fileName;
            this.silentExport = silentExport;
            this.resourceDataManager = resourceDataManager;
            this.dataelementManager = dataelementManager;
        }

        /// <summary>
        /// Explicit interface implementation, so Do can only be called through an ExportQueueJob
        /// reference. Returning false makes ExportQueue clear every job still waiting.
        /// </summary>
        bool ExportQueueJob.Do()
        {
            // Reads the public properties rather than the fields, so anything assigned to them
            // after construction and before the job runs is what gets exported.
            return WorkbookCreator.Export(this.SheetDescriptions, this.FileName, this.SilentExport, this.dataelementManager, this.resourceDataManager);
        }
    }
}
