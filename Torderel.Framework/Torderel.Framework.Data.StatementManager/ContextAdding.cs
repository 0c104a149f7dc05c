using System.Collections.Generic;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// The kinds of context information that a context adder writes into a statement.
    /// </summary>
    public enum ContextAdderInfoType
    {
        /// <summary>The context (client, year, cost system).</summary>
        Context,

        /// <summary>The culture.</summary>
        Cultureinfo,

        /// <summary>Read the current version.</summary>
        CurrentVersion,

        /// <summary>Read the deleted versions.</summary>
        DeletedVersion,

        /// <summary>The end date attribute.</summary>
        EndDateAttribute,

        /// <summary>The data version of a filter.</summary>
        FilterDataVersion,

        /// <summary>Read the inserted versions.</summary>
        InsertedVersion,

        /// <summary>Read joint versions.</summary>
        JointVersion,

        /// <summary>The cost system.</summary>
        Kost,

        /// <summary>Read an old version.</summary>
        OldVersion,

        /// <summary>The client and year.</summary>
        Ordnungsbegriff,

        /// <summary>A period.</summary>
        Period,

        /// <summary>A point in time.</summary>
        PointInTime,

        /// <summary>Only the root source.</summary>
        Root,

        /// <summary>A period for the root source.</summary>
        RootPeriod,

        /// <summary>A point in time for the root source.</summary>
        RootPointInTime,

        /// <summary>The ids of the selected clients.</summary>
        SelectedClientsIDs,

        /// <summary>A key date.</summary>
        Stichtag,

        /// <summary>Transaction numbers without time.</summary>
        TransNoTime,

        /// <summary>The version read.</summary>
        VersionRead,

        /// <summary>The version read of local accounts.</summary>
        VersionReadLocalAccount,

        /// <summary>The version read of validities.</summary>
        VersionReadValidity,

        /// <summary>A version statement.</summary>
        VersionStatement,

        /// <summary>The version read of transactional data.</summary>
        VersionTransactional
    }

    /// <summary>
    /// Writes context information (client, year, versions, ...) into the conditions of a statement.
    /// </summary>
    public interface IContextAdder
    {
        /// <summary>Adds the information to the statement and all its sources.</summary>
        void AddInternInfoToStatement(ISelectStatement statement, Dictionary<ContextAdderInfoType, object> infos);
    }

    /// <summary>
    /// A function parameter value that is written into the text, never passed as a command parameter.
    /// </summary>
    public class FunctionParamNoParam : ISqlStatementBuilder
    {
        /// <summary>Initializes the value.</summary>
        public FunctionParamNoParam(object value)
        {
            Value = value;
        }

        /// <summary>The value.</summary>
        public object Value { get; private set; }

        /// <inheritdoc/>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            builder.Append(SqlText.Literal(Value));
        }

        /// <inheritdoc/>
        public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
        {
            return SqlText.Literal(Value);
        }

        /// <inheritdoc/>
        public string BuildSqlStatement()
        {
            return SqlText.Literal(Value);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return SqlText.Literal(Value);
        }
    }
}
