using System;
using System.Data;

/// <summary>
/// The settings of the data browser ("DRAVARAIni.xml"), as a typed data set: the servers, their
/// databases, the static views (a table of a client and year in a database), the dynamic views
/// (row filters on a static view or on another dynamic view) and the file ids to add. Every
/// table numbers its rows itself (column Id).
/// </summary>
[Serializable]
public class SqlIni : DataSet
{
    /// <summary>Initializes the data set with its empty tables.</summary>
    public SqlIni()
    {
        this.DataSetName = "SqlIni";
        this.Server = new ServerDataTable();
        this.Database = new DatabaseDataTable();
        this.StaticView = new StaticViewDataTable();
        this.DynamicView = new DynamicViewDataTable();
        this.FileIdsToAdd = new FileIdsToAddDataTable();
        this.Tables.AddRange(new DataTable[] { this.Server, this.Database, this.StaticView, this.DynamicView, this.FileIdsToAdd });
    }

    /// <summary>Gets the servers.</summary>
    public ServerDataTable Server { get; private set; }

    /// <summary>Gets the databases.</summary>
    public DatabaseDataTable Database { get; private set; }

    /// <summary>Gets the static views.</summary>
    public StaticViewDataTable StaticView { get; private set; }

    /// <summary>Gets the dynamic views.</summary>
    public DynamicViewDataTable DynamicView { get; private set; }

    /// <summary>Gets the file ids to add.</summary>
    public FileIdsToAddDataTable FileIdsToAdd { get; private set; }

    /// <summary>
    /// A table whose rows are of the row type <typeparamref name="TRow"/> and numbered by the
    /// auto-increment primary key Id.
    /// </summary>
    public abstract class IdDataTable<TRow> : DataTable where TRow : DataRow
    {
        private readonly Func<DataRowBuilder, TRow> createRow;

        /// <summary>Initializes the table with its Id column.</summary>
        protected IdDataTable(string tableName, Func<DataRowBuilder, TRow> createRow)
            : base(tableName)
        {
            this.createRow = createRow;
            DataColumn id = this.Columns.Add("Id", typeof(int));
            id.AutoIncrement = true;
            id.AllowDBNull = false;
            this.PrimaryKey = new[] { id };
        }

        /// <summary>Gets the row with the id, or null.</summary>
        public TRow FindById(int id)
        {
            return (TRow)this.Rows.Find(id);
        }

        /// <summary>Adds a new row with the values of the columns after Id.</summary>
        protected TRow AddRow(params object[] values)
        {
            object[] all = new object[values.Length + 1];
            values.CopyTo(all, 1);
            return (TRow)this.Rows.Add(all);
        }

        /// <inheritdoc/>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return this.createRow(builder);
        }

        /// <inheritdoc/>
        protected override Type GetRowType()
        {
            return typeof(TRow);
        }
    }

    /// <summary>A row with its Id.</summary>
    public class IdRow : DataRow
    {
        /// <summary>Initializes the row.</summary>
        protected internal IdRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>Gets the id.</summary>
        public int Id
        {
            get { return (int)this["Id"]; }
        }
    }

    /// <summary>The servers: Id, Name.</summary>
    public class ServerDataTable : IdDataTable<ServerRow>
    {
        internal ServerDataTable()
            : base("Server", b => new ServerRow(b))
        {
            this.Columns.Add("Name", typeof(string));
        }

        /// <summary>Adds a server.</summary>
        public ServerRow AddServerRow(string name)
        {
            return this.AddRow(name);
        }
    }

    /// <summary>A server.</summary>
    public class ServerRow : IdRow
    {
        internal ServerRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }

    /// <summary>The databases: Id, Name, ServerId.</summary>
    public class DatabaseDataTable : IdDataTable<DatabaseRow>
    {
        internal DatabaseDataTable()
            : base("Database", b => new DatabaseRow(b))
        {
            this.Columns.Add("Name", typeof(string));
            this.Columns.Add("ServerId", typeof(int));
        }

        /// <summary>Adds a database of a server.</summary>
        public DatabaseRow AddDatabaseRow(string name, int serverId)
        {
            return this.AddRow(name, serverId);
        }
    }

    /// <summary>A database.</summary>
    public class DatabaseRow : IdRow
    {
        internal DatabaseRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }

    /// <summary>The static views: Id, BMId, WBId, TblName, Type, DbId.</summary>
    public class StaticViewDataTable : IdDataTable<StaticViewRow>
    {
        internal StaticViewDataTable()
            : base("StaticView", b => new StaticViewRow(b))
        {
            this.Columns.Add("BMId", typeof(int));
            this.Columns.Add("WBId", typeof(int));
            this.Columns.Add("TblName", typeof(string));
            this.Columns.Add("Type", typeof(byte));
            this.Columns.Add("DbId", typeof(int));
        }

        /// <summary>Adds a static view.</summary>
        public StaticViewRow AddStaticViewRow(int bmId, int wbId, string tblName, byte type, int dbId)
        {
            return this.AddRow(bmId, wbId, tblName, type, dbId);
        }
    }

    /// <summary>A static view.</summary>
    public class StaticViewRow : IdRow
    {
        internal StaticViewRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }

    /// <summary>The dynamic views: Id, RowFilter, FatherViewStat, FatherViewDyn, ViewName.</summary>
    public class DynamicViewDataTable : IdDataTable<DynamicViewRow>
    {
        internal DynamicViewDataTable()
            : base("DynamicView", b => new DynamicViewRow(b))
        {
            this.Columns.Add("RowFilter", typeof(string));
            this.Columns.Add("FatherViewStat", typeof(int));
            this.FatherViewDynColumn = this.Columns.Add("FatherViewDyn", typeof(int));
            this.Columns.Add("ViewName", typeof(string));
        }

        /// <summary>Gets the column of the father dynamic view.</summary>
        public DataColumn FatherViewDynColumn { get; private set; }

        /// <summary>Adds a dynamic view.</summary>
        public DynamicViewRow AddDynamicViewRow(string rowFilter, int fatherViewStat, int fatherViewDyn, string viewName)
        {
            return this.AddRow(rowFilter, fatherViewStat, fatherViewDyn, viewName);
        }

        /// <summary>Removes a dynamic view.</summary>
        public void RemoveDynamicViewRow(DynamicViewRow row)
        {
            this.Rows.Remove(row);
        }
    }

    /// <summary>A dynamic view.</summary>
    public class DynamicViewRow : IdRow
    {
        internal DynamicViewRow(DataRowBuilder builder)
            : base(builder)
        {
        }

        /// <summary>Gets or sets the row filter.</summary>
        public string RowFilter
        {
            get { return this["RowFilter"] as string; }
            set { this["RowFilter"] = value; }
        }

        /// <summary>Gets or sets the name shown.</summary>
        public string ViewName
        {
            get { return this["ViewName"] as string; }
            set { this["ViewName"] = value; }
        }
    }

    /// <summary>The file ids to add: Id.</summary>
    public class FileIdsToAddDataTable : IdDataTable<FileIdsToAddRow>
    {
        internal FileIdsToAddDataTable()
            : base("FileIdsToAdd", b => new FileIdsToAddRow(b))
        {
            this.Columns["Id"].AutoIncrement = false;
        }
    }

    /// <summary>A file id to add.</summary>
    public class FileIdsToAddRow : IdRow
    {
        internal FileIdsToAddRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
