using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Serves an implementation that is used to 
	/// liftup the IUnion interface to an extended interface equivalent.
	/// </summary>
	public class ExtendedUnion : IExtendedUnion, ITraceable
	{
		/// <summary>
		/// Holds the real union; every member of this wrapper forwards to it.
		/// </summary>
		private IUnion innerUnion;
		/// <summary>
		/// Only records disposal; no resource is released and no member checks the flag.
		/// </summary>
		private bool disposed;
		private readonly TraceObject self = new TraceObject(StatementManagerOPCodes.Union);

		private IExtendedSqlStatementService statementService;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedUnion"/> class.
		/// </summary>
		/// <param name="statementService">The statement service.</param>
		internal ExtendedUnion(IExtendedSqlStatementService statementService)
		{
			this.statementService = statementService;
			// A new, empty union comes from the service, so statements are added later through
			// Statements.
			this.innerUnion = this.statementService.CreateUnion();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedUnion"/> class.
		/// </summary>
		/// <param name="statementService">The statement service.</param>
		/// <param name="baseUnion">The base union.</param>
		protected ExtendedUnion(IExtendedSqlStatementService statementService, IUnion baseUnion)
		{
			this.statementService = statementService;
			// Kept by reference, not copied; Clone passes in an already cloned union.
			this.innerUnion = baseUnion;
		}

		#endregion

		#region IUnion Members

		/// <summary>
		/// Ases the table.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="alias">The alias.</param>
		/// <returns> extended union as table</returns>
		public IExtendedUnionAsTable AsExtendedTable(string owner, string alias)
		{
			// The wrapper passes itself, so the table view shares this union and later changes to
			// it show in the table.
			return new ExtendedUnionAsTable(this.statementService, this, owner, alias);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public new IExtendedUnion Clone()
		{
			return this.Clone(this.statementService.CreateDataSourceCloneHelper());
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <param name="cloneHelper">The cloneHelper.</param>
		/// <returns>The cloned object.</returns>
		public IExtendedUnion Clone(ICloneHelper cloneHelper)
		{
			// No null check on the helper: a null helper throws NullReferenceException here.
			return new ExtendedUnion(this.statementService, cloneHelper.Clone(this.innerUnion));
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <param name="cloneHelper">The cloneHelper.</param>
		/// <returns>
		/// The cloned object.
		/// </returns>
		object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
		{
			return this.Clone(cloneHelper);
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		IUnion IUnion.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		IStatement IStatement.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ExtendedUnion"/> is all.
		/// </summary>
		/// <value><c>true</c> if all; otherwise, <c>false</c>.</value>
		public bool All
		{
			get { return this.innerUnion.All; }
			set { this.innerUnion.All = value; }
		}

		#endregion

		#region IUnion Members

		/// <summary>
		/// Ases the table.
		/// </summary>
		/// <returns>A unuionAsTable</returns>
		/// <param name="owner"></param>
		/// <param name="alias"></param>
		public IUnionAsTable AsTable(string owner, string alias)
		{
			// Unlike AsExtendedTable, this returns the inner union's plain table view without the
			// extended wrapper.
			return this.innerUnion.AsTable(owner, alias);
		}

		#endregion

		#region IStatement Members

		/// <summary>
		/// Gets the statements.
		/// </summary>
		/// <value>The statements.</value>
		public IList<ISelectStatement> Statements
		{
			get { return this.innerUnion.Statements; }
		}

		/// <summary>
		/// Builds the SQL command.
		/// </summary>
		/// <returns>The SqlCommand.</returns>
		public SqlCommand BuildSqlCommand()
		{
			return this.BuildSqlCommand(false);
		}

		/// <summary>
		/// Builds the SQL command.
		/// </summary>
		/// <param name="beautify">Beautify or not.</param>
		/// <returns>The SqlCommand.</returns>
		public SqlCommand BuildSqlCommand(bool beautify)
		{
			// Builds are traced, but scopes that finish under the threshold are suppressed so that
			// only slow builds are reported.
			using (SimpleTraceScope scope = this.SimpleScope(StatementManagerOPCodes.BuildCommand))
			{
				SqlCommand result = this.innerUnion.BuildSqlCommand(beautify);
				// The threshold is compared with scope.Duration in that scope's own unit.
				if (scope.Duration < 10000) scope.Suppress();
				scope.Done();
				return result;
			}
		}

		#endregion

		#region ISqlStatementBuilder Members

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <param name="builder">The builder.</param>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			this.innerUnion.BuildSqlStatement(builder);
		}

		/// <summary>
		/// Builds the SQL Command.
		/// </summary>
		/// <param name="commandParameters">The command parameters.</param>
		/// <returns>The command.</returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			return this.innerUnion.BuildSqlCommand(commandParameters);
		}

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <returns>The Statement.</returns>
		public string BuildSqlStatement()
		{
			return this.innerUnion.BuildSqlStatement();
		}

		#endregion

		#region IXmlSerializable Members

		/// <summary>
		/// Returns XmlSchema.
		/// </summary>
		/// <returns>Null.</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Reads the state of the object from the provided XmlReader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public void ReadXml(XmlReader reader)
		{
			((IXmlSerializable)this.innerUnion).ReadXml(reader);
		}

		/// <summary>
		/// Writes the state of the object into the provided XmlWriter.
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteXml(XmlWriter writer)
		{
			((IXmlSerializable)this.innerUnion).WriteXml(writer);
		}

		#endregion

		#region ITraceable Members

		/// <summary>
		/// Gets the trace object.
		/// </summary>
		/// <value>The trace object.</value>
		TraceObject ITraceable.TraceObject
		{
			// Each instance owns its trace object, tagged with the union op code.
			get { return this.self; }
		}

		#endregion

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><c>True</c>to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				this.disposed = true;
			}
		}

		/// <summary>
		/// Releases unmanaged resources and performs other cleanup operations before the current object instance is reclaimed by garbage collection.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// No finalizer is declared here; the call stays for derived types that may add one.
			GC.SuppressFinalize(this);
		}
	}
}
