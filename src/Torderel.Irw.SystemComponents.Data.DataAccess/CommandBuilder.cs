/*
 * Builds SqlCommand objects that insert, update or delete one row of the table an ITableData
 * describes. Rows are written either as parameterized text batches under the TORDEREL schema or,
 * when UseSTP4Writing is set, as calls to per-alias stored procedures. The public Create*Command
 * methods choose the route. Private helpers then append SQL text and add parameters in matching
 * field order. The context columns and, for versioned tables, the version columns are skipped as
 * fields and get fixed parameters instead. MdtId, WJ and transaction-number parameters are created
 * holding int.MinValue, and OffsetParamUpd records where a command's second parameter group
 * begins.
 */
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Text;
using IfaceDataAccess = Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Framework.Diagnostics;
namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
  /// <summary>
  ///   Used for building dynamic sql queries to insert, update and delete table rows.
  /// </summary>
  sealed class CommandBuilder
  {
    // Parameterdefaults
    const int PlaceholderMdt = int.MinValue;
    /// <summary>
    /// Every MdtId, WJ and transaction-number parameter built here is created from these
    /// int.MinValue constants; no method in this class sets a real value into them.
    /// </summary>
    const int PlaceholderWj = int.MinValue;
    const int PlaceholderTransNo = int.MinValue;

    /// <summary> Value of the OffsetParamUpd property </summary>
    public int OffsetParamUpd { get ; private set; }

    /// <summary>
    /// Factory for commands and parameters; every SqlCommand and SqlParameter here comes from it,
    /// except the structured bulk parameter.
    /// </summary>
    readonly ISqlDataAccessService dataAccess;
    /// <summary>
    /// Supplies table, alias and project names, the flags that pick each path, and the field lists
    /// whose order fixes column and parameter order.
    /// </summary>
    readonly ITableData tableData;
    /// <summary>
    /// Context columns (MdtId and WJ when present), compared case-insensitively; they are bound by
    /// fixed parameters rather than per field.
    /// </summary>
    readonly HashSet<string> contextFields;
    /// <summary>
    /// contextFields plus DelVersion and InsVersion for versioned tables; for unversioned tables it
    /// is the very same set instance, so the two differ only when HasVersion is true.
    /// </summary>
    readonly HashSet<string> specialFields;

    /// <summary>
    /// Initializes a new instance of the CommandBuilder class
    /// with a specified data access service and the table data to use for building the
    /// sql queries.
    /// </summary>
    public CommandBuilder(ISqlDataAccessService dataAccess, ITableData tableData)
    {
      // Both arguments are checked before anything reads tableData.
      Guard.ArgumentNotNull(dataAccess, "dataAccess");
      Guard.ArgumentNotNull(tableData, "TableData");

      this.dataAccess = dataAccess;
      this.tableData = tableData;
      contextFields = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
      if (tableData.HasMdtId)
        contextFields.Add(DefaultIrwFieldNames.MdtId);
      if (tableData.HasWJ)
        contextFields.Add(DefaultIrwFieldNames.WJ);
      // Versioned tables get a copy so that adding the version names leaves contextFields holding
      // only the context columns.
      specialFields = !tableData.HasVersion 
        ? contextFields
        : new HashSet<string>(contextFields, StringComparer.InvariantCultureIgnoreCase)
            {
              DefaultIrwFieldNames.DelVersion,
              DefaultIrwFieldNames.InsVersion
            };
    }

    #region Insert

    void CreateInsertString(StringBuilder insStmt)
    {
      var stat = new StringBuilder();

      insStmt.AppendFormat("INSERT INTO [TORDEREL].[{0}] (", tableData.TableName);
      stat.Append("VALUES (");

      if (tableData.HasMdtId)
      {
        insStmt.AppendFormat("{0},", DefaultIrwFieldNames.MdtId);
        stat.Append("@MdtId,");
      }

      if (tableData.HasWJ)
      {
        insStmt.AppendFormat("{0},", DefaultIrwFieldNames.WJ);
        stat.Append("@WJ,");
      }

      if (tableData.HasVersion)
      {
        insStmt.AppendFormat("{0}, {1},", DefaultIrwFieldNames.InsVersion, DefaultIrwFieldNames.DelVersion);
        // InsVersion receives the transaction number. DelVersion receives @d, which
        // CreateInsertParams fills with MaxDelVersionValue, the same open value the soft delete in
        // CreateDeleteString matches on.
        stat.Append("@TransNo,@d,");
      }

      bool paramListStart = false;
      int paramCount = 0;

      foreach (IFieldData field in tableData.Fields)
      {
        string name = field.Name;
        if (!specialFields.Contains(name))
        {
          // Data columns get a leading comma only after the first one, because the fixed columns
          // already end with their own comma.
          if (paramListStart)
            insStmt.Append(",");
          paramListStart = true;

          insStmt.Append(name);
          if (StringComparer.InvariantCultureIgnoreCase.Equals(name, DefaultIrwFieldNames.LastModifiedVersion))
          {
            stat.Append("@LastModifiedVersion,");
          }
          else
          {
            stat.AppendFormat("@p{0},", paramCount);
          }
          paramCount++;
        }
      }

      if (CommandBuilderHelper.UseTCS(tableData))
      {
        insStmt.Append(",");
        insStmt.Append("TCS");
        stat.Append("@TCS,");
      }

      insStmt.Append(") ");
      // Every placeholder is written with a trailing comma, so the last comma is overwritten with
      // the closing parenthesis.
      stat[stat.Length - 1] = ')';
      stat.Append(';');

      insStmt.Append(stat.ToString());
    }

    void CreateInsertParams(SqlCommand cmd)
    {
      // start parameter (Mdt, Wj, Version)
      if (tableData.HasMdtId)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@MdtId", PlaceholderMdt));
      }

      if (tableData.HasWJ)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@WJ", PlaceholderWj));
      }

      if (tableData.HasVersion)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@TransNo", PlaceholderTransNo));
        cmd.Parameters.Add(dataAccess.CreateParameter("@d", DataAccessConstants.MaxDelVersionValue));
      }

      // data fields
      int paramIndex = 0;
      foreach (IFieldData field in tableData.Fields)
      {
        string name = field.Name;
        if (!specialFields.Contains(name))
        {
          var paramname = string.Format("@p{0}", paramIndex);
          // The index advances before the LastModifiedVersion check, matching paramCount in
          // CreateInsertString.
          paramIndex++;
          if (StringComparer.InvariantCultureIgnoreCase.Equals(name, DefaultIrwFieldNames.LastModifiedVersion))
          {
            // LastModifiedVersion is filled from the transaction-number placeholder instead of the
            // field's value.
            cmd.Parameters.Add(dataAccess.CreateParameter("@LastModifiedVersion", PlaceholderTransNo));
          }
          else
          {
            cmd.Parameters.Add(dataAccess.CreateParameter(paramname, field));
          }
        }
      }

      if (CommandBuilderHelper.UseTCS(tableData))
        cmd.Parameters.Add(dataAccess.CreateParameter("@TCS", TcsRelevant.No));
    }

    /// <summary>
    /// Describes one procedure parameter. Name is given without the @. Payload is either an
    /// IFieldData bound to a row column in the given DataRowVersion, or a plain value.
    /// </summary>
    struct ParamInfo
    {
      internal readonly string Name;
      internal readonly object Payload;
      internal readonly DataRowVersion Version;

      internal ParamInfo(string name, object payload, DataRowVersion version = DataRowVersion.Default)
      {
        Name = name;
        Payload = payload;
        Version = version;
      }
    }

    /// <summary>
    /// Yields the fixed leading parameters for procedure calls. When transNoReadRelevant is true,
    /// tables that need it also get TransNoRead, bound to the Original InsVersion, i.e. the version
    /// the row had when read; inserts pass false.
    /// </summary>
    IEnumerable<ParamInfo> GetMainParamInfo(bool transNoReadRelevant)
    {
      if (tableData.HasMdtId)
        yield return new ParamInfo(DefaultIrwFieldNames.MdtId, PlaceholderMdt);

      if (tableData.HasWJ)
        yield return new ParamInfo(DefaultIrwFieldNames.WJ, PlaceholderWj);

      if (CommandBuilderHelper.NeedsTransNo(tableData))
        yield return new ParamInfo(DefaultIrwFieldNames.TransNo, PlaceholderTransNo);

      if (transNoReadRelevant && CommandBuilderHelper.NeedsTransNoRead(tableData))
      {
        IFieldData inclField = tableData[DefaultIrwFieldNames.InsVersion];
        yield return new ParamInfo(DefaultIrwFieldNames.TransNoRead, inclField, DataRowVersion.Original);
      }
    }

    /// <summary>
    /// Prefixes each name with @. It uses the field overload of CreateParameter when Payload is an
    /// IFieldData and the value overload otherwise. The query is lazy, so callers materialize it
    /// with ToArray.
    /// </summary>
    IEnumerable<SqlParameter> CreateParameters(IEnumerable<ParamInfo> info)
    {
      var dataAccess = this.dataAccess;
      return
        from par in info
        let p = new { par, name = "@" + par.Name }
        let e = new { p.par, p.name, field = p.par.Payload as IFieldData }
        select
          e.field == null
            ? dataAccess.CreateParameter(e.name, e.par.Payload, ParameterDirection.Input)
            : dataAccess.CreateParameter(e.name, e.field, ParameterDirection.Input,
              e.par.Version);
    }

    IEnumerable<ParamInfo> GetDataParamInfo(string paramFormat, IEnumerable<IFieldData> fields, DataRowVersion version = DataRowVersion.Default)
    {
      return
        from field in fields
        where !specialFields.Contains(field.Name)
        let e = new { field, param = string.Format(paramFormat, field.Name) }
        select new ParamInfo(e.param, e.field, version);
    }

    #endregion

    #region Delete

    void CreateDeleteString(StringBuilder delString)
    {
      bool paramListStart = false;
      if (tableData.HasVersion)
      {
        delString.AppendFormat(CultureInfo.InvariantCulture,
          "UPDATE [TORDEREL].[{0}] SET {1}=@_d WHERE {2}<=@_i AND {3}={4}",
          tableData.TableName, DefaultIrwFieldNames.DelVersion, DefaultIrwFieldNames.InsVersion, DefaultIrwFieldNames.DelVersion,
          DataAccessConstants.MaxDelVersion);
        // The versioned statement already ends inside a WHERE clause, so every further condition
        // needs a leading AND.
        paramListStart = true;
      }
      else
      {
        delString.AppendFormat("DELETE [TORDEREL].[{0}] WHERE ", tableData.TableName);
      }

      if (tableData.HasMdtId)
      {
        if (paramListStart)
          delString.Append(" AND ");

        delString.AppendFormat("{0}=@_b ", DefaultIrwFieldNames.MdtId);
        paramListStart = true;
      }

      if (tableData.HasWJ)
      {
        if (paramListStart)
          delString.Append(" AND ");

        delString.AppendFormat("{0}=@_w ", DefaultIrwFieldNames.WJ);
        paramListStart = true;
      }

      foreach (IFieldData field in tableData.PrimaryKeyFields)
      {
        string name = field.Name;
        if (!specialFields.Contains(name))
        {
          if (paramListStart)
            delString.Append(" AND ");
          delString.AppendFormat("{0}=@_{1}", name, name);
          paramListStart = true;
        }
      }
      delString.Append(';');
    }

    /// <summary>
    /// Primary key values use DataRowVersion.Original, so a row whose key was edited is still found
    /// by its stored key.
    /// </summary>
    void CreateDeleteParams(SqlCommand cmd)
    {
      if (tableData.HasMdtId)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@_b", PlaceholderMdt));
      }

      if (tableData.HasWJ)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@_w", PlaceholderWj));
      }

      if (tableData.HasVersion)
      {
        cmd.Parameters.Add(dataAccess.CreateParameter("@_d", PlaceholderTransNo));
        IFieldData field = tableData[DefaultIrwFieldNames.InsVersion];
        // @_i carries InsVersion as originally loaded, so only a row whose InsVersion is not above
        // what was read is closed.
        cmd.Parameters.Add(dataAccess.CreateParameter("@_i", field, ParameterDirection.Input, DataRowVersion.Original));
      }

      foreach (IFieldData field in tableData.PrimaryKeyFields)
      {
        string name = field.Name;
        if (!specialFields.Contains(name))
        {
          var paramname = string.Format("@_{0}", name);
          cmd.Parameters.Add(dataAccess.CreateParameter(paramname, field, ParameterDirection.Input, DataRowVersion.Original));
        }
      }
    }

    #endregion

    #region Update

    SqlCommand CreateDirectUpdateCommand()
    {
      var statement = new StringBuilder();
      bool paramListStart = false;

      statement.AppendFormat(CultureInfo.InvariantCulture,
        "UPDATE [TORDEREL].[{0}] SET ",
        tableData.TableName);

      foreach (IFieldData field in tableData.Fields)
      {
        string name = field.Name;
        if (!contextFields.Contains(name))
        {
          if (paramListStart)
            statement.Append(", ");

          statement.AppendFormat("{0}=@{1}",
                                 name, name);
          paramListStart = true;
        }
      }
      statement.AppendFormat(" WHERE ", tableData.TableName);
      paramListStart = false;
      if (tableData.HasMdtId)
      {
        statement.AppendFormat("{0}=@{1}",
          DefaultIrwFieldNames.MdtId,
          DefaultIrwFieldNames.MdtId);
        paramListStart = true;
      }

      if (tableData.HasWJ)
      {
        if (paramListStart)
          statement.Append(" AND ");
        statement.AppendFormat("{0}=@{1}",
          DefaultIrwFieldNames.WJ,
          DefaultIrwFieldNames.WJ);
        paramListStart = true;
      }

      foreach (IFieldData field in tableData.PrimaryKeyFields)
      {
        string name = field.Name;
        if (!contextFields.Contains(name))
        {
          if (paramListStart)
            statement.Append(" AND ");
          statement.AppendFormat("{0}=@_{1}",
                                 name, name);
          paramListStart = true;
        }
      }
      statement.Append(';');
      SqlCommand sc = dataAccess.CreateCommand(statement.ToString(), CommandType.Text);

      foreach (IFieldData field in tableData.Fields)
      {
        string name = field.Name;
        if (!contextFields.Contains(name))
        {
          string paramname = string.Format("@{0}", name);

          sc.Parameters.Add(dataAccess.CreateParameter(paramname, field));
        }
      }

      // SET parameters occupy indexes 0 to OffsetParamUpd-1, and the WHERE parameters start here.
      // For fields Id and Name, key Id and no context columns, this is 2, and @_Id sits at index
      // 2.
      OffsetParamUpd = sc.Parameters.Count;

      if (tableData.HasMdtId)
      {
        sc.Parameters.Add(dataAccess.CreateParameter("@MdtId", PlaceholderMdt));
      }

      if (tableData.HasWJ)
        sc.Parameters.Add(dataAccess.CreateParameter("@WJ", PlaceholderWj));


      foreach (IFieldData field in tableData.PrimaryKeyFields)
      {
        string name = field.Name;
        if (!contextFields.Contains(name))
        {
          string paramname = string.Format("@_{0}", name);
          sc.Parameters.Add(dataAccess.CreateParameter(paramname, field, ParameterDirection.Input, DataRowVersion.Original));
        }
      }
      return sc;
    }

    string CreateStpParamList(IEnumerable<ParamInfo> info)
    {
      var paramNames =
        from par in info
        let e = new { par, field = par.Payload as IFieldData }
        select string.Format("@{0} = @{1}", e.field != null ? e.field.Name : e.par.Name, e.par.Name);
      return string.Join(",\n", paramNames);
    }

    /// <summary>
    /// With prefix X and alias Order this gives [TORDEREL].[p_p_X_Order_Insert], or
    /// [TORDEREL].[p_p_X_Order_BulkInsert] for bulk; Update and Delete follow the same pattern.
    /// </summary>
    string CreateStpInsertString(bool bulk = false)
    {
      return string.Format("[TORDEREL].[p_p_{0}_{1}_{2}Insert]",
                           tableData.ProjectPrefix,
                           tableData.AliasName,
                           bulk ? "Bulk" : string.Empty);
    }

    string CreateStpUpdateString(bool bulk = false)
    {
      return string.Format("[TORDEREL].[p_p_{0}_{1}_{2}Update]",
                           tableData.ProjectPrefix,
                           tableData.AliasName,
                           bulk ? "Bulk" : string.Empty);
    }

    string CreateStpDeleteString(bool bulk = false)
    {
      return string.Format("[TORDEREL].[p_p_{0}_{1}_{2}Delete]",
                           tableData.ProjectPrefix,
                           tableData.AliasName,
                           bulk ? "Bulk" : string.Empty);
    }

    /// <summary>
    /// Structured type names follow tt_&lt;prefix&gt;_&lt;alias&gt;_&lt;Insert|Update|Delete&gt;.
    /// </summary>
    string CreateInsertTableTypeString()
    {
      return string.Format("[TORDEREL].[tt_{0}_{1}_Insert]", tableData.ProjectPrefix, tableData.AliasName);
    }

    string CreateUpdateTableTypeString()
    {
      return string.Format("[TORDEREL].[tt_{0}_{1}_Update]", tableData.ProjectPrefix, tableData.AliasName);
    }

    string CreateDeleteTableTypeString()
    {
      return string.Format("[TORDEREL].[tt_{0}_{1}_Delete]", tableData.ProjectPrefix, tableData.AliasName);
    }

    SqlCommand CreateStpInsertCommand()
    {
      IEnumerable<ParamInfo> mainPars = GetMainParamInfo(false);
      IEnumerable<ParamInfo> dataPars = GetDataParamInfo("{0}", tableData.Fields);
      IEnumerable<ParamInfo> pars = mainPars.Concat(dataPars);

      SqlCommand cmd = dataAccess.CreateCommand(CreateStpInsertString(), CommandType.StoredProcedure);
      cmd.Parameters.AddRange(CreateParameters(pars).ToArray());

      return cmd;
    }

    /// <summary>
    /// Passes the main parameters, including TransNoRead where needed, plus every non-special field
    /// at its current value.
    /// </summary>
    SqlCommand CreateStpUpdateCommand()
    {
      SqlCommand cmd = dataAccess.CreateCommand(CreateStpUpdateString(), CommandType.StoredProcedure);
      IEnumerable<ParamInfo> mainPars = GetMainParamInfo(true);
      IEnumerable<ParamInfo> dataPars = GetDataParamInfo("{0}", tableData.Fields);
      IEnumerable<ParamInfo> pars = mainPars.Concat(dataPars);
      cmd.Parameters.AddRange(CreateParameters(pars).ToArray());

      return cmd;
    }

    /// <summary>
    /// Builds a text batch that runs the delete procedure and then runs the insert procedure only
    /// when no error was raised and the delete returned a non-negative code. Both EXEC lists reuse
    /// the main parameters, so the command holds them once, followed by the key parameters and then
    /// the data parameters.
    /// </summary>
    SqlCommand CreateStpUpdateCommandViaDelIns()
    {
      // Materialized because both the delete list and the insert list enumerate it.
      var mainPars = GetMainParamInfo(true).ToArray();
      IEnumerable<ParamInfo> primKeyPars = GetDataParamInfo("_{0}", tableData.PrimaryKeyFields, DataRowVersion.Original);
      var primKeyParsArray = primKeyPars.ToArray();
      var dataPars = GetDataParamInfo("{0}", tableData.Fields).ToArray();

      var delMainPars = mainPars.Concat(primKeyParsArray).ToArray();
      var insMainPars = mainPars.Concat(dataPars);

      string sqlStatement =
        "DECLARE @rdel int = 0;\n" +
        string.Format("EXEC @rdel = {0}\n{1};\n", CreateStpDeleteString(), CreateStpParamList(delMainPars)) +
        "IF @@ERROR = 0 AND @rdel >= 0 BEGIN\n" +
        string.Format("EXEC {0}\n{1};\n", CreateStpInsertString(), CreateStpParamList(insMainPars)) +
        "END";
      SqlCommand cmd = dataAccess.CreateCommand(sqlStatement, CommandType.Text);
      // The parameter order is main, then original keys as @_Name, then current data as @Name.
      cmd.Parameters.AddRange(CreateParameters(delMainPars.Concat(dataPars)).ToArray());
      return cmd;
    }

    /// <summary>
    /// The delete procedure receives the main parameters and the original primary key values under
    /// plain field names.
    /// </summary>
    SqlCommand CreateStpDeleteCommand()
    {
      SqlCommand cmd = dataAccess.CreateCommand(CreateStpDeleteString(), CommandType.StoredProcedure);
      IEnumerable<ParamInfo> mainPars = GetMainParamInfo(true);
      IEnumerable<ParamInfo> dataPars = GetDataParamInfo("{0}", tableData.PrimaryKeyFields, DataRowVersion.Original);
      IEnumerable<ParamInfo> pars = mainPars.Concat(dataPars);
      cmd.Parameters.AddRange(CreateParameters(pars).ToArray());

      return cmd;
    }

    SqlCommand CreateStpBulkUpdateCommand()
    {
      IEnumerable<ParamInfo> mainPars = GetMainParamInfo(false);

      SqlCommand cmd = dataAccess.CreateCommand(CreateStpUpdateString(true), CommandType.StoredProcedure);
      cmd.Parameters.AddRange(CreateParameters(mainPars).ToArray());
      cmd.Parameters.Add(new SqlParameter("@bulkData", SqlDbType.Structured)
      {
        TypeName = CreateUpdateTableTypeString(),
        Direction = ParameterDirection.Input
      });
      return cmd;
    }

    /// <summary>
    /// Throws NotSupportedException naming the alias when WriteBulk is false.
    /// </summary>
    public SqlCommand CreateBulkUpdateCommand()
    {
      SqlCommand cmd;

      if (tableData.WriteBulk)
      {
        cmd = CreateStpBulkUpdateCommand();
      }
      else
      {
        throw new NotSupportedException(string.Format("WriteBulk not supported on Alias {0}", tableData.AliasName));
      }

      return cmd;
    }

    /// <summary>
    /// Creates a sql command object using parameters to insert a row based on the data table
    /// the <see cref="CommandBuilder"/> instance was created with.
    /// </summary>
    /// <returns>An initialized sql command that can be used to insert a row.</returns>
    public SqlCommand CreateInsertCommand()
    {
      SqlCommand cmd;

      // UseSTP4Writing selects the stored procedure; otherwise the text INSERT is built and its
      // parameters are added.
      if (tableData.UseSTP4Writing)
      {
        cmd = CreateStpInsertCommand();
      }
      else
      {
        var statement = new StringBuilder();
        CreateInsertString(statement);

        cmd = dataAccess.CreateCommand(statement.ToString(), CommandType.Text);
        CreateInsertParams(cmd);
      }

      return cmd;
    }

    /// <summary>
    /// Creates a sql command object using parameters to delete a row based on the data table
    /// the <see cref="CommandBuilder"/> instance was created with.
    /// </summary>
    /// <returns>An initialized sql command that can be used to delete a row.</returns>
    public SqlCommand CreateDeleteCommand()
    {
      SqlCommand cmd;

      if (tableData.UseSTP4Writing)
      {
        cmd = CreateStpDeleteCommand();
      }
      else
      {
        var statement = new StringBuilder();
        CreateDeleteString(statement);

        cmd = dataAccess.CreateCommand(statement.ToString(), CommandType.Text);
        CreateDeleteParams(cmd);
      }

      return cmd;
    }

    /// <summary>
    /// Creates a sql command object using parameters to update a row based on the data table
    /// the <see cref="CommandBuilder"/> instance was created with.
    /// </summary>
    /// <returns>An initialized sql command that can be used to update a row.</returns>
    public SqlCommand CreateUpdateCommand()
    {
      SqlCommand cmd;

      // There are three routes: a procedure call (delete-plus-insert when ShouldUpdateViaDelIns
      // says so), closing the old version and inserting a new one for versioned tables, or a
      // direct UPDATE.
      if (tableData.UseSTP4Writing)
      {
        if(CommandBuilderHelper.ShouldUpdateViaDelIns(tableData))
          cmd = CreateStpUpdateCommandViaDelIns();
        else 
          cmd = CreateStpUpdateCommand();
      }
      else if (tableData.HasVersion)
      {
        var statement = new StringBuilder();
        CreateDeleteString(statement);
        // The insert runs only when the soft delete closed exactly one row, so a row with
        // InsVersion above @_i or already closed gets no new version.
        statement.Append(" \nIF @@ROWCOUNT = 1 BEGIN\n ");
        CreateInsertString(statement);
        statement.Append(" \nEND");

        cmd = dataAccess.CreateCommand(statement.ToString(), CommandType.Text);
        CreateDeleteParams(cmd);
        // Delete parameters come first, and OffsetParamUpd marks where the insert parameters
        // begin.
        OffsetParamUpd = cmd.Parameters.Count;
        CreateInsertParams(cmd);
      }
      else
      {
        cmd = CreateDirectUpdateCommand();
      }

      return cmd;
    }

    #endregion
  }
}
