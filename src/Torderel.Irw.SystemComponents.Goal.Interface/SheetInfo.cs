/*
 * Holds a caption, a row gap between grids and one content source for a sheet: ExtendedGridInfo
 * items, BusinessObjectsInfo items, XmlDocument descriptions, strings, or a RepeatObjectDelegate.
 * The chosen constructor decides which source is filled, and every other source property returns
 * null, so a consumer must test them for null to find the content. StartColumn, StartRow, the
 * overwrite flag and BusinessObjectsOnDemand are extra settings that no constructor enforces.
 * Result is a read-write flag that starts true.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    /// <summary>
    /// Infos für ein Sheet im Exceldokument
    /// </summary>
    public class SheetInfo
    {
        /// <summary>
        /// These readonly fields are fixed by the constructor, and no constructor fills more than
        /// one of the four collection fields.
        /// </summary>
        readonly string m_Caption;
        private readonly int m_RowsBetweenGrids;
        private readonly IEnumerable<ExtendedGridInfo> m_ExtendedGrids;
        private readonly IEnumerable<XmlDocument> m_GridsAsXmlDocument;
        private readonly IEnumerable<string> m_GridsAsString;
        private readonly IEnumerable<BusinessObjectsInfo> m_GridsAsBusinessObjects;

        /// <summary>
        /// Defaults to false and becomes true only through a constructor's bool argument or the
        /// public setter.
        /// </summary>
        private bool overwriteExistingSheet;
        public bool OverwriteExistingSheet { get { return overwriteExistingSheet; } set { overwriteExistingSheet = value; } }

        /// <summary>
        /// Constructors without an overwrite argument leave the flag false, whether or not they
        /// assign it explicitly.
        /// </summary>
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<ExtendedGridInfo> grids)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_ExtendedGrids = grids;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<ExtendedGridInfo> grids, bool overwriteExistingSheet)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_ExtendedGrids = grids;
            this.overwriteExistingSheet = overwriteExistingSheet;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<BusinessObjectsInfo> gridsAsBusinessObjects, bool overwriteExistingSheet)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridsAsBusinessObjects = gridsAsBusinessObjects;
            this.overwriteExistingSheet = overwriteExistingSheet;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<BusinessObjectsInfo> gridsAsBusinessObjects)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridsAsBusinessObjects = gridsAsBusinessObjects;
            this.overwriteExistingSheet = false;
        }
        /// <summary>
        /// Delegate form: all four collection properties return null, and the content has to come
        /// from OnRepeatObject.
        /// </summary>
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, RepeatObjectDelegate onRepeatObject)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            OnRepeatObject = onRepeatObject;
            this.overwriteExistingSheet = false;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<XmlDocument> gridsAsXmlDocument, bool overwriteExistingSheet)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridsAsXmlDocument = gridsAsXmlDocument;
            this.overwriteExistingSheet = overwriteExistingSheet;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<XmlDocument> gridsAsXmlDocument)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridsAsXmlDocument = gridsAsXmlDocument;
        }
        public SheetInfo(string sheetCaption, int rowsRowsBetweenGrids, IEnumerable<string> gridsAsString)
        {
            m_Caption = sheetCaption;
            m_RowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridsAsString = gridsAsString;
        }
        /// <summary>
        /// Wraps the single grid in a one-element ExtendedGridInfo array with a null caption; the
        /// row gap is never assigned, so it stays 0.
        /// </summary>
        public SheetInfo(string sheetCaption, ExtendedGrid grid)
        {
            m_Caption = sheetCaption;
            m_ExtendedGrids = new[] { new ExtendedGridInfo(null, grid) };
        }
        /// <summary>
        /// Wraps the collection in one BusinessObjectsInfo with a null caption, null
        /// PropertyDescriptors and null TemplateGrid; the row gap stays 0.
        /// </summary>
        public SheetInfo(string sheetCaption, IEnumerable businessObjects)
        {
            m_Caption = sheetCaption;
            m_GridsAsBusinessObjects = new[] { new BusinessObjectsInfo(null, businessObjects) };
        }

        /// <summary>
        /// Starts true, and nothing in this class sets it to false.
        /// </summary>
        private bool result = true;
        public bool Result { get { return result; } set { result = value; } }

        public string Caption
        {
            get { return m_Caption; }
        }

        /// <summary>
        /// Returns the constructor's row-gap argument, or 0 for the single-grid and
        /// single-collection constructors.
        /// </summary>
        public int RowsRowsBetweenGrids
        {
            get { return m_RowsBetweenGrids; }
        }

        public IEnumerable<ExtendedGridInfo> ExtendedGrids
        {
            get { return m_ExtendedGrids; }
        }
        public IEnumerable<string> GridsAsString
        {
            get { return m_GridsAsString; }
        }
        public IEnumerable<XmlDocument> GridsAsXmlDocument
        {
            get { return m_GridsAsXmlDocument; }
        }
        public IEnumerable<BusinessObjectsInfo> GridsAsBusinessObjects
        {
            get { return m_GridsAsBusinessObjects; }
        }

        /// <summary>
        /// Both stay null until set; they are independent of every constructor.
        /// </summary>
        public int? StartColumn { get; set; }
        public int? StartRow { get; set; }

        /// <summary>
        /// A plain flag with no link to any constructor; it defaults to false.
        /// </summary>
        public bool BusinessObjectsOnDemand { get; set; }

        /// <summary>
        /// Returns a bool and delivers an ExtendedGrid and a title through out parameters.
        /// </summary>
        public delegate bool RepeatObjectDelegate(out ExtendedGrid grid, out string title);
        /// <summary>
        /// Only the delegate constructor sets this; every other form leaves it null.
        /// </summary>
        public RepeatObjectDelegate OnRepeatObject { get; private set; }
    }
}
