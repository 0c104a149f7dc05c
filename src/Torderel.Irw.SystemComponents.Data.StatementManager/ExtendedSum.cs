using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Serves an implementation that is used to 
	/// liftup the ISum interface to the IExtendedSum interface.
	/// </summary>
	[Serializable]
	[IrwTypeCatalogEntry(typeof(IExtendedSum))]
	public class ExtendedSum : IExtendedSum
	{
		/// <summary>
		/// Every member forwards to this inner sum; it stays null after the parameterless
		/// constructor, so such an instance fails on any forwarding call.
		/// </summary>
		private readonly ISum innerSum;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedSum"/> class.
		/// </summary>
		/// <remarks>
		/// Only for IXmlSerializable.
		/// </remarks>
		public ExtendedSum()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedSum"/> class.
		/// </summary>
		/// <param name="baseSum">The base sum.</param>
		protected ExtendedSum(ISum baseSum)
		{
			// The given sum is kept by reference, not copied; the clone path passes in an already
			// cloned inner sum.
			this.innerSum = baseSum;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExtendedSum"/> class.
		/// </summary>
		/// <param name="dbInfo">The Database information.</param>
		/// <param name="statementService">The statement service.</param>
		/// <param name="typeName">The Typename.</param>
		/// <param name="property">The property.</param>
		internal ExtendedSum(IDatabaseInfo dbInfo, IExtendedSqlStatementService statementService, string typeName, string property)
		{
			// Only the two names are checked; dbInfo and statementService are passed on unchecked.
			Guard.ArgumentNotNullOrEmptyString(typeName, "typeName");
			Guard.ArgumentNotNullOrEmptyString(property, "property");

			// The field is resolved first because the sum aggregate is built around it.
			IExtendedField extendedField = statementService.CreateExtendedField(dbInfo, typeName, property);

			this.innerSum = statementService.CreateSumAggregat(extendedField);
		}

		#region IAggregat Members

		/// <summary>
		/// Obtains an alias for a select.
		/// </summary>
		/// <param name="alias">The alias.</param>
		/// <returns>The IForSelect object.</returns>
		public IForSelect ForSelect(string alias)
		{
			return this.innerSum.ForSelect(alias);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public new IExtendedSum Clone()
		{
			// The clone wraps a clone of the inner sum, so changes to the copy never reach this
			// instance.
			return new ExtendedSum(this.innerSum.Clone());
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		IExtendedAggregat IExtendedAggregat.Clone()
		{
			// Every interface Clone routes to the typed Clone, so all of them return an
			// ExtendedSum.
			return this.Clone();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		ISum ISum.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		IAggregat IAggregat.Clone()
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

		#region IHasInnerFields Members

		/// <summary>
		/// Gets the inner fields.
		/// </summary>
		public IList<IField> InnerFields
		{
			// The cast throws InvalidCastException when the inner sum does not also implement
			// IHasInnerFields.
			get { return ((IHasInnerFields)this.innerSum).InnerFields; }
		}

		#endregion

		#region ISqlStatementBuilder Members

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <param name="builder">The builder.</param>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			this.innerSum.BuildSqlStatement(builder);
		}

		/// <summary>
		/// Builds the SQL Command.
		/// </summary>
		/// <param name="commandParameters">The command parameters.</param>
		/// <returns>The command.</returns>
		public string BuildSqlCommand(System.Data.SqlClient.SqlParameterCollection commandParameters)
		{
			return this.innerSum.BuildSqlCommand(commandParameters);
		}

		/// <summary>
		/// Builds the SQL.
		/// </summary>
		/// <returns>The Statement.</returns>
		public string BuildSqlStatement()
		{
			return this.innerSum.BuildSqlStatement();
		}

		#endregion

		#region IXmlSerializable Members

		/// <summary>
		/// Returns XmlSchema.
		/// </summary>
		/// <returns>Null.</returns>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1822:MarkMembersAsStatic",
			Justification = "This is a method of IXmlSerializable.")]
		[SuppressMessage(
			"Microsoft.Design",
			"CA1024:UsePropertiesWhereAppropriate",
			Justification = "This is a method of IXmlSerializable.")]
		public XmlSchema GetSchema()
		{
			// GetSchema, ReadXml and WriteXml all throw, so this wrapper cannot pass through
			// XmlSerializer in either direction.
			throw new NotImplementedException();
		}

		/// <summary>
		/// Reads the state of the object from the provided XmlReader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1822:MarkMembersAsStatic",
			Justification = "Not implemented yet!")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reader",
			Justification = "Not implemented yet")]
		public void ReadXml(XmlReader reader)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Writes the state of the object into the provided XmlWriter.
		/// </summary>
		/// <param name="writer">The writer.</param>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1822:MarkMembersAsStatic",
			Justification = "Not implemented yet!")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "writer",
			Justification = "Not implemented yet!")]
		public void WriteXml(XmlWriter writer)
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
