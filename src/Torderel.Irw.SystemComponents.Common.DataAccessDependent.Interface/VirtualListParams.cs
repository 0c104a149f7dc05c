using System;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    /// <summary>
    /// Provides a set of values for the call of the methods GetFirstVirtualPortion, GetVirtualPortion and GetPortionAroundRow.
    /// </summary>
    [Serializable] // 160094
    [XmlSerializerAssembly]
    public class VirtualListParams : ServiceParametersBase
    {
        /// <summary>
        /// Initializes a new instance of the VirtualListParams class.
        /// </summary>
        public VirtualListParams()
        {
            // Every instance starts as a data object list; CreateVirtualList accepts only those and smart lists.
            this.listParam = new ListParam();
            this.listParam.ListType = ListType.DataObjectList;
        }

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

        /// <summary>
        /// Gets or sets the condition the data should fullfill.
        /// The IFilter has priority over the Statement, the StatementParams and the StatementProvider..
        /// </summary>
        /// <value>
        /// The condition the data should fullfill.
        /// </value>
        private IFilter filter;
        /// <summary>
        /// Getter and setter for Filter
        /// </summary>
        public IFilter Filter
        {
            get { return this.filter; }
            set
            {
                // The guard runs before the assignment and counts the value being assigned in place
                // of the current one.
                this.GuardStatementParams(this.filter, value);
                this.filter = value;
            }
        }

        /// <summary>
        /// Gets or sets the sort order the loaded data portions should use.
        /// </summary>
        /// <value>
        /// The sort order the loaded data portions should use.
        /// </value>
        private ISortFieldCollection sortFields;
        /// <summary>
        /// Getter and Setter for SortFields
        /// </summary>
        public ISortFieldCollection SortFields
        {
            get { return this.sortFields; }
            set
            {
                // Sort fields are independent of the data-source exclusivity rule and are not
                // guarded.
                this.sortFields = value;
            }
        }

        /// <summary>
        /// Gets or sets the statement, which uses an additional filter and optional virtual lists settings.
        /// The ISelectStatement has priority over the StatementParams and the StatementProvider.
        /// </summary>
        /// <value>
        /// The statement, which uses an additional filter and optional virtual lists settings.
        /// </value>
        private IExtendedSelectStatement statement;
        /// <summary>
        /// Getter and setter for Statement
        /// </summary>
        public IExtendedSelectStatement Statement
        {
            get { return this.statement; }
            set
            {
                // See the Filter setter: the guard checks the state before this value is stored.
                this.GuardStatementParams(this.statement, value);
                this.statement = value;
            }
        }

        /// <summary>
        /// Gets or sets the StatementProvider.
        /// </summary>
        /// <value>
        /// The StatementProvider.
        /// </value>
        private IPortionsStatementProvider statementProvider;
        /// <summary>
        /// Getter and setter for the StatementPorvider
        /// </summary>
        public IPortionsStatementProvider StatementProvider
        {
            get { return this.statementProvider; }
            set
            {
                this.GuardStatementParams(this.statementProvider, value);
                this.statementProvider = value;
            }
        }

        /// <summary>
        /// Private Var to save statementParams
        /// </summary>
        private ServiceBasedPortionsStatementParams statementParams;
        /// <summary>
        /// Gets or sets the ServiceBasedPortionStatementParams.
        /// </summary>
        /// <value>The service based portion statement params.</value>
        public ServiceBasedPortionsStatementParams ServiceBasedPortionStatementParams
        {
            get { return this.statementParams; }
            set
            {
                this.GuardStatementParams(this.statementParams, value);
                this.statementParams = value;
            }
        }

        /// <summary>
        /// Counts how many of the four data sources are set once currentValue is replaced by
        /// newValue; more than one throws. Example: Filter set, then Statement set fails (count 2),
        /// while resetting the Filter to null succeeds (count 0).
        /// </summary>
        private void GuardStatementParams(object currentValue, object newValue)
        {
            int numStatementParams = 0;
            if (this.filter != null)
            {
                numStatementParams++;
            }
            if (this.statement != null)
            {
                numStatementParams++;
            }
            if (this.statementParams != null)
            {
                numStatementParams++;
            }
            if (null != this.statementProvider)
            {
                numStatementParams++;
            }

            // The value being assigned counts in place of the current one, which the check precedes.
            numStatementParams += (newValue != null ? 1 : 0) - (currentValue != null ? 1 : 0);
            Guard.ArgumentMatchesCondition(numStatementParams <= 1, "You can set either an IFilter, an ISelectStatement, an IStatementProvider or a ServiceBasedPortionStatementParam-object.");
        }

        /// <summary>
        /// Gets or sets the amount of DataObjects a DataObjectList should have at minimum.
        /// </summary>
        /// <value>
        /// The amount of DataObjects a DataObjectList should have at minimum.
        /// </value>
        /// <permission cref="System.Security.PermissionSet">Public access</permission> 
        public Int16? CustomPortionCount
        {
            // Null means the caller leaves the portion count to the default chosen by the loading
            // code.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the PortionSize.
        /// </summary>
        /// <value>
        /// The PortionSize.
        /// </value>
        /// <permission cref="System.Security.PermissionSet">Public access</permission> 
        public Int32? CustomPortionSize
        {
            get;
            set;
        }

        /// <summary>
        /// Excluded from XML serialization, so it is lost when the parameters cross a serialized
        /// boundary.
        /// </summary>
        private object specialSettings;
        /// <summary>
        /// Gets or sets special settings; not serialized.
        /// </summary>
        [XmlIgnore]
        public object SpecialSettings
        {
            get { return this.specialSettings; }
            set { this.specialSettings = value; }
        }

        /// <summary>
        /// private variable to store TimeOut
        /// </summary>
        private int? timeout;
        /// <summary>
        /// Gets or sets the connection timeout, not used by any algorithm !!!
        /// </summary>
        /// <value>Timeout in seconds.</value>
        public int? TimeOut_old
        {
            set
            {
                this.timeout = value;
            }
            get
            {
                return this.timeout;
            }
        }
    }
}
