namespace Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider
{
    using System;
    using System.Data;

    /// <summary>
    /// The typed data set of the <see cref="DatabaseMessageProvider"/>: the table u_msg holds the
    /// versions of a message in the cultures asked for.
    /// </summary>
    public class DatabaseMessages : DataSet
    {
        /// <summary>
        /// Initializes a new instance with its empty table u_msg.
        /// </summary>
        public DatabaseMessages()
        {
            this.DataSetName = "DatabaseMessages";
            this.u_msg = new u_msgDataTable();
            this.Tables.Add(this.u_msg);
        }

        /// <summary>Gets the table of the messages.</summary>
        public u_msgDataTable u_msg { get; private set; }

        /// <summary>
        /// The messages: the columns are those the provider selects, in this order.
        /// </summary>
        public class u_msgDataTable : DataTable
        {
            /// <summary>
            /// Initializes a new instance with the columns msgNumber, msgCulture, msgVersion and msgData.
            /// </summary>
            public u_msgDataTable()
                : base("u_msg")
            {
                this.msgNumberColumn = this.Columns.Add("msgNumber", typeof(string));
                this.msgCultureColumn = this.Columns.Add("msgCulture", typeof(string));
                this.msgVersionColumn = this.Columns.Add("msgVersion", typeof(int));
                this.msgDataColumn = this.Columns.Add("msgData", typeof(string));
            }

            /// <summary>Gets the column of the message id.</summary>
            public DataColumn msgNumberColumn { get; private set; }

            /// <summary>Gets the column of the culture name ("" for the invariant culture).</summary>
            public DataColumn msgCultureColumn { get; private set; }

            /// <summary>Gets the column of the version; the highest version of a culture counts.</summary>
            public DataColumn msgVersionColumn { get; private set; }

            /// <summary>Gets the column of the message, serialized <see cref="MessageXml"/>.</summary>
            public DataColumn msgDataColumn { get; private set; }

            /// <inheritdoc />
            protected override Type GetRowType()
            {
                return typeof(u_msgRow);
            }

            /// <inheritdoc />
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new u_msgRow(builder);
            }
        }

        /// <summary>
        /// A row of the table u_msg.
        /// </summary>
        public class u_msgRow : DataRow
        {
            internal u_msgRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>Gets the message, serialized <see cref="MessageXml"/>.</summary>
            public string msgData
            {
                get { return (string)this[((u_msgDataTable)this.Table).msgDataColumn]; }
            }
        }
    }
}
