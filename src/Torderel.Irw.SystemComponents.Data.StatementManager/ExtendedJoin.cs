using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.SystemComponents.Data.Interface;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Joins one <see cref="IExtendedDataSource">DataSourceDescriptor</see> with another.
	/// </summary>
	[Serializable]
	[IrwTypeCatalogEntry(typeof (IExtendedJoin))]
	public class ExtendedJoin : IExtendedJoin, ITraceable
	{
		/// <summary>
		/// Stores an instance of the <see cref="IExtendedSqlStatementService"/> which is used to create statements.
		/// </summary>
		private readonly IExtendedSqlStatementService statementService;

		/// <summary>
		/// Stores an implementation of an <see cref="IJoin"/> to which all calls are forwarded.
		/// </summary>
		private readonly IJoin innerJoin;

		/// <summary>
		/// Index of the master source within this join: 0 for the first source, 1 for the second,
		/// and -1 while none has been set. Clone copies it, and Equals compares it, so two joins
		/// over equal sources differ if their master sides differ.
		/// </summary>
		private int masterSourceIndex = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedJoin"/> class specifying the statement service.
		/// </summary>
		/// <param name="statementService">The statement service to be used to create statements.</param>
		public ExtendedJoin(IExtendedSqlStatementService statementService)
		{
			// Only the service is stored here, so innerJoin stays null on this path. On,
			// MasterSource, the indexer and the build methods all read innerJoin, so they throw
			// NullReferenceException until a constructor that sets innerJoin is used.
			this.statementService = statementService;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedJoin"/> class specifying a source inner join and the statement service.
		/// </summary>
		/// <param name="statementService">The statement service to be used to create statements.</param>
		/// <param name="baseJoin">The inner join to be forwarded with all IJoin calls.</param>
		protected ExtendedJoin(IExtendedSqlStatementService statementService, IJoin baseJoin)
			: this(statementService)
		{
			// The given join is used as it is, not copied. Clone relies on this and passes in a
			// join that the clone helper has already copied.
			innerJoin = baseJoin;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedJoin"/> class specifying all needed parameters to setup the instance and create an internal inner join.
		/// </summary>
		/// <param name="statementService">The statement service to be used to create statements.</param>
		/// <param name="joinType">The join type which defines how this join is supposed to be executed.</param>
		/// <param name="source1">The first IDataSource to be joined together.</param>
		/// <param name="source2">The second IDataSource to be joined together.</param>
		internal ExtendedJoin(IExtendedSqlStatementService statementService, JoinType joinType, IDataSource source1, IDataSource source2)
			: this(statementService)
		{
			// The sources are checked before the service creates the inner join, so a null
			// argument fails here and not somewhere inside the service.
			Guard.ArgumentNotNull(joinType, "joinType");
			Guard.ArgumentNotNull(source1, "source1");
			Guard.ArgumentNotNull(source2, "source2");
			// The inner join must exist before On is assigned, because the On setter writes
			// straight through to innerJoin.
			innerJoin = this.statementService.CreateJoin(joinType, source1, source2);
			// Every join made this way starts with an empty filter, so callers can append
			// conditions to On without creating a collection first.
			var tempCondition = this.statementService.CreateFilter();
			On = tempCondition;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedJoin"/> class specifying all needed parameters to setup the instance including those which are used to create the internals.
		/// </summary>
		/// <param name="dbInfo">The <see cref="IDatabaseInfo"/> to be used to access the Pdm.</param>
		/// <param name="statementService">The statement service to be used to create statements.</param>
		/// <param name="joinType">The join type which determines the type which defines how these sources are supposed to be linked.</param>
		/// <param name="typeName1">The type name of the first class which describes a Pdm table.</param>
		/// <param name="alias1">The alias for the <see cref="IDataSource"/> which will be created through the first type.</param>
		/// <param name="typeName2">The type name of the second class which describes a Pdm table.</param>
		/// <param name="alias2">The alias for the <see cref="IDataSource"/> which will be created through the second type.</param>
		internal ExtendedJoin(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService,
			JoinType joinType, string typeName1, string alias1, string typeName2, string alias2)
			: this(statementService, joinType, statementService.CreateExtendedDataSource(dbInfo, typeName1, alias1), statementService.CreateExtendedDataSource(dbInfo, typeName2, alias2))
		{}

		/// <summary>
		/// Provides access to the on-filter of this join.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Too late...")]
		public IExtendedConditionCollection On
		{
			// The "as" cast returns null when the inner join holds a plain IConditionCollection
			// that is not the extended kind, for example one set through IJoin.On. Callers of this
			// property must handle null even after On has been assigned.
			get { return innerJoin.On as IExtendedConditionCollection; }
			set { innerJoin.On = value; }
		}

		/// <summary>
		/// Reads / writes the master source.
		/// </summary>
		public IDataSource MasterSource
		{
			get
			{
				// If no master has been set, the getter returns null and does not throw.
				if (masterSourceIndex != -1)
				{
					// The index is resolved on every read, so a changed inner source is seen
					// straight away and no stale reference is held.
					return this[masterSourceIndex];
				}
				return null;
			}
			set
			{
				// Matching is by reference, not by Equals. A source that is only equal to, or
				// cloned from, one of the join's sources is rejected.
				if (ReferenceEquals(this[0], value))
				{
					masterSourceIndex = 0;
				}
				else if (ReferenceEquals(this[1], value))
				{
					masterSourceIndex = 1;
				}
				else
				{
					// A value that matches neither source fails this guard, and the previous
					// master index is kept. Passing null also ends up here unless one of the
					// sources is itself null.
					Guard.ArgumentMatchesCondition(false, "MasterSource not found within the IDataSources of the Join.");
				}
			}
		}

		/// <summary>
		/// Gets the master table of this join.
		/// </summary>
		public IExtendedTable GetMasterTable()
		{
			// This walks down through nested joins, following each join's master, until it reaches
			// a table.
			IExtendedTable retval = null;
			retval = MasterSource as IExtendedTable;
			if (retval == null)
			{
				// When the master is itself a join, the search goes into that join's own master.
				// It returns null if that join has no master, or if the chain ends in a source
				// that is neither a table nor a join.
				IExtendedJoin mj = MasterSource as IExtendedJoin;
				if (mj != null)
				{
					retval = mj.GetMasterTable();
				}
			}
			return retval;
		}

		/// <summary>
		/// Provides access to the first and second data sources.
		/// </summary>
		/// <remarks>First data source is index 0, second data source is index 1.</remarks>
		public IDataSource this[int index]
		{
			get { return innerJoin[index]; }
		}

		#region IExtendedDataSource Implementierung

		/// <summary>
		/// Clones the current instance.
		/// </summary>
		/// <returns>An exact copy of the current instance.</returns>
		public IExtendedJoin Clone()
		{
			// A fresh clone helper is used for each top-level clone, so any references the helper
			// resolves are shared only within this one copy.
			return Clone((ICloneHelper)statementService.CreateDataSourceCloneHelper());
		}

		/// <summary>
		/// Clones the current instance using the specified clone helper.
		/// </summary>
		/// <param name="cloneHelper">An instance of the <see cref="ICloneHelper"/> interface used to resolve all references.</param>
		/// <returns>An exact copy of the current instance.</returns>
		public IExtendedJoin Clone(ICloneHelper cloneHelper)
		{
			// The inner join is copied through the helper, while the service is shared between the
			// original and the clone. The master index can be copied as a plain number because the
			// cloned join keeps the same source order: 0 stays the first source and 1 the second.
			var retVal = new ExtendedJoin(statementService, cloneHelper.Clone(innerJoin))
			{
				masterSourceIndex = masterSourceIndex
			};
			return retVal;
		}

		/// <summary>
		/// The cast assumes that every IDataSourceCloneHelper passed in also implements
		/// ICloneHelper. Any other helper throws InvalidCastException.
		/// </summary>
		object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
	    {
            return Clone((ICloneHelper)cloneHelper);
	    }

		IExtendedDataSource IExtendedDataSource.Clone()
		{
			return Clone();
		}

		IDataSource IDataSource.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// All the interface Clone overloads route to the same copy, so they behave the same
		/// whichever interface the caller holds.
		/// </summary>
		IJoin IJoin.Clone()
		{
			return Clone();
		}

		#endregion

		#region IJoin Implementierung

		/// <summary>
		/// Gets the join type of the current instance.
		/// </summary>
		public JoinType JoinType
		{
			get { return innerJoin.JoinType; }
		}

		/// <summary>
		/// Reads / writes the <see cref="IConditionCollection">ConditionCollection</see> that contains the conditions of the on section of a database join.
		/// </summary>
		IConditionCollection IJoin.On
		{
			// The getter returns the extended view, which can be null after a plain collection has
			// been set. The setter accepts any IConditionCollection without checking its type.
			get { return On; }
			set { innerJoin.On = value; }
		}

		/// <summary>
		/// Reads / writes the <see cref="JoinHint">join hint</see> used within the built join sql phrase.
		/// </summary>
		/// <value>The <see cref="JoinHint">join hint</see> to be used within the built join sql phrase.</value>
		/// <seealso cref="IStatementBuilder"/>
		public JoinHint JoinHint
		{
			get { return innerJoin.JoinHint; }
			set { innerJoin.JoinHint = value; }
		}
		#endregion

		#region IDataSource (IExtendedDataSource) Implementierung

		/// <summary>
		/// Gets an enumerable containing all inner table which the current data source defines.
		/// </summary>
		public IEnumerable<IDataSource> InnerSources
		{
			get
			{
				return innerJoin.InnerSources;
			}
		}

		/// <summary>
		/// Creates a <see cref="IFieldCollection">FieldCollection</see> that contains all fields contained within the current <see cref="IExtendedDataSource">data source</see>.
		/// </summary>
		/// <param name="dbInfo">The database info instance to be used to get correct information on needed database metadata.</param>
		/// <returns>A <see cref="IFieldCollection">FieldCollection</see> containing fields for every operational column of the table.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo)
		{
			// A join holds no columns of its own, so field creation is not offered here. Fields
			// have to be created from the individual sources obtained through the indexer.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IFieldCollection">FieldCollection</see> that contains all fields contained within the current <see cref="IExtendedDataSource">data source</see>.
		/// </summary>
		/// <param name="dbInfo">The database info instance to be used to get correct information on needed database metadata.</param>
		/// <param name="useBrackets"><see langword="true"/> if the column names of the returned fields are to be placed in brackets; <see langword="false"/> otherwise.</param>
		/// <returns>A <see cref="IFieldCollection">FieldCollection</see> containing fields for every operational column of the table.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IFieldCollection CreateCompleteFieldCollection(IDatabaseInfo dbInfo, bool useBrackets)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified table property (a property mapping to a database column).<br/>
		/// The property name has to be the full qualified name: <br/>
		/// [Host.]Database.Owner.ColumnName
		/// </summary>
		/// <param name="property">The full qualified name of the column this field is supposed to represent.</param>
		/// <param name="alias">The alias (or representation name) which is used within the select section of the built sql phrase.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(string property, string alias)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified table property (a property mapping to a database column).<br/>
		/// The property name has to be the full qualified name: <br/>
		/// [Host.]Database.Owner.ColumnName
		/// </summary>
		/// <param name="property">The full qualified name of the column this field is supposed to represent.</param>
		/// <param name="alias">The alias (or representation name) which is used within the select section of the built sql phrase.</param>
		/// <param name="useBrackets">A bool parameter determining whether the name of the column will be placed within brackets within the sql phrase.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(string property, string alias, bool useBrackets)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified property (a property mapping to a database column) of the specified database info.<br/>
		/// </summary>
		/// <param name="dbInfo">The database info instance where the specified property belongs to.</param>
		/// <param name="property">The unique ID of the property used to identify the correct property.</param>
		/// <param name="alias">The alias (or representation name) which is used within the select section of the built sql phrase.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified property (a property mapping to a database column) of the specified database info.<br/>
		/// </summary>
		/// <param name="dbInfo">The database info instance where the specified property belongs to.</param>
		/// <param name="property">The unique ID of the property used to identify the correct property.</param>
		/// <param name="alias">The alias (or representation name) which is used within the select section of the built sql phrase.</param>
		/// <param name="useBrackets">A bool parameter determining whether the name of the column will be placed within brackets within the sql phrase.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, string alias, bool useBrackets)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified property (a property mapping to a database column) of the specified database info.<br/>
		/// </summary>
		/// <param name="dbInfo">The database info instance where the specified property belongs to.</param>
		/// <param name="property">The unique ID of the property used to identify the correct property.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Creates a <see cref="IField">field</see> for a specified property (a property mapping to a database column) of the specified database info.<br/>
		/// </summary>
		/// <param name="dbInfo">The database info instance where the specified property belongs to.</param>
		/// <param name="property">The unique ID of the property used to identify the correct property.</param>
		/// <param name="useBrackets">A bool parameter determining whether the name of the column will be placed within brackets within the sql phrase.</param>
		/// <returns>A new instance of a class implementing the <see cref="IField">IField</see> interface.</returns>
		/// <exception cref="NotSupportedException">The method is not supported on an <see cref="ExtendedJoin"/>.</exception>
		public IField CreateFieldFromProperty(IDatabaseInfo dbInfo, int property, bool useBrackets)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Reads / writes the <see cref="DataSourceAlias"/> of this join.
		/// </summary>
		public DataSourceAlias Alias
		{
			get { return innerJoin.Alias; }
			set { innerJoin.Alias = value; }
		}
		#endregion

		#region ISqlStatementBuilder Implementierung

		/// <summary>
		/// Builds the current instance (join-sql-string) into a <see cref="IStatementBuilder">StatementBuilder</see>.
		/// Needed especially to build high-performance code with always the same <see cref="IStatementBuilder">StatementBuilder</see> instance.
		/// </summary>
		/// <param name="builder">The <see cref="IStatementBuilder">StatementBuilder</see> into which the current instance is to be built.</param>
		/// <seealso cref="IStatementBuilder"/>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			// The SQL is produced entirely by the inner join. MasterSource is not written into the
			// statement text here.
			innerJoin.BuildSqlStatement(builder);
		}

		/// <summary>
		/// Builds a parameterized sql statement. 
		/// </summary>
		/// <param name="commandParameters">The parameters to be used / merged within the statement.</param>
		/// <returns>The sql statement as string.</returns>
		public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
		{
			return innerJoin.BuildSqlCommand(commandParameters);
		}

		/// <summary>
		/// Building a sql textual representation of the current instance. 
		/// </summary>
		/// <returns>The corresponding sql statement.</returns>
		public string BuildSqlStatement()
		{
			return innerJoin.BuildSqlStatement();
		}
		#endregion

		#region ICloneable Member

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region IXmlSerializable Member

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <exception cref="NotSupportedException">Always thrown.</exception>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a method of IXmlSerializable.")]
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "This is a method of IXmlSerializable.")]
		public XmlSchema GetSchema()
		{
			throw new NotSupportedException();
		}

		///<summary>
		///Generates an object from its XML representation.
		///</summary>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader", Justification = "Not implemented yet")]
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Not implemented yet!")]
		public void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		///Converts an object into its XML representation.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Not implemented yet!")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer", Justification = "Not implemented yet!")]
		public void WriteXml(XmlWriter writer)
		{
			throw new NotSupportedException();
		}

		#endregion

		/// <summary>
		/// Provides access to the context in which this instance is alive.<br/>
		/// This property is only needed in very rare cases and could be deleted or replaced by another version with a newer version of IRW.
		/// </summary>
		public Context Context
		{
			get
			{
				// Any access to Context fails this guard. The return after it is only there so the
				// getter compiles.
				Guard.OperationIsValid(false);
				return null;
			}
			set
			{
				Guard.OperationIsValid(false);
			}
		}

		#region ValueObject<IExtendedJoin> Member
		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		/// <returns>true if the specified Object is equal to the current Object; otherwise, false.</returns>
		/// <remarks>Signature changed to allow derived classes not override Equals(IExtendedJoin) but Equals(Object)</remarks>
		public override bool Equals(object obj)
		{
			bool retVal = false;
			ExtendedJoin sd = obj as ExtendedJoin;
			// Both the master index and the inner join must match. Because the type test is "as
			// ExtendedJoin", an instance of a derived class can compare equal to a base instance.
			if (sd != null && masterSourceIndex == sd.masterSourceIndex)
			{
				retVal = innerJoin.Equals(sd.innerJoin);
			}
			return retVal;
		}

		/// <summary>
		/// Returns the hashcode of this object instance, based on the hashcodes of its values.
		/// </summary>
		/// <returns>The hashcode of this object instance</returns>
		public override int GetHashCode()
		{
			// The hash comes from the inner join and the runtime type only. Leaving out
			// masterSourceIndex keeps it consistent with Equals, since objects that are equal
			// always have the same inner join.
			return EqualsHelper.GetHashCodeWithNullTest(innerJoin, GetType());
		}
		#endregion

		#region ITraceable Members

		/// <summary>
		/// All joins share the Join op-code, so traces tell joins apart by instance and not by
		/// code.
		/// </summary>
		private readonly TraceObject self = new TraceObject(StatementManagerOPCodes.Join);
		TraceObject ITraceable.TraceObject
		{
			get { return self; }
		}

		#endregion
	}
}
