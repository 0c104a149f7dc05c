using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Xml;

namespace Torderel.Irw.SystemComponents.Goal.Business.GridExport
{
    /// <summary>
    /// This class provides access to all column informations including header.
    /// </summary>
    internal class BandInfo
    {
        #region Member
        /// <summary>
        /// The band of this xml header
        /// </summary>
        private XmlElement m_BandElement;

        /// <summary>
        /// Save column element with key
        /// </summary>
        private Dictionary<int, XmlElement> m_ColumnElements;

        /// <summary>
        /// Save all colums element list
        /// </summary>
        private List<XmlElement> m_ColumnElementList;
        #endregion

        #region Constructor
        /// <summary>
        /// Inits the bandInfo.
        /// </summary>
        /// <param name="bandElement">The band.</param>
        /// <param name="columnElements">The columns.</param>
        internal BandInfo(XmlElement bandElement, Dictionary<int, XmlElement> columnElements)
        {
            m_BandElement = bandElement;
            m_ColumnElements = columnElements;
            // Kept as an ordered list so enumeration follows column index rather than the
            // dictionary's internal order.
            m_ColumnElementList = new List<XmlElement>();

            // Copies the columns in key order 0..Count-1, so the dictionary keys must be exactly
            // those consecutive indexes; a missing key throws KeyNotFoundException here.
            for (int i = 0; i < columnElements.Count; i++)
            {
                m_ColumnElementList.Add(columnElements[i]);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the band.
        /// </summary>
        /// <value>The band.</value>
        internal XmlElement BandElement
        {
            get 
            {
                return m_BandElement;
            }
        }

        /// <summary>
        /// Gets the column count of the specific band.
        /// </summary>
        /// <value>The column count.</value>
        internal int ColumnCount
        {
            get
            {
                // Counted from the list built in the constructor, so later changes to the passed
                // dictionary do not change this value.
                return m_ColumnElementList.Count;
            }
        }

        /// <summary>
        /// Gets the column elements of the specific band.
        /// </summary>
        /// <value>The column elements.</value>
        internal IEnumerable<XmlElement> ColumnElements
        {
            get
            {
                // Returns the internal list itself, so a caller casting it back to List could
                // change it.
                return m_ColumnElementList;
            }
        }
        #endregion

        #region Indexers
        /// <summary>
        /// Indexer to get the column of a specific zero-based index.
        /// </summary>
        internal XmlElement this[int columnIndex]
        {
            get
            {
                // Reads the dictionary passed to the constructor, not the copied list, so it
                // reflects later changes to that dictionary; an unknown index throws
                // KeyNotFoundException.
                return m_ColumnElements[columnIndex];
            }
        }
        #endregion
    }
}
