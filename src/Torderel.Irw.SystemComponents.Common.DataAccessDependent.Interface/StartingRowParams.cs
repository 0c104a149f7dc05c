using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.SystemComponents.Data.Interface;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the methods ISmartListService.GetStartingRow, ISmartListService.GetStartingRowByPKeyValues
    /// and  ISmartListService.GetStartingRowByPKeyValuesEx
    /// </summary>
    [Serializable] // 160094
    [XmlSerializerAssembly]
    public class StartingRowParams : SurroundingRowParams
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StartingRowParams"/> class.
        /// </summary>
        public StartingRowParams()
        {
            // Every instance starts as a Smart list with an undefined direction and an empty key
            // collection, so PrimKeyFields is never null after construction.
            this.listParam = new ListParam();
            this.listParam.ListType = ListType.SmartList;
            this.direction = Direction.Undefined;
            this.primKeyFields = new StringSortInfoCollection();
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="StartingRowParams"/> class using an existing <see cref="SurroundingRowParams"/>
        /// </summary>
        /// <param name="param"></param>
        public StartingRowParams(SurroundingRowParams param)
            : this()
        {
            // Copy order matters: Statement and Filter go through the exclusive setters, and null
            // values are skipped, so a source holding at most one of them copies cleanly.
            Guard.ArgumentNotNull(param, "param");
            this.CountRowsToRead = param.CountRowsToRead;
            // Null sources are skipped by the setter, so the fresh instance keeps its own null.
            this.Statement = param.Statement;
            this.StartingRow = param.StartingRow;
            this.Filter = param.Filter;
        }

        /// <summary>
        /// Gets or sets the direction of the service method.
        /// </summary>
        /// <value>
        /// The direction of the service method.
        /// </value>   
        private Direction direction;
        /// <summary>
        /// Getter and setter for Direction
        /// </summary>
        public Direction Direction
        {
            get { return this.direction; }
            set { this.direction = value; }
        }

        /// <summary>
        /// Properties for primKeyFields
        /// </summary>
        private StringSortInfoCollection primKeyFields;
        /// <summary>
        /// Gets a collection of StringSortInfo that contains the names of the primarey key fields.
        /// </summary>
        [XmlArray()]
        public StringSortInfoCollection PrimKeyFields
        {
            // Read-only; callers fill the collection in place instead of replacing it.
            get { return this.primKeyFields; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the starting row should be included in the new data portion
        /// </summary>
        /// <value>
        /// <c>true</c> if starting row should be included in the new data portion; otherwise, <c>false</c>.
        /// </value>
        private bool includeStartingRow;
        /// <summary>
        /// Getter and setter for IncludeStartingRow
        /// </summary>
        public bool IncludeStartingRow
        {
            get { return this.includeStartingRow; }
            set { this.includeStartingRow = value; }
        }

        /// <summary>
        /// Defaults to a Smart list; assigning null later is allowed by the setter.
        /// </summary>
        private ListParam listParam;
        /// <summary>
        /// Gets the ListInfo.
        /// </summary>
        /// <value>The info.</value>
        public ListParam ListInfo
        {
            get { return this.listParam; }
            set { this.listParam = value; }
        }

    }
}
