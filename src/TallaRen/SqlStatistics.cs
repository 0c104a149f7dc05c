/*
 * Keeps two in-memory tables, LoadingTimes and Trace, in a DataSet subclass, with typed table, row
 * and event classes so callers work with int, uint, string, TimeSpan and DateTime values instead
 * of object. The outer class either builds both tables itself in InitClass, or rebuilds them from
 * an XML schema during deserialization and ReadXml. Each of those paths ends by binding the cached
 * table and column fields through InitVars. Typed rows read and write only through those cached
 * DataColumn fields, so any path that replaces tables or columns must call InitVars before typed
 * access. Each table raises its own typed Changed, Changing, Deleted and Deleting events after the
 * matching base DataTable event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;

/// <summary>
/// The DataSet itself owns both tables. The two fields below only cache references to them for the
/// typed LoadingTimes and Trace properties.
/// </summary>
[Serializable, DebuggerStepThrough, ToolboxItem(true), DesignerCategory("code")]
public class SqlStatistics : DataSet
{
    /// <summary>
    /// Set by InitClass or InitVars, and null when the Tables collection has no table named
    /// LoadingTimes.
    /// </summary>
    private LoadingTimesDataTable tableLoadingTimes;
    /// <summary>
    /// Set the same way as tableLoadingTimes, from the table named Trace.
    /// </summary>
    private TraceDataTable tableTrace;

    /// <summary>
    /// Builds a fresh, empty data set with both tables and their full column schema already in
    /// place.
    /// </summary>
    public SqlStatistics()
    {
        this.InitClass();
        // One handler serves both collections, so removing a table or a relation later rebinds the
        // cached fields through SchemaChanged.
        CollectionChangeEventHandler handler = new CollectionChangeEventHandler(this.SchemaChanged);
        this.Tables.CollectionChanged += handler;
        this.Relations.CollectionChanged += handler;
    }

    /// <summary>
    /// Runtime deserialization path: rebuilds the schema from a stored XML schema string when one
    /// is present, and falls back to the built-in schema when it is not.
    /// </summary>
    protected SqlStatistics(SerializationInfo info, StreamingContext context)
    {
        // The "XmlSchema" entry holds the schema text. When it is null, nothing describes the
        // tables, so the else branch builds them from code.
        string data = (string) info.GetValue("XmlSchema", typeof(string));
        if (data != null)
        {
            // The schema goes into a plain DataSet first, so the typed tables can be created with
            // the right names and table-level settings before their columns arrive.
            DataSet set = new DataSet();
            set.ReadXmlSchema(new XmlTextReader(new StringReader(data)));
            if (set.Tables["LoadingTimes"] != null)
            {
                // The copy constructor takes only names and settings, not columns. The table added
                // here starts with no columns until the Merge below fills it.
                this.Tables.Add(new LoadingTimesDataTable(set.Tables["LoadingTimes"]));
            }
            if (set.Tables["Trace"] != null)
            {
                this.Tables.Add(new TraceDataTable(set.Tables["Trace"]));
            }
            // These data set settings are copied before the Merge so that the merged tables and
            // constraints are set up under the stored case and culture rules.
            base.DataSetName = set.DataSetName;
            base.Prefix = set.Prefix;
            base.Namespace = set.Namespace;
            base.Locale = set.Locale;
            base.CaseSensitive = set.CaseSensitive;
            base.EnforceConstraints = set.EnforceConstraints;
            // MissingSchemaAction.Add brings the columns and constraints from the plain set into
            // the matching typed tables. Tables that exist only in the stored schema are added as
            // plain DataTables.
            this.Merge(set, false, MissingSchemaAction.Add);
            // After the Merge the columns exist, so InitVars can now bind the table fields and
            // each table's column fields. Typed row access before this point would hit null
            // columns.
            this.InitVars();
        }
        else
        {
            // With no stored schema, the built-in schema from InitClass is used instead.
            this.InitClass();
        }
        // Row data is loaded only after the tables and columns exist, whichever branch built them.
        this.GetSerializationData(info, context);
        // The handlers are attached last, so the table adds above do not trigger SchemaChanged
        // during construction.
        CollectionChangeEventHandler handler = new CollectionChangeEventHandler(this.SchemaChanged);
        this.Tables.CollectionChanged += handler;
        this.Relations.CollectionChanged += handler;
    }

    /// <summary>
    /// The base Clone copies the schema but not the cached fields. Without InitVars the clone's
    /// typed properties would not point at the clone's own tables.
    /// </summary>
    public override DataSet Clone()
    {
        SqlStatistics statistics = (SqlStatistics) base.Clone();
        statistics.InitVars();
        return statistics;
    }

    /// <summary>
    /// Produces the schema used when the data set is serialized. It writes its own schema to memory
    /// and reads it back as an XmlSchema object.
    /// </summary>
    protected override XmlSchema GetSchemaSerializable()
    {
        MemoryStream w = new MemoryStream();
        this.WriteXmlSchema(new XmlTextWriter(w, null));
        // The writer leaves the stream position at the end. Rewinding to 0 lets XmlSchema.Read
        // start at the first byte instead of reading nothing.
        w.Position = 0L;
        return XmlSchema.Read(new XmlTextReader(w), null);
    }

    /// <summary>
    /// Rebinds the cached table fields by name and then the cached column fields inside each table.
    /// It must run after any step that replaces tables or columns.
    /// </summary>
    internal void InitVars()
    {
        // A table that is missing yields null, and the null check below then skips its column
        // binding, leaving tableLoadingTimes null.
        this.tableLoadingTimes = (LoadingTimesDataTable) this.Tables["LoadingTimes"];
        if (this.tableLoadingTimes != null)
        {
            this.tableLoadingTimes.InitVars();
        }
        this.tableTrace = (TraceDataTable) this.Tables["Trace"];
        if (this.tableTrace != null)
        {
            this.tableTrace.InitVars();
        }
    }

    /// <summary>
    /// Sets the built-in data set settings and adds both tables. Each table's parameterless
    /// constructor creates its own columns and key.
    /// </summary>
    private void InitClass()
    {
        base.DataSetName = "SqlStatistics";
        base.Prefix = "";
        base.Namespace = "http://tempuri.org/SqlStatistics.xsd";
        // A fixed culture makes string comparison and sorting in both tables independent of the
        // machine's current culture.
        base.Locale = new System.Globalization.CultureInfo("en-US");
        // With CaseSensitive false, string comparisons in both tables ignore case.
        base.CaseSensitive = false;
        // With constraints enforced, a duplicate LfdNr in either table raises an error as soon as
        // it is written, not later.
        base.EnforceConstraints = true;
        this.tableLoadingTimes = new LoadingTimesDataTable();
        this.Tables.Add(this.tableLoadingTimes);
        this.tableTrace = new TraceDataTable();
        this.Tables.Add(this.tableTrace);
    }

    /// <summary>
    /// XML deserialization path. It follows the same rebuild steps as the serialization
    /// constructor, but takes both schema and data from the XML reader.
    /// </summary>
    protected override void ReadXmlSerializable(XmlReader reader)
    {
        // Reset clears existing tables, relations and settings, so the tables added below do not
        // clash by name with the ones built by InitClass.
        this.Reset();
        DataSet set = new DataSet();
        // ReadXml reads the inline schema and the rows together into the plain set, so the Merge
        // below carries data as well as columns.
        set.ReadXml(reader);
        if (set.Tables["LoadingTimes"] != null)
        {
            this.Tables.Add(new LoadingTimesDataTable(set.Tables["LoadingTimes"]));
        }
        if (set.Tables["Trace"] != null)
        {
            this.Tables.Add(new TraceDataTable(set.Tables["Trace"]));
        }
        base.DataSetName = set.DataSetName;
        base.Prefix = set.Prefix;
        base.Namespace = set.Namespace;
        base.Locale = set.Locale;
        base.CaseSensitive = set.CaseSensitive;
        base.EnforceConstraints = set.EnforceConstraints;
        // preserveChanges false means incoming values replace current ones. The typed tables are
        // empty at this point, so rows are simply copied in.
        this.Merge(set, false, MissingSchemaAction.Add);
        // Without this call, LoadingTimes and Trace would keep returning the tables discarded by
        // Reset.
        this.InitVars();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
    public LoadingTimesDataTable LoadingTimes
    {
        get
        {
            return this.tableLoadingTimes;
        }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public TraceDataTable Trace
    {
        get
        {
            return this.tableTrace;
        }
    }

    /// <summary>
    /// Returning false keeps designer code generation from writing out the Tables collection, since
    /// the class builds its tables itself.
    /// </summary>
    protected override bool ShouldSerializeTables()
    {
        return false;
    }

    /// <summary>
    /// Relations are likewise kept out of designer serialization. InitClass defines no relations.
    /// </summary>
    protected override bool ShouldSerializeRelations()
    {
        return false;
    }

    /// <summary>
    /// Designers find ShouldSerialize methods named after a property by reflection. Returning false
    /// here and in ShouldSerializeTrace keeps the typed table properties out of generated code.
    /// </summary>
    private bool ShouldSerializeLoadingTimes()
    {
        return false;
    }

    private bool ShouldSerializeTrace()
    {
        return false;
    }

    /// <summary>
    /// Runs for both the Tables and Relations collections, but only removals matter here.
    /// </summary>
    private void SchemaChanged(object sender, CollectionChangeEventArgs e)
    {
        // After a removal, InitVars sets the field of a removed table to null. For example, after
        // Tables.Remove("Trace") the Trace property returns null instead of a detached table.
        if (e.Action == CollectionChangeAction.Remove)
        {
            this.InitVars();
        }
    }

    /// <summary>
    /// Typed table of loading-time records, keyed by an auto-increment LfdNr. Enumerating it yields
    /// its rows.
    /// </summary>
    [DebuggerStepThrough]
    public class LoadingTimesDataTable : DataTable, IEnumerable
    {
        /// <summary>
        /// Each column field is set by InitClass or by InitVars, and is null until one of them has
        /// run against a table that has the column.
        /// </summary>
        private DataColumn columnAnzahl_Datensätze;
        private DataColumn columnBMId;
        private DataColumn columnDatensätze_pro_Sekunde;
        private DataColumn columnLadedauer;
        private DataColumn columnLfdNr;
        private DataColumn columnOperation;
        private DataColumn columnTabellenname;
        private DataColumn columnTimestamp;
        private DataColumn columnWBId;

        /// <summary>
        /// Each of the four typed events is raised right after the matching base DataTable event,
        /// with the row already cast to LoadingTimesRow.
        /// </summary>
        public event LoadingTimesRowChangeEventHandler LoadingTimesRowChanged;

        public event LoadingTimesRowChangeEventHandler LoadingTimesRowChanging;

        public event LoadingTimesRowChangeEventHandler LoadingTimesRowDeleted;

        public event LoadingTimesRowChangeEventHandler LoadingTimesRowDeleting;

        /// <summary>
        /// Creates the table under the fixed name LoadingTimes, with its full column schema.
        /// </summary>
        internal LoadingTimesDataTable() : base("LoadingTimes")
        {
            this.InitClass();
        }

        /// <summary>
        /// Copy constructor used while rebuilding from a schema. It copies the name and table-level
        /// settings but no columns. The source table must belong to a DataSet, because its settings
        /// are compared with that set's settings.
        /// </summary>
        internal LoadingTimesDataTable(DataTable table) : base(table.TableName)
        {
            // A setting is copied only when it differs from the owning set, so in the usual case
            // the table keeps following the data set's value.
            if (table.CaseSensitive != table.DataSet.CaseSensitive)
            {
                this.CaseSensitive = table.CaseSensitive;
            }
            // Cultures are compared by name, so two different CultureInfo objects for the same
            // culture count as equal.
            if (table.Locale.ToString() != table.DataSet.Locale.ToString())
            {
                this.Locale = table.Locale;
            }
            if (table.Namespace != table.DataSet.Namespace)
            {
                this.Namespace = table.Namespace;
            }
            // Prefix, MinimumCapacity and DisplayExpression are copied without any comparison.
            this.Prefix = table.Prefix;
            this.MinimumCapacity = table.MinimumCapacity;
            this.DisplayExpression = table.DisplayExpression;
        }

        public void AddLoadingTimesRow(LoadingTimesRow row)
        {
            base.Rows.Add(row);
        }

        /// <summary>
        /// Parameter order has to match the column order from InitClass, because the values are
        /// written by position into ItemArray.
        /// </summary>
        public LoadingTimesRow AddLoadingTimesRow(int Operation, string Tabellenname, int BMId, int WBId, TimeSpan Ladedauer, int Anzahl_Datensätze, uint Datensätze_pro_Sekunde, DateTime Timestamp)
        {
            LoadingTimesRow row = (LoadingTimesRow) this.NewRow();
            // The null in the first slot leaves LfdNr to auto-increment. With the default seed 0
            // and step 1, the first row added gets LfdNr 0 and the next gets 1. Adding the row
            // enforces the unique key and raises the Changing and Changed events.
            row.ItemArray = new object[] { null, Operation, Tabellenname, BMId, WBId, Ladedauer, Anzahl_Datensätze, Datensätze_pro_Sekunde, Timestamp };
            this.Rows.Add(row);
            return row;
        }

        public override DataTable Clone()
        {
            LoadingTimesDataTable table = (LoadingTimesDataTable) base.Clone();
            table.InitVars();
            return table;
        }

        /// <summary>
        /// Looks the row up through the primary key that InitClass sets on LfdNr. When no row has
        /// that key, Find returns null.
        /// </summary>
        public LoadingTimesRow FindByLfdNr(int LfdNr)
        {
            return (LoadingTimesRow) this.Rows.Find(new object[] { LfdNr });
        }

        public IEnumerator GetEnumerator()
        {
            return this.Rows.GetEnumerator();
        }

        /// <summary>
        /// Base operations such as Clone create new tables through this method, so new instances
        /// keep the typed table class and its columns.
        /// </summary>
        protected override DataTable CreateInstance()
        {
            return new LoadingTimesDataTable();
        }

        /// <summary>
        /// Binds fields by column name, so the strings here must match the names created in
        /// InitClass exactly, spaces and umlauts included.
        /// </summary>
        internal void InitVars()
        {
            this.columnLfdNr = base.Columns["LfdNr"];
            this.columnOperation = base.Columns["Operation"];
            this.columnTabellenname = base.Columns["Tabellenname"];
            this.columnBMId = base.Columns["BMId"];
            this.columnWBId = base.Columns["WBId"];
            this.columnLadedauer = base.Columns["Ladedauer"];
            // The column name contains a space, while the field and property names use an
            // underscore in its place.
            this.columnAnzahl_Datensätze = base.Columns["Anzahl Datensätze"];
            this.columnDatensätze_pro_Sekunde = base.Columns["Datensätze pro Sekunde"];
            this.columnTimestamp = base.Columns["Timestamp"];
        }

        /// <summary>
        /// Adds nine columns in a fixed order that AddLoadingTimesRow relies on, then makes LfdNr
        /// the key.
        /// </summary>
        private void InitClass()
        {
            this.columnLfdNr = new DataColumn("LfdNr", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnLfdNr);
            this.columnOperation = new DataColumn("Operation", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnOperation);
            this.columnTabellenname = new DataColumn("Tabellenname", typeof(string), null, MappingType.Element);
            base.Columns.Add(this.columnTabellenname);
            this.columnBMId = new DataColumn("BMId", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnBMId);
            this.columnWBId = new DataColumn("WBId", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnWBId);
            this.columnLadedauer = new DataColumn("Ladedauer", typeof(TimeSpan), null, MappingType.Element);
            base.Columns.Add(this.columnLadedauer);
            this.columnAnzahl_Datensätze = new DataColumn("Anzahl Datensätze", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnAnzahl_Datensätze);
            this.columnDatensätze_pro_Sekunde = new DataColumn("Datensätze pro Sekunde", typeof(uint), null, MappingType.Element);
            base.Columns.Add(this.columnDatensätze_pro_Sekunde);
            this.columnTimestamp = new DataColumn("Timestamp", typeof(DateTime), null, MappingType.Element);
            base.Columns.Add(this.columnTimestamp);
            // The true argument makes this constraint the table's primary key, which FindByLfdNr
            // depends on.
            this.Constraints.Add(new UniqueConstraint("LoadingTimesKey", new DataColumn[] { this.columnLfdNr }, true));
            // AutoIncrement fills LfdNr when a row is created, so callers normally never set it.
            // AllowDBNull false and Unique repeat what the primary key already requires.
            this.columnLfdNr.AutoIncrement = true;
            this.columnLfdNr.AllowDBNull = false;
            this.columnLfdNr.Unique = true;
        }

        public LoadingTimesRow NewLoadingTimesRow()
        {
            return (LoadingTimesRow) this.NewRow();
        }

        /// <summary>
        /// Base row creation calls this method, so every row in this table is a LoadingTimesRow and
        /// the casts in the accessors and events hold.
        /// </summary>
        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new LoadingTimesRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(LoadingTimesRow);
        }

        /// <summary>
        /// The base handler runs first, so plain RowChanged subscribers are notified before typed
        /// subscribers.
        /// </summary>
        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
            if (this.LoadingTimesRowChanged != null)
            {
                this.LoadingTimesRowChanged(this, new LoadingTimesRowChangeEvent((LoadingTimesRow) e.Row, e.Action));
            }
        }

        protected override void OnRowChanging(DataRowChangeEventArgs e)
        {
            base.OnRowChanging(e);
            if (this.LoadingTimesRowChanging != null)
            {
                this.LoadingTimesRowChanging(this, new LoadingTimesRowChangeEvent((LoadingTimesRow) e.Row, e.Action));
            }
        }

        protected override void OnRowDeleted(DataRowChangeEventArgs e)
        {
            base.OnRowDeleted(e);
            if (this.LoadingTimesRowDeleted != null)
            {
                this.LoadingTimesRowDeleted(this, new LoadingTimesRowChangeEvent((LoadingTimesRow) e.Row, e.Action));
            }
        }

        protected override void OnRowDeleting(DataRowChangeEventArgs e)
        {
            base.OnRowDeleting(e);
            if (this.LoadingTimesRowDeleting != null)
            {
                this.LoadingTimesRowDeleting(this, new LoadingTimesRowChangeEvent((LoadingTimesRow) e.Row, e.Action));
            }
        }

        /// <summary>
        /// Remove takes the row out of the collection entirely, rather than marking it Deleted as
        /// DataRow.Delete would.
        /// </summary>
        public void RemoveLoadingTimesRow(LoadingTimesRow row)
        {
            this.Rows.Remove(row);
        }

        /// <summary>
        /// Browsable(false) keeps this row count out of property grids.
        /// </summary>
        [Browsable(false)]
        public int Count
        {
            get
            {
                return base.Rows.Count;
            }
        }

        /// <summary>
        /// Internal so that LoadingTimesRow can reach the bound columns. The same holds for the
        /// other column properties below.
        /// </summary>
        internal DataColumn Anzahl_DatensätzeColumn
        {
            get
            {
                return this.columnAnzahl_Datensätze;
            }
        }

        internal DataColumn BMIdColumn
        {
            get
            {
                return this.columnBMId;
            }
        }

        internal DataColumn Datensätze_pro_SekundeColumn
        {
            get
            {
                return this.columnDatensätze_pro_Sekunde;
            }
        }

        internal DataColumn LadedauerColumn
        {
            get
            {
                return this.columnLadedauer;
            }
        }

        internal DataColumn LfdNrColumn
        {
            get
            {
                return this.columnLfdNr;
            }
        }

        internal DataColumn OperationColumn
        {
            get
            {
                return this.columnOperation;
            }
        }

        internal DataColumn TabellennameColumn
        {
            get
            {
                return this.columnTabellenname;
            }
        }

        internal DataColumn TimestampColumn
        {
            get
            {
                return this.columnTimestamp;
            }
        }

        internal DataColumn WBIdColumn
        {
            get
            {
                return this.columnWBId;
            }
        }

        /// <summary>
        /// Indexes by position in the Rows collection, not by LfdNr. After removals, index and key
        /// can differ.
        /// </summary>
        public LoadingTimesRow this[int index]
        {
            get
            {
                return (LoadingTimesRow) this.Rows[index];
            }
        }
    }

    /// <summary>
    /// Typed row for LoadingTimes. Each property reads and writes through the column fields cached
    /// on the owning table.
    /// </summary>
    [DebuggerStepThrough]
    public class LoadingTimesRow : DataRow
    {
        private LoadingTimesDataTable tableLoadingTimes;

        /// <summary>
        /// Caches the owning table once. The row's accessors then depend on that table's column
        /// fields already being bound.
        /// </summary>
        internal LoadingTimesRow(DataRowBuilder rb) : base(rb)
        {
            this.tableLoadingTimes = (LoadingTimesDataTable) this.Table;
        }

        /// <summary>
        /// Check the Is…Null methods before reading a nullable property, because reading a DBNull
        /// value through the typed getter throws.
        /// </summary>
        public bool IsAnzahl_DatensätzeNull()
        {
            return base.IsNull(this.tableLoadingTimes.Anzahl_DatensätzeColumn);
        }

        public bool IsBMIdNull()
        {
            return base.IsNull(this.tableLoadingTimes.BMIdColumn);
        }

        public bool IsDatensätze_pro_SekundeNull()
        {
            return base.IsNull(this.tableLoadingTimes.Datensätze_pro_SekundeColumn);
        }

        public bool IsLadedauerNull()
        {
            return base.IsNull(this.tableLoadingTimes.LadedauerColumn);
        }

        public bool IsOperationNull()
        {
            return base.IsNull(this.tableLoadingTimes.OperationColumn);
        }

        public bool IsTabellennameNull()
        {
            return base.IsNull(this.tableLoadingTimes.TabellennameColumn);
        }

        public bool IsTimestampNull()
        {
            return base.IsNull(this.tableLoadingTimes.TimestampColumn);
        }

        public bool IsWBIdNull()
        {
            return base.IsNull(this.tableLoadingTimes.WBIdColumn);
        }

        /// <summary>
        /// Stores DBNull in the column. After this call, IsAnzahl_DatensätzeNull returns true and
        /// the typed getter throws.
        /// </summary>
        public void SetAnzahl_DatensätzeNull()
        {
            base[this.tableLoadingTimes.Anzahl_DatensätzeColumn] = Convert.DBNull;
        }

        public void SetBMIdNull()
        {
            base[this.tableLoadingTimes.BMIdColumn] = Convert.DBNull;
        }

        public void SetDatensätze_pro_SekundeNull()
        {
            base[this.tableLoadingTimes.Datensätze_pro_SekundeColumn] = Convert.DBNull;
        }

        public void SetLadedauerNull()
        {
            base[this.tableLoadingTimes.LadedauerColumn] = Convert.DBNull;
        }

        public void SetOperationNull()
        {
            base[this.tableLoadingTimes.OperationColumn] = Convert.DBNull;
        }

        public void SetTabellennameNull()
        {
            base[this.tableLoadingTimes.TabellennameColumn] = Convert.DBNull;
        }

        public void SetTimestampNull()
        {
            base[this.tableLoadingTimes.TimestampColumn] = Convert.DBNull;
        }

        public void SetWBIdNull()
        {
            base[this.tableLoadingTimes.WBIdColumn] = Convert.DBNull;
        }

        /// <summary>
        /// Every getter in this class except LfdNr casts the stored object, and turns the
        /// InvalidCastException raised by a DBNull value into a StrongTypingException.
        /// </summary>
        public int Anzahl_Datensätze
        {
            get
            {
                try
                {
                    return (int) base[this.tableLoadingTimes.Anzahl_DatensätzeColumn];
                }
                catch (InvalidCastException exception)
                {
                    // The original cast failure is kept as the inner exception.
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            // Setting a value goes through the DataRow indexer, so it raises the table's Changing
            // and Changed events when the row belongs to a table.
            set
            {
                base[this.tableLoadingTimes.Anzahl_DatensätzeColumn] = value;
            }
        }

        public int BMId
        {
            get
            {
                try
                {
                    return (int) base[this.tableLoadingTimes.BMIdColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.BMIdColumn] = value;
            }
        }

        /// <summary>
        /// The column is typed uint, so the getter casts to uint, and the stored value must really
        /// be a uint for the cast to work.
        /// </summary>
        public uint Datensätze_pro_Sekunde
        {
            get
            {
                try
                {
                    return (uint) base[this.tableLoadingTimes.Datensätze_pro_SekundeColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.Datensätze_pro_SekundeColumn] = value;
            }
        }

        public TimeSpan Ladedauer
        {
            get
            {
                try
                {
                    return (TimeSpan) base[this.tableLoadingTimes.LadedauerColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.LadedauerColumn] = value;
            }
        }

        /// <summary>
        /// No DBNull handling here, because the column does not allow null and auto-increment fills
        /// it when the row is created.
        /// </summary>
        public int LfdNr
        {
            get
            {
                return (int) base[this.tableLoadingTimes.LfdNrColumn];
            }
            // With constraints enforced, writing an LfdNr that another row in the table already
            // has throws.
            set
            {
                base[this.tableLoadingTimes.LfdNrColumn] = value;
            }
        }

        public int Operation
        {
            get
            {
                try
                {
                    return (int) base[this.tableLoadingTimes.OperationColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.OperationColumn] = value;
            }
        }

        /// <summary>
        /// Even for a string, a DBNull value fails the cast, so Tabellenname does not return null
        /// for an empty cell. It throws.
        /// </summary>
        public string Tabellenname
        {
            get
            {
                try
                {
                    return (string) base[this.tableLoadingTimes.TabellennameColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.TabellennameColumn] = value;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                try
                {
                    return (DateTime) base[this.tableLoadingTimes.TimestampColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.TimestampColumn] = value;
            }
        }

        public int WBId
        {
            get
            {
                try
                {
                    return (int) base[this.tableLoadingTimes.WBIdColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableLoadingTimes.WBIdColumn] = value;
            }
        }
    }

    /// <summary>
    /// Event data for the typed LoadingTimes events. It carries the affected row and the
    /// DataRowAction from the base event.
    /// </summary>
    [DebuggerStepThrough]
    public class LoadingTimesRowChangeEvent : EventArgs
    {
        private DataRowAction eventAction;
        private SqlStatistics.LoadingTimesRow eventRow;

        public LoadingTimesRowChangeEvent(SqlStatistics.LoadingTimesRow row, DataRowAction action)
        {
            this.eventRow = row;
            this.eventAction = action;
        }

        public DataRowAction Action
        {
            get
            {
                return this.eventAction;
            }
        }

        public SqlStatistics.LoadingTimesRow Row
        {
            get
            {
                return this.eventRow;
            }
        }
    }

    /// <summary>
    /// Typed table of trace records with the same structure as LoadingTimesDataTable: an
    /// auto-increment LfdNr key plus four data columns.
    /// </summary>
    [DebuggerStepThrough]
    public class TraceDataTable : DataTable, IEnumerable
    {
        private DataColumn columnErrorNr;
        private DataColumn columnLfdNr;
        private DataColumn columnMessage_;
        private DataColumn columnStatement;
        private DataColumn columnTimestamp;

        /// <summary>
        /// Each of these events is raised right after the matching base DataTable event, with the
        /// row cast to TraceRow.
        /// </summary>
        public event TraceRowChangeEventHandler TraceRowChanged;

        public event TraceRowChangeEventHandler TraceRowChanging;

        public event TraceRowChangeEventHandler TraceRowDeleted;

        public event TraceRowChangeEventHandler TraceRowDeleting;

        internal TraceDataTable() : base("Trace")
        {
            this.InitClass();
        }

        /// <summary>
        /// Works like the LoadingTimes copy constructor. It copies only settings that differ from
        /// the owning set, and the columns arrive later through Merge.
        /// </summary>
        internal TraceDataTable(DataTable table) : base(table.TableName)
        {
            if (table.CaseSensitive != table.DataSet.CaseSensitive)
            {
                this.CaseSensitive = table.CaseSensitive;
            }
            if (table.Locale.ToString() != table.DataSet.Locale.ToString())
            {
                this.Locale = table.Locale;
            }
            if (table.Namespace != table.DataSet.Namespace)
            {
                this.Namespace = table.Namespace;
            }
            this.Prefix = table.Prefix;
            this.MinimumCapacity = table.MinimumCapacity;
            this.DisplayExpression = table.DisplayExpression;
        }

        public void AddTraceRow(TraceRow row)
        {
            base.Rows.Add(row);
        }

        /// <summary>
        /// Values are written by position, so the order Statement, ErrorNr, Message_, Timestamp
        /// must stay the same as the column order in InitClass.
        /// </summary>
        public TraceRow AddTraceRow(string Statement, int ErrorNr, string Message_, DateTime Timestamp)
        {
            TraceRow row = (TraceRow) this.NewRow();
            // The null in the first slot lets LfdNr auto-increment. For example, the first
            // AddTraceRow call on an empty table gets LfdNr 0.
            row.ItemArray = new object[] { null, Statement, ErrorNr, Message_, Timestamp };
            this.Rows.Add(row);
            return row;
        }

        public override DataTable Clone()
        {
            TraceDataTable table = (TraceDataTable) base.Clone();
            table.InitVars();
            return table;
        }

        /// <summary>
        /// Uses the LfdNr primary key and returns null when no row has that key.
        /// </summary>
        public TraceRow FindByLfdNr(int LfdNr)
        {
            return (TraceRow) this.Rows.Find(new object[] { LfdNr });
        }

        public IEnumerator GetEnumerator()
        {
            return this.Rows.GetEnumerator();
        }

        /// <summary>
        /// Keeps base-created copies of this table typed as TraceDataTable.
        /// </summary>
        protected override DataTable CreateInstance()
        {
            return new TraceDataTable();
        }

        /// <summary>
        /// Binds each column field by exact column name. The field stays null if a rebuilt schema
        /// lacks that name.
        /// </summary>
        internal void InitVars()
        {
            this.columnLfdNr = base.Columns["LfdNr"];
            this.columnStatement = base.Columns["Statement"];
            this.columnErrorNr = base.Columns["ErrorNr"];
            // The lookup name ends in a space, the same as the name created in InitClass. A lookup
            // without the space would leave the field null.
            this.columnMessage_ = base.Columns["Message "];
            this.columnTimestamp = base.Columns["Timestamp"];
        }

        private void InitClass()
        {
            this.columnLfdNr = new DataColumn("LfdNr", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnLfdNr);
            this.columnStatement = new DataColumn("Statement", typeof(string), null, MappingType.Element);
            base.Columns.Add(this.columnStatement);
            this.columnErrorNr = new DataColumn("ErrorNr", typeof(int), null, MappingType.Element);
            base.Columns.Add(this.columnErrorNr);
            // The trailing space is part of the column name, and InitVars must use exactly the
            // same string.
            this.columnMessage_ = new DataColumn("Message ", typeof(string), null, MappingType.Element);
            base.Columns.Add(this.columnMessage_);
            this.columnTimestamp = new DataColumn("Timestamp", typeof(DateTime), null, MappingType.Element);
            base.Columns.Add(this.columnTimestamp);
            // The true argument makes LfdNr the primary key that FindByLfdNr relies on.
            this.Constraints.Add(new UniqueConstraint("TraceKey", new DataColumn[] { this.columnLfdNr }, true));
            this.columnLfdNr.AutoIncrement = true;
            this.columnLfdNr.AllowDBNull = false;
            this.columnLfdNr.Unique = true;
        }

        public TraceRow NewTraceRow()
        {
            return (TraceRow) this.NewRow();
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new TraceRow(builder);
        }

        protected override Type GetRowType()
        {
            return typeof(TraceRow);
        }

        /// <summary>
        /// Base subscribers run before typed subscribers, the same order used in the other three
        /// event overrides.
        /// </summary>
        protected override void OnRowChanged(DataRowChangeEventArgs e)
        {
            base.OnRowChanged(e);
            if (this.TraceRowChanged != null)
            {
                this.TraceRowChanged(this, new TraceRowChangeEvent((TraceRow) e.Row, e.Action));
            }
        }

        protected override void OnRowChanging(DataRowChangeEventArgs e)
        {
            base.OnRowChanging(e);
            if (this.TraceRowChanging != null)
            {
                this.TraceRowChanging(this, new TraceRowChangeEvent((TraceRow) e.Row, e.Action));
            }
        }

        protected override void OnRowDeleted(DataRowChangeEventArgs e)
        {
            base.OnRowDeleted(e);
            if (this.TraceRowDeleted != null)
            {
                this.TraceRowDeleted(this, new TraceRowChangeEvent((TraceRow) e.Row, e.Action));
            }
        }

        protected override void OnRowDeleting(DataRowChangeEventArgs e)
        {
            base.OnRowDeleting(e);
            if (this.TraceRowDeleting != null)
            {
                this.TraceRowDeleting(this, new TraceRowChangeEvent((TraceRow) e.Row, e.Action));
            }
        }

        /// <summary>
        /// Takes the row out of the collection entirely, instead of marking it Deleted.
        /// </summary>
        public void RemoveTraceRow(TraceRow row)
        {
            this.Rows.Remove(row);
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                return base.Rows.Count;
            }
        }

        internal DataColumn ErrorNrColumn
        {
            get
            {
                return this.columnErrorNr;
            }
        }

        internal DataColumn LfdNrColumn
        {
            get
            {
                return this.columnLfdNr;
            }
        }

        internal DataColumn Message_Column
        {
            get
            {
                return this.columnMessage_;
            }
        }

        internal DataColumn StatementColumn
        {
            get
            {
                return this.columnStatement;
            }
        }

        internal DataColumn TimestampColumn
        {
            get
            {
                return this.columnTimestamp;
            }
        }

        /// <summary>
        /// Position-based access that does not look at LfdNr.
        /// </summary>
        public TraceRow this[int index]
        {
            get
            {
                return (TraceRow) this.Rows[index];
            }
        }
    }

    /// <summary>
    /// Typed row for Trace. Each accessor goes through the column fields cached on the owning
    /// TraceDataTable.
    /// </summary>
    [DebuggerStepThrough]
    public class TraceRow : DataRow
    {
        private TraceDataTable tableTrace;

        /// <summary>
        /// The cast holds because TraceDataTable creates every one of its rows through
        /// NewRowFromBuilder.
        /// </summary>
        internal TraceRow(DataRowBuilder rb) : base(rb)
        {
            this.tableTrace = (TraceDataTable) this.Table;
        }

        /// <summary>
        /// Call this before reading ErrorNr when the value may be missing, because the typed getter
        /// throws on DBNull.
        /// </summary>
        public bool IsErrorNrNull()
        {
            return base.IsNull(this.tableTrace.ErrorNrColumn);
        }

        public bool IsMessage_Null()
        {
            return base.IsNull(this.tableTrace.Message_Column);
        }

        public bool IsStatementNull()
        {
            return base.IsNull(this.tableTrace.StatementColumn);
        }

        public bool IsTimestampNull()
        {
            return base.IsNull(this.tableTrace.TimestampColumn);
        }

        /// <summary>
        /// After this call, IsErrorNrNull returns true and the ErrorNr getter throws.
        /// </summary>
        public void SetErrorNrNull()
        {
            base[this.tableTrace.ErrorNrColumn] = Convert.DBNull;
        }

        public void SetMessage_Null()
        {
            base[this.tableTrace.Message_Column] = Convert.DBNull;
        }

        public void SetStatementNull()
        {
            base[this.tableTrace.StatementColumn] = Convert.DBNull;
        }

        public void SetTimestampNull()
        {
            base[this.tableTrace.TimestampColumn] = Convert.DBNull;
        }

        /// <summary>
        /// Every getter in this class except LfdNr turns the InvalidCastException raised by a
        /// DBNull value into a StrongTypingException.
        /// </summary>
        public int ErrorNr
        {
            get
            {
                try
                {
                    return (int) base[this.tableTrace.ErrorNrColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableTrace.ErrorNrColumn] = value;
            }
        }

        /// <summary>
        /// The key column does not allow null and gets its value from auto-increment, so the getter
        /// reads it without a try block.
        /// </summary>
        public int LfdNr
        {
            get
            {
                return (int) base[this.tableTrace.LfdNrColumn];
            }
            set
            {
                base[this.tableTrace.LfdNrColumn] = value;
            }
        }

        /// <summary>
        /// Backed by the column whose name has a trailing space. A DBNull value throws instead of
        /// returning null.
        /// </summary>
        public string Message_
        {
            get
            {
                try
                {
                    return (string) base[this.tableTrace.Message_Column];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableTrace.Message_Column] = value;
            }
        }

        public string Statement
        {
            get
            {
                try
                {
                    return (string) base[this.tableTrace.StatementColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableTrace.StatementColumn] = value;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                try
                {
                    return (DateTime) base[this.tableTrace.TimestampColumn];
                }
                catch (InvalidCastException exception)
                {
                    throw new StrongTypingException("Der Wert kann nicht ermittelt werden, da er DBNull ist.", exception);
                }
            }
            set
            {
                base[this.tableTrace.TimestampColumn] = value;
            }
        }
    }

    /// <summary>
    /// Event data for the typed Trace events. It carries the affected row and the DataRowAction
    /// from the base event.
    /// </summary>
    [DebuggerStepThrough]
    public class TraceRowChangeEvent : EventArgs
    {
        private DataRowAction eventAction;
        private SqlStatistics.TraceRow eventRow;

        public TraceRowChangeEvent(SqlStatistics.TraceRow row, DataRowAction action)
        {
            this.eventRow = row;
            this.eventAction = action;
        }

        public DataRowAction Action
        {
            get
            {
                return this.eventAction;
            }
        }

        public SqlStatistics.TraceRow Row
        {
            get
            {
                return this.eventRow;
            }
        }
    }

    /// <summary>
    /// Signature for the four typed LoadingTimes events, with the raising table passed as sender.
    /// </summary>
    public delegate void LoadingTimesRowChangeEventHandler(object sender, LoadingTimesRowChangeEvent e);

    /// <summary>
    /// Signature for the four typed Trace events, with the raising table passed as sender.
    /// </summary>
    public delegate void TraceRowChangeEventHandler(object sender, TraceRowChangeEvent e);
}
