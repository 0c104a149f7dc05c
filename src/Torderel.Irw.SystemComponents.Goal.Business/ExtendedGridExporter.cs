using System;
using System.Collections.Generic;
using Torderel.Framework.Windows.Controls;
using Torderel.Irw.SystemComponents.Goal.Interface;
using Torderel.Irw.SystemComponents.Goal.Business.GridExport;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.Messages;
using System.Windows.Forms;
using System.Reflection;

namespace Torderel.Irw.SystemComponents.Goal.Business
{
    #region ExtendedGridExporter

    /// <summary>
    /// Exporter für ein ExtendedGrid.
    /// </summary>
    public sealed class ExtendedGridExporter : IExtendedGridExporter, IDisposable
    {
        #region member
        private IEnumerable<Assembly> m_PreloadedOfficeAssemblies;
        private AppDomain m_CurrentDomain;
        private IDataelementManager m_DataelementManager;
        private IResourceDataManager m_ResourceDataManager;
        private IMessageManager m_MessageManager;
        /// <summary>
        /// Created in the constructor, so every exporter starts its own worker thread. Dispose is
        /// what stops that thread.
        /// </summary>
        private ExportQueue m_ExportQueue;
        #endregion

        /// <summary>
        /// Private; instances are made through CreateInstance.
        /// </summary>
        private ExtendedGridExporter(IEnumerable<Assembly> preloadedOfficeAssemblies, IDataelementManager dataelementManager, IResourceDataManager resourceDataManager, IMessageManager messageManager)
        {
            m_PreloadedOfficeAssemblies = preloadedOfficeAssemblies;
            m_DataelementManager = dataelementManager;
            m_ResourceDataManager = resourceDataManager;
            m_MessageManager = messageManager;
            m_CurrentDomain = AppDomain.CurrentDomain;
            // Added to the AppDomain and never removed in Dispose.
            m_CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
            m_ExportQueue = new ExportQueue();
           
        }
        /// <summary>
        /// Methode die nach Abarbeitung aller Jobs in der Warteschlange aufgerufen wird.
        /// </summary>
        public System.Action Finished
        {
            get;
            set;
        }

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


            
        internal static ExtendedGridExporter CreateInstance(IEnumerable<Assembly> preloadedOfficeAssemblies, IDataelementManager dataelementManager, IResourceDataManager resourceDataManager, IMessageManager messageManager)
        {
            return new ExtendedGridExporter(preloadedOfficeAssemblies, dataelementManager, resourceDataManager, messageManager);
        }

        #region IExtendedGridExporter

        /// <summary>
        /// Führt den Export eines Grids nach Microsoft Excel durch.
        /// </summary>
        /// <param name="extendedGrid">The extended grid.</param>
        /// <param name="fileName">Die Zieldatei.</param>
        /// <param name="silentExport">Wenn der Wert auf true gesetzt ist wird keine
        /// Rückfrage bzgl. des Überschreibens der Datei gestellt, sonder einfach
        /// überschrieben.</param>
        public void Export(ExtendedGrid extendedGrid, string fileName, bool silentExport)
        {
            // A null caption is passed for the single sheet.
            Export(new SheetInfo[] { new SheetInfo(null, extendedGrid) }, fileName, silentExport);
        }

        /// <summary>
        /// Führt den Export mehrerer Grids in je ein Tabellenblatt nach Microsoft Excel durch.
        /// </summary>
        /// <param name="sheetInfos">Eine Sammlung von Blattbeschreibungen.</param>
        /// <param name="fileName">Die Zieldatei.</param>
        /// <param name="silentExport">Wenn der Wert auf true gesetzt ist wird keine
        /// Rückfrage bzgl. des Überschreibens der Datei gestellt, sonder einfach
        /// überschrieben.</param>
        public void Export(IEnumerable<SheetInfo> sheetInfos, string fileName, bool silentExport)
        {
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            bool result = true;
            try
            {
                // result turns false when some grid did not fit completely. The user is then asked
                // whether to continue with partial data.
                IEnumerable<SheetDescription> sheetDescriptions = CreateSheetDescriptions(sheetInfos, ref result);

                if (!result)
                {
                    MessageResult r = m_MessageManager.Show<MessageResult>("Torderel.Irw.Basis.44039", new object[0]);
                    if (r == MessageResult.No)
                    {
                        return;
                    }
                }

                Torderel.Irw.SystemComponents.Goal.Business.GridExport.ExcelGridExport.GridExportJob job = new Torderel.Irw.SystemComponents.Goal.Business.GridExport.ExcelGridExport.GridExportJob(sheetDescriptions, fileName, silentExport, m_DataelementManager, m_ResourceDataManager);
                // Finished is copied to the queue for each export, so changing Finished takes
                // effect from the next Export call.
                m_ExportQueue.Finished = Finished;
                m_ExportQueue.EnqueueTask(job);
            }
            finally
            {
                // The wait cursor only covers building the descriptions. It is reset as soon as
                // the job is queued, while the background export may still be running.
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Exportiert businessObjects in ein Tabellenblatt.
        /// </summary>
        /// <param name="businessObjects">Die zu exportierenden Geschäftsobjekte.</param>
        /// <param name="fileName">Die zu exportierende Datei.</param>
        /// <param name="silentExport">Wenn der Wert auf true gesetzt ist wird keine
        /// Rückfrage bzgl. des Überschreibens der Datei gestellt, sonder einfach
        /// überschrieben.</param>
        public void Export(IEnumerable businessObjects, string fileName, bool silentExport)
        {
            Export(new SheetInfo[] { new SheetInfo(null, businessObjects) }, fileName, silentExport);
        }

        /// <summary>
        /// Möglicher Rückgabewert der Dateiendung.
        /// <remarks>Wird kein Wert zurückgeliefert, wird der Standardwert für Excel - also xls - eingesetzt.
        /// Ein beliebiger Wert ist ebenfalls möglich.</remarks>
        /// </summary>
        /// <returns>Die zu verwendende Dateiendung.</returns>
        public string GetDefaultFileExtension()
        {
            return Torderel.Irw.SystemComponents.Goal.Business.GridExport.WorkbookCreator.GetDefaultFileExtension();
        }

        /// <summary>
        /// Gibt an, ob mit diesem Exporter exportiert werden kann.
        /// <remarks>Es wird geprüft, ob Excel installiert ist.</remarks>
        /// </summary>
        /// <returns>true, wenn ein Export durchgeführt werden kann, sonst false</returns>
        public bool CanExport()
        {
            return Torderel.Irw.SystemComponents.Goal.Business.GridExport.WorkbookCreator.CanExport();
        }

        /// <summary>
        /// Gibt eine Beschreibung des extendedGrid im XML Format zurück. 
        /// </summary>
        /// <param name="caption">Beschriftungsname des Objektes</param>
        /// <param name="extendedGrid">Inhalt des Grids</param>
        /// <returns></returns>
        public XmlDocument GetDescriptionFromGrid(string caption, ExtendedGrid extendedGrid)
        {
            GridWriter writer = new GridWriter(extendedGrid,true, caption, m_DataelementManager, m_ResourceDataManager, System.Globalization.CultureInfo.CurrentCulture);
            return writer.GetDescription();
        }

        /// <summary>
        /// Gibt eine Beschreibung der Businessobjects im XML Format zurück
        /// </summary>
        /// <param name="caption">Beschriftungsname der Businessobjects</param>
        /// <param name="businessObjects">Inhalt</param>
        /// <param name="propertyDescriptors">Beschreibung der Zellen</param>
        /// <returns>Gibt eine Beschreibung des extendedGrid im XML Format zurück</returns>
        public XmlDocument GetDescriptionFromBusinessObjects(string caption, IEnumerable businessObjects, IEnumerable<PropertyDescriptor> propertyDescriptors)
        {
            BusinessObjectsWriter writer = new BusinessObjectsWriter(new BusinessObjectsInfo(caption, businessObjects, propertyDescriptors), m_DataelementManager, m_ResourceDataManager, System.Globalization.CultureInfo.CurrentCulture);
            return writer.GetDescription();
        }


        /// <summary>
        /// Führt den Export von bis zu Business Objects in Tabellenblätter  nach Microsoft Excel durch
        /// </summary>
        /// <param name="businessObjects"></param>
        /// <param name="vorlagefile">Die Vorlagendatei für das Factsheet.d</param>
        /// <param name="fileName"> Die Zieldatei</param>
        /// <param name="silentExport">Wenn der Wert auf true gesetzt ist wird keine
        /// Rückfrage bzgl. des Überschreibens der Datei gestellt, sonder einfach
        /// überschrieben.</param>
        /// <param name="StartPosData">Die Spaltennummer wo in der Excelvorlage die Daten eingetragen werden sollen.</param>
        /// <param name="ContextHeader">Der Headertext in der Excelvorlage für das Factsheet.</param>

        public void Export(IEnumerable businessObjects, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader)
        {
            bool result = true;

            // When the version cannot be found, sheetDescriptions is null and result stays true,
            // so null is passed on without a prompt.
            IEnumerable<SheetDescription> sheetDescriptions = CreateSheetDescriptions(new SheetInfo[] { new SheetInfo(null, businessObjects) }, ref result);

            if (!result)
            {
                MessageResult r = m_MessageManager.Show<MessageResult>("Torderel.Irw.Basis.44039", new object[0]);
                if (r == MessageResult.No)
                {
                    return;
                }
            }

            WorkbookCreator.ExportWithVorlage(sheetDescriptions, vorlagefile, fileName, silentExport, StartPosData, ContextHeader, m_DataelementManager, m_ResourceDataManager);

        }

        /// <summary>
        /// Führt den Export von bis zu Business Objects in Tabellenblätter  nach Microsoft Excel durch
        /// </summary>
        /// <param name="sheetInfos">Eine Sammlung von Blattbeschreibungen.</param>
        /// <param name="vorlagefile">Die Vorlagendatei für das Factsheet.d</param>
        /// <param name="fileName"> Die Zieldatei</param>
        /// <param name="silentExport">Wenn der Wert auf true gesetzt ist wird keine
        /// Rückfrage bzgl. des Überschreibens der Datei gestellt, sonder einfach
        /// überschrieben.</param>
        /// <param name="StartPosData">Die Spaltennummer wo in der Excelvorlage die Daten eingetragen werden sollen.</param>
        /// <param name="ContextHeader">Der Headertext in der Excelvorlage für das Factsheet.</param>
        public void Export(IEnumerable<SheetInfo> sheetInfos, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader)
        {
            bool result = true;

            IEnumerable<SheetDescription> sheetDescriptions = CreateSheetDescriptions(sheetInfos, ref result);

            if (!result)
            {
                MessageResult r = m_MessageManager.Show<MessageResult>("Torderel.Irw.Basis.44039", new object[0]);
                if (r == MessageResult.No)
                {
                    return;
                }
            }

            WorkbookCreator.ExportWithVorlage(sheetDescriptions, vorlagefile, fileName, silentExport, StartPosData, ContextHeader, m_DataelementManager, m_ResourceDataManager);

        }

        /// <summary>
        /// Turns each SheetInfo into a SheetDescription and checks its rows against the sheet's row
        /// limit. Returns null, leaving result true, when no row is available at all. Sets result
        /// to false when some sheet was cut off. The same limit applies to each sheet separately;
        /// it is not a total across sheets.
        /// </summary>
        private IEnumerable<SheetDescription> CreateSheetDescriptions(IEnumerable<SheetInfo> sheetInfos, ref bool result)
        {
            result = true;

            List<SheetDescription> sheetDescriptions = new List<SheetDescription>();

            // Gesamtanzahl verfügbarer Datenzeilen ermitteln
            int rowLeft = ExcelHelper.GetMaxRows(0);
            if (rowLeft == 0)
            {
                return null;
            }
            foreach (var sheetInfo in sheetInfos)
            {
                IEnumerable<XmlDocument> allGrids = sheetInfo.GridsAsXmlDocument;
                if (allGrids == null)
                {
                    // No prebuilt documents are given, so they are built from strings, from
                    // business objects, or from grids, checked in that order.
                    List<XmlDocument> gridList = new List<XmlDocument>();
                    allGrids = gridList;
                    IEnumerable<string> allGridsAsString = sheetInfo.GridsAsString;
                    if (allGridsAsString != null)
                    {
                        int i = 0;
                        foreach (var gridAsString in allGridsAsString)
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.LoadXml(gridAsString);
                            gridList.Add(doc);
                            // The grid that overflows has already been added, so it is still
                            // exported. Only the grids after it are dropped. Spacer rows count
                            // after the check, so, for example, a limit of 100 with grids of 60
                            // and 40 and 2 spacer rows fails on the second grid (60 + 2 + 40 =
                            // 102).
                            i += GetRowCount(doc);
                            // Nachdem das aktuelle Grid verarbeitet wurde das Tabellenblatt als der aktuellen Grid entsprechend voll betrachten.
                            if (i > rowLeft)
                            {
                                sheetInfo.Result = false;
                                break;
                            }
                            i += sheetInfo.RowsRowsBetweenGrids;
                        }
                    }
                    else
                    {
                        IEnumerable<BusinessObjectsInfo> allGridsAsBusinessObjects = sheetInfo.GridsAsBusinessObjects;
                        if (allGridsAsBusinessObjects != null)
                        {
                            // On-demand business objects are not turned into documents here and
                            // their rows are not counted, so no limit check is done for them.
                            if (!sheetInfo.BusinessObjectsOnDemand)
                            {
                                foreach (var businessObjectsInfo in allGridsAsBusinessObjects)
                                {
                                    var writer = new BusinessObjectsWriter(businessObjectsInfo, m_DataelementManager, m_ResourceDataManager, System.Globalization.CultureInfo.CurrentCulture);
                                    XmlDocument gridDocument = writer.GetDescription();
                                    gridList.Add(gridDocument);
                                    // Here the row check is left to the writer, and its Result
                                    // marks a cut-off sheet.
                                    sheetInfo.Result = writer.Result;
                                    if (!writer.Result)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (sheetInfo.ExtendedGrids != null)
                            {
                                foreach (var extendedGrid in sheetInfo.ExtendedGrids)
                                {

                                    var writer = new GridWriter(extendedGrid.Grid,true, extendedGrid.Caption, m_DataelementManager, m_ResourceDataManager, System.Globalization.CultureInfo.CurrentCulture);
                                    writer.SetExportedColumns(extendedGrid.ExportedColumns);
                                    XmlDocument gridDocument = writer.GetDescription();
                                    gridList.Add(gridDocument);
                                    sheetInfo.Result = writer.Result;
                                    if (!writer.Result)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With prebuilt documents, one overflow stops the whole export with a message
                    // and returns null. Spacer rows are not counted here.
                    int i = 0;
                    foreach (var grid in allGrids)
                    {
                        i += GetRowCount(grid);
                        if (i > rowLeft)
                        {
                            // Nachdem das aktuelle Grid verarbeitet wurde das Tabellenblatt als der aktuellen Grid entsprechend voll betrachten.
                            m_MessageManager.Show<MessageResult>("Torderel.Irw.Basis.44040", new object[0]);
                            sheetInfo.Result = false;
                            // Returns null, while result keeps its earlier value and may still be
                            // true.
                            return null;
                        }
                    }
                }

                SheetDescription description = null;
                if (sheetInfo.BusinessObjectsOnDemand)
                {
                    // Deferred business objects are passed through unbuilt.
                    description = new SheetDescription(sheetInfo.Caption, sheetInfo.RowsRowsBetweenGrids, sheetInfo.GridsAsBusinessObjects);
                }
                else
                {
                    if (sheetInfo.OnRepeatObject != null)
                    {
                        description = new SheetDescription(sheetInfo.Caption, sheetInfo.RowsRowsBetweenGrids, sheetInfo.OnRepeatObject);
                    }
                    else
                    {
                        // Copies the grids, so the lazy sequence is built only once.
                        description = new SheetDescription(sheetInfo.Caption, sheetInfo.RowsRowsBetweenGrids, new List<XmlDocument>(allGrids));
                    }
                }
                description.OverwriteExistingSheet = sheetInfo.OverwriteExistingSheet;
                // StartColumn and StartRow are set only when given, so the description's own
                // defaults otherwise stay in place.
                if (sheetInfo.StartColumn != null)
                {
                    description.StartColumn = sheetInfo.StartColumn;
                }
                if (sheetInfo.StartRow != null)
                {
                    description.StartRow = sheetInfo.StartRow;
                }
                sheetDescriptions.Add(description);

                // One cut-off sheet is enough to mark the whole export as partial. Later sheets
                // cannot set it back to true.
                if (!sheetInfo.Result)
                {
                    result = sheetInfo.Result;
                }
            }
            return sheetDescriptions;
        }

        /// <summary>
        /// Rows the grid takes on the sheet: 1 for a caption, plus every Row element, plus one
        /// header row for each Rows element whose band shows headers. Example: a caption, 10 Row
        /// elements and 2 Rows elements in a header band give 13. Throws if Sheet or Sheet/Bands is
        /// missing.
        /// </summary>
        private int GetRowCount(XmlDocument xmlDoc)
        {
            int rowCount = 0;

            XmlElement sheet = (XmlElement)xmlDoc.SelectSingleNode("./Sheet");
            if (sheet.HasAttribute("caption"))
            {
                rowCount = rowCount + 1;
            }

            XmlNodeList rowsNode = xmlDoc.SelectNodes("//Row");
            rowCount = rowCount + rowsNode.Count;

            XmlElement bands = (XmlElement)xmlDoc.SelectSingleNode("./Sheet/Bands");
            XmlNodeList bandsNode = bands.SelectNodes("./Band");

            List<string> bandsWithHeaderVisible = new List<string>();
            foreach (XmlElement bandNode in bandsNode)
            {
                string headersVisible = bandNode.GetAttribute("headersVisible");
                if (!string.IsNullOrEmpty(headersVisible))
                {
                    // Compared with "True" exactly as bool.TrueString spells it, so "true" does
                    // not count.
                    if (headersVisible == System.Boolean.TrueString)
                    {
                        string bandIndex = bandNode.GetAttribute("bandIndex");
                        if (!string.IsNullOrEmpty(bandIndex))
                        {
                            bandsWithHeaderVisible.Add(bandIndex);
                        }
                    }
                }
            }

            foreach (string bandIndex in bandsWithHeaderVisible)
            {
                // bandIndex is put into the XPath as it is. A value that contains a quote makes
                // the query invalid.
                XmlNodeList headersNodeList = xmlDoc.SelectNodes("//Rows[@bandIndex='" + bandIndex + "']");
                rowCount = rowCount + headersNodeList.Count;
            }

            return rowCount;
        }

        /// <summary>
        /// Beendet die Export-Warteschlange.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Ends the queue after the jobs already waiting, without waiting for it, so exports
            // may still be running after Dispose returns.
            if (disposing)
            {
                if (m_ExportQueue != null)
                {
                    m_ExportQueue.EndQueue();
                }
                Finished = null;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Bereinigungsmethode
        /// </summary>
        public void Dispose()
        {
            // Der benutzerdefinierte Bereinigungscode wird in der Dispose(bool disposing)-Methode platziert. 
            // Setzen Sie disposing auf true.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
    #endregion
}
