/*
 * Holds what one worksheet export needs: a caption, the spacing between grids, and one content
 * source chosen by the constructor used, which is a list of XML grid descriptions, a set of
 * business object infos, or a repeat-object delegate. Sources not passed to the chosen constructor
 * stay null. Overwrite mode and an optional start column and row can be set after construction.
 * WorkbookCreator reads the caption to find a sheet to overwrite and hands the start position on
 * to the sheet export.
 */
using System.Collections.Generic;
using System.Xml;

using Torderel.Irw.SystemComponents.Goal.Interface;


namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    internal class SheetDescription
    {
        private string m_Caption;
        private int m_RowsRowsBetweenGrids;
        private bool m_overwriteExistingSheet;

        private List<XmlDocument> m_GridDescriptions;

        private IEnumerable<BusinessObjectsInfo> businessObjectInfos;

        public bool OverwriteExistingSheet
        {
            get { return m_overwriteExistingSheet; }
            set { m_overwriteExistingSheet = value; }
        }

        /// <summary>
        /// Null means no start cell was given for this sheet; both values are passed unchanged into
        /// SheetCreator.Export by the template export.
        /// </summary>
        public int? StartColumn { get; set; }
        public int? StartRow { get; set; }

        #region Delegates

        /// <summary>
        /// Set only by the delegate constructor and stays null for the other three.
        /// </summary>
        internal SheetInfo.RepeatObjectDelegate OnRepeatObject { get; private set; }

        #endregion

        #region Constructor

        internal SheetDescription(string caption, int rowsRowsBetweenGrids, List<XmlDocument> gridDescriptions)
        {
            m_Caption = caption;
            m_RowsRowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridDescriptions = gridDescriptions;
        }

        /// <summary>
        /// Only constructor that fixes overwrite mode at creation; the others leave it false unless
        /// the property is set later.
        /// </summary>
        internal SheetDescription(string caption, int rowsRowsBetweenGrids, List<XmlDocument> gridDescriptions, bool overwriteExistingSheet)
        {
            m_Caption = caption;
            m_RowsRowsBetweenGrids = rowsRowsBetweenGrids;
            m_GridDescriptions = gridDescriptions;
            m_overwriteExistingSheet = overwriteExistingSheet;
        }

        internal SheetDescription(string caption, int rowRowsBetweenGrids, IEnumerable<BusinessObjectsInfo> businessObjectInfos)
        {
            m_Caption = caption;
            m_RowsRowsBetweenGrids = rowRowsBetweenGrids;
            this.businessObjectInfos = businessObjectInfos;
        }


        internal SheetDescription(string caption, int rowRowsBetweenGrids, SheetInfo.RepeatObjectDelegate repeatObjectDelegate)
        {
            m_Caption = caption;
            m_RowsRowsBetweenGrids = rowRowsBetweenGrids;
            OnRepeatObject = repeatObjectDelegate;
        }

        #endregion

        #region Properties

        internal string Caption
        {
            get { return m_Caption; }
        }
        internal int RowsRowsBetweenGrids
        {
            get { return m_RowsRowsBetweenGrids; }
        }
        internal List<XmlDocument> GridDescriptions
        {
            get { return m_GridDescriptions; }
        }
        internal IEnumerable<BusinessObjectsInfo> BusinessObjectInfos
        {
            get { return businessObjectInfos; }
        }

        #endregion
    }
}
