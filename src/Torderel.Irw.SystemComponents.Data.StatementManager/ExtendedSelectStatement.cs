#region Using

using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

#endregion

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
  [Serializable]
  [IrwTypeCatalogEntry(typeof(IExtendedSelectStatement))]
  public class ExtendedSelectStatement
    : IExtendedSelectStatement, ITraceable
  {
    private readonly IExtendedSqlStatementService statementService;
    private readonly IExtendedFieldCollection fieldCollection;
    private readonly IExtendedConditionCollection conditionCollection;
    private IExceptClause exceptStmt;

    private readonly ISelectStatement innerStatement;
    private ISortFieldCollection specialSortFieldsAreUsed;
    private readonly TraceObject self = new TraceObject(StatementManagerOPCodes.Statement);

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedSelectStatement"/> class.
    /// </summary>
    /// <param name="statementService">The statement service which is used to produce this select statement.</param>
    internal ExtendedSelectStatement(IExtendedSqlStatementService statementService)
    {
      this.statementService = statementService;
      this.innerStatement = statementService.CreateSelectStatement();
      // Both wrappers operate on the inner statement's own collections, so fields and conditions
      // added here end up in the SQL the inner statement builds.
      fieldCollection = new ExtendedFieldCollection(statementService, innerStatement.SelectFields);
      conditionCollection = new ExtendedConditionCollection(statementService, innerStatement.Where);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtendedSelectStatement"/> class.
    /// </summary>
    /// <param name="statementService">The statement service which is used to produce this select statement.</param>
    /// <param name="baseStatement">The base statement for this SelectStatement.</param>
    internal ExtendedSelectStatement(IExtendedSqlStatementService statementService, ISelectStatement baseStatement)
    {
      this.statementService = statementService;
      this.innerStatement = baseStatement;
      fieldCollection = new ExtendedFieldCollection(this.statementService, innerStatement.SelectFields);
      conditionCollection = new ExtendedConditionCollection(this.statementService, innerStatement.Where);
    }

    #endregion

    #region ISqlStatement Members

    /// <summary>
    /// Builds the SQL statement.
    /// </summary>
    /// <param name="builder">The builder.</param>
    public void BuildSqlStatement(IStatementBuilder builder)
    {
      // The except clause is appended after the complete inner select, so the inner statement must
      // be built first.
      this.innerStatement.BuildSqlStatement(builder);

      if (exceptStmt != null)
      {
        exceptStmt.BuildSqlStatement(builder);
      }
    }

    /// <summary>
    /// Builds the SQL statement.
    /// </summary>
    /// <returns>The SQL statement</returns>
    public string BuildSqlStatement()
    {
      string result = this.innerStatement.BuildSqlStatement();
      if (exceptStmt != null)
      {
        result += exceptStmt.BuildSqlStatement();
      }
      return result;
    }

    /// <summary>
    /// Builds the SQL statement and adds the necessary parameters to the specified statement command.
    /// </summary>
    /// <param name="commandParameters">The statement command where the parameters will be added.</param>
    /// <returns>The SQL statement</returns>
    public string BuildSqlCommand(SqlParameterCollection commandParameters)
    {
      // Inner and except parts add their parameters to the same collection, so the except clause's
      // parameters follow those of the inner select.
      string result = innerStatement.BuildSqlCommand(commandParameters);
      if (exceptStmt != null)
      {
        result += this.exceptStmt.BuildSqlCommand(commandParameters);
      }
      return result;
    }

    /// <summary>
    /// Builds the SQL command corresponding to the SQL statement.
    /// </summary>
    /// <returns>The corresponding SQL command with parameter and statement text.</returns>
    public SqlCommand BuildSqlCommand()
    {
      return BuildSqlCommand(false);
    }

    /// <summary>
    /// Builds the SQL command corresponding to the SQL statement.
    /// </summary>
    /// <param name="beautify">if set to <c>true</c> the sql statement is beautified, i.e. carriage returns are added.</param>
    /// <returns>The corresponding SQL command with parameter and statement text.</returns>
    public SqlCommand BuildSqlCommand(bool beautify)
    {
      using (var scope = Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.SimpleScope(this, StatementManagerOPCodes.BuildCommand))
      {
        var command = new SqlCommand();
        // The builder writes its parameters straight into the new command's parameter collection,
        // so text and parameters stay in step.
        var builder = statementService.CreateStandardStatementBuilder(WhatToBuild.Command, command.Parameters, beautify);
        BuildSqlStatement(builder);
        command.CommandText = builder.ToString();
        command.CommandType = System.Data.CommandType.Text;

        // Scopes whose duration is below TimeSpan.TicksPerMillisecond (10,000) are suppressed, so
        // only builds slower than that threshold leave a trace entry; Done is still called either
        // way.
        if (scope.Duration < TimeSpan.TicksPerMillisecond)
        {
          scope.Suppress();
        }
        scope.Done();
        return command;
      }
    }

    #endregion

    #region IExtendedSelectStatement Members

    /// <summary>
    /// Gets the select fields.
    /// </summary>
    /// <value>The select fields.</value>
    public IExtendedFieldCollection SelectFields
    {
      get
      {
        return fieldCollection;
      }
    }

    /// <summary>
    /// Gets the conditions.
    /// </summary>
    /// <value>The conditions.</value>
    public IExtendedConditionCollection Where
    {
      get
      {
        return conditionCollection;
      }
    }

    /// <summary>
    /// Gets the where-conditions clause. Setting it is not supported.
    /// </summary>
    /// <value>The condition collection.</value>
    IConditionCollection ISelectStatement.Where
    {
      get
      {
        return Where;
      }
      set
      {
        // The where clause is tied to the extended condition collection created in the
        // constructor, so replacing it through the base interface is refused.
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Gets the sort fields.
    /// </summary>
    /// <value>The sort fields.</value>
    public ISortFieldCollection SortFields
    {
      get
      {
        // While unsorted mode is active, callers see the Unsorted marker instead of the inner
        // statement's sort fields.
        if (this.specialSortFieldsAreUsed != null)
        {
          return this.specialSortFieldsAreUsed;
        }
        else
        {
          return innerStatement.SortFields;
        }
      }
      set
      {
        // Only an Unsorted instance is taken over; any other collection assigned here leaves the
        // sort state unchanged. The inner sort fields are cleared so no ORDER BY remains once
        // unsorted mode is on.
        if (value is Unsorted)
        {
          this.specialSortFieldsAreUsed = value;
          this.innerStatement.SortFields.Clear();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether unsorted.
    /// </summary>
    public bool Unsorted
    {
      get
      {
        if (this.specialSortFieldsAreUsed is Unsorted)
        {
          return true;
        }
        return false;
      }
      set
      {
        if (value)
        {
          SortFields = new Unsorted();
        }
        else
        {
          // Switching unsorted mode off only drops the marker; the inner sort fields cleared when
          // it was turned on stay empty.
          this.specialSortFieldsAreUsed = null;
        }
      }
    }


    public IExtendedSelectStatement Clone()
    {
      // A fresh helper is used for a stand-alone clone; sources shared inside the statement are
      // resolved through that one helper.
      var cloneHelper = new StatementCloneHelper(null);
      return cloneHelper.Clone<ExtendedSelectStatement>(this);
    }

    public IExtendedSelectStatement Clone(ICloneHelper cloneHelper)
    {
      using (var scope = Torderel.Framework.Diagnostics.RealTimeTracing.Traceable.SimpleScope(this, StatementManagerOPCodes.Clone))
      {
        // The copy is built only from a clone of the inner statement, so it gets fresh field and
        // condition wrappers bound to the cloned collections rather than to this instance's.
        var tmp = new ExtendedSelectStatement(statementService, cloneHelper.Clone(innerStatement));
        // Same suppression rule as in BuildSqlCommand: short clones are not traced.
        if (scope.Duration < TimeSpan.TicksPerMillisecond)
        {
          scope.Suppress();
        }
        scope.Done();
        return tmp;
      }
    }

    object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
    {
      // The data-source clone helper is cast to ICloneHelper; a helper that does not implement it
      // throws InvalidCastException.
      return Clone((ICloneHelper)cloneHelper);
    }

    ISelectStatement ISelectStatement.Clone()
    {
      return Clone();
    }

    object ICloneable.Clone()
    {
      return Clone();
    }

    #endregion

    #region ISubSelect Members

    public ISubSelectAsTable AsTable(string alias)
    {
      return this.innerStatement.AsTable(alias);
    }

    public bool Distinct
    {
      get
      {
        return this.innerStatement.Distinct;
      }
      set
      {
        this.innerStatement.Distinct = value;
      }
    }

    public IForSelect ForSelect(string alias)
    {
      return this.innerStatement.ForSelect(alias);
    }

    public IDataSource From
    {
      get
      {
        return this.innerStatement.From;
      }
      set
      {
        this.innerStatement.From = value;
      }
    }

    public IGroupFieldCollection GroupFields
    {
      get
      {
        return this.innerStatement.GroupFields;
      }
    }

    IFieldCollection ISelectStatement.SelectFields
    {
      get
      {
        return SelectFields;
      }
    }

    public int Top
    {
      get
      {
        return this.innerStatement.Top;
      }
      set
      {
        this.innerStatement.Top = value;
      }
    }

    public ITop TopValue
    {
      get
      {
        return this.innerStatement.TopValue;
      }
      set
      {
        this.innerStatement.TopValue = value;
      }
    }

    /// <summary>
    /// Gets or sets the except clause.
    /// </summary>
    /// <value>The except clause.</value>
    public IExceptClause Except
    {
      get
      {
        return exceptStmt;
      }
      set
      {
        this.exceptStmt = value;
      }
    }

    /// <summary>
    /// Gets or sets the option clause.
    /// </summary>
    /// <value>The option clause.</value>
    public IOptionClause OptionClause
    {
      get
      {
        return this.innerStatement.OptionClause;
      }
      set
      {
        this.innerStatement.OptionClause = value;
      }
    }

    #endregion

    #region IStatement Members

    IStatement IStatement.Clone()
    {
      return Clone();
    }

    #endregion

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      return innerStatement.GetSchema();
    }

    /// <summary>
    /// XML serialization goes through the inner statement only, so except clause and unsorted mode
    /// are not written or restored.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      innerStatement.ReadXml(reader);
    }

    public void WriteXml(XmlWriter writer)
    {
      innerStatement.WriteXml(writer);
    }

    #endregion

    /// <summary>
    /// A select is valid when every selected item that is an IField reads from From itself or from
    /// one of From's inner sources. Items that are not IField are not checked, and an empty field
    /// list counts as valid.
    /// </summary>
    public bool IsValid()
    {
      bool result = true;

      foreach (var fieldItem in SelectFields)
      {
        IField fieldItemAsField = fieldItem as IField;
        if (fieldItemAsField != null)
        {
          bool found = false;
          // From is dereferenced without a null check, so it must be set before validation
          // whenever an IField is selected.
          if (From.Equals(fieldItemAsField.DataSource))
          {
            found = true;
          }
          if (!found)
          {
            found = From.InnerSources.Contains(fieldItemAsField.DataSource);
          }
          if (!found)
          {
            result = false;
            // One field from an unknown source is enough to fail the check, so the loop stops
            // there.
            break;
          }
        }
      }

      return result;
    }

    #region Equals

    public override bool Equals(object obj)
    {
      bool result = false;
      var p2 = obj as ExtendedSelectStatement;
      if (p2 != null)
      {
        // Equality is decided by the inner statement alone; the except clause and unsorted mode
        // are not compared.
        result = innerStatement.Equals(p2.innerStatement);
      }
      return result;
    }

    public override int GetHashCode()
    {
      // The type is mixed into the hash so that an extended statement and its inner statement do
      // not share the same hash code.
      return EqualsHelper.GetHashCodeWithNullTest(
        innerStatement, GetType());
    }

    #endregion

    TraceObject ITraceable.TraceObject { get { return this.self; } }
    private bool disposed;

    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls are harmless; the flag is set once and nothing else is released.
      if (!this.disposed)
      {
        this.disposed = true;
      }
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
