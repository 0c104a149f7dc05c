using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
	/// <summary>
	/// Contains an OPTION clause of a statement.
	/// </summary>
	public class ExtendedOptionClause : IOptionClause, IXmlSerializable
	{
		#region Nested Types

		/// <summary>
		/// These element names are shared by ReadXml and WriteXml. Changing one of them breaks
		/// reading of XML written earlier.
		/// </summary>
		private static class XmlString
		{
			public const string Root = "ExtendedOptionClause";
			public const string Clause = "Clause";
		}

		#endregion

		#region Felder
		/// <summary>
		/// Stores the option clause.
		/// </summary>
		private string clause;

		/// <summary>
		/// Stores the lock object.
		/// </summary>
		private readonly object lockObject = new object();
		#endregion

		#region Konstruktor

		/// <summary>
		/// Fills the Eigenschaften des ExtendedOptionClause-Objekts.
		/// </summary>
		/// <param name="clause">Parameter für die OPTION-Klausel im SQL.</param>
		public ExtendedOptionClause(string clause)
		{
			// The clause is stored as given, and null or empty is allowed. Either of them makes
			// the build methods produce no output at all.
			this.clause = clause;
		}
		#endregion

		#region Eigenschaften
		/// <summary>
		/// Not supported!
		/// </summary>
		[Obsolete("Set the fast option via the clause-string.")]
		public int? Fast
		{
			get { throw new NotSupportedException(); }
			// ReSharper disable ValueParameterNotUsed
			set { throw new NotSupportedException(); }
			// ReSharper restore ValueParameterNotUsed
		}
		#endregion

		#region ISqlStatementBuilder-Methoden

		/// <summary>
		/// Baut einen SQL-Code für die OPTION-Klausel innerhalb einer Prozedur zusammen.
		/// </summary>
		/// <param name="commandParameters">Parameter</param>
		/// <returns></returns>
		public string BuildSqlCommand(SqlParameterCollection commandParameters)
		{
			// A parameterized builder is used, but the clause text is appended as it is, so no
			// parameters are added from this class.
			IStatementBuilder sb = new IrwStatementBuilder(WhatToBuild.BuildParameterizedSql, commandParameters, false);
			BuildSqlStatement(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Baut einen SQL-Code für die OPTION-Klausel als String zusammen.
		/// </summary>
		/// <param name="builder"></param>
		/// <returns></returns>
		public void BuildSqlStatement(IStatementBuilder builder)
		{
			Guard.ArgumentNotNull(builder, "builder");
			lock (lockObject)
			{
				// An empty clause writes nothing, so an option clause can always be included
				// without producing an empty "OPTION ()". For example, the clause "RECOMPILE"
				// produces " OPTION (RECOMPILE)", and the leading space separates it from the text
				// before it.
				if (!string.IsNullOrEmpty(clause))
				{
					builder.Append(" OPTION (");
					builder.Append(clause);
					builder.Append(")");
				}

			}
		}

		/// <summary>
		/// Baut einen SQL-Code für die OPTION-Klausel als String zusammen.
		/// </summary>
		/// <returns>Der SQL-Code als String.</returns>
		public string BuildSqlStatement()
		{
			IStatementBuilder sb = new IrwStatementBuilder(WhatToBuild.BuildSqlString, null, false);
			BuildSqlStatement(sb);
			return sb.ToString();
		}
		#endregion

		#region IXmlSerializable-Methoden
		/// <summary>
		/// Wird nicht unterstützt!
		/// </summary>
		/// <returns>null</returns>
		public XmlSchema GetSchema()
		{
			// Die nachfolgende Methode ist bewusst leer, da sie aber von IXmlSerializabel implementiert werden muss
			// ist die Ruckgabe des Wertes NULL => GetSchema() gibt immer NULL zurück.
			// Die Methode sollte derzeit auch nicht aufgerufen werden.
			return null;
		}

		/// <summary>
		/// Holt ein ExtendedOptionClause-Objekt aus einer XmlReader-Instanz.
		/// </summary>
		/// <param name="reader">Xml-Datei</param>
		public void ReadXml(XmlReader reader)
		{
			lock (lockObject)
			{
				Guard.ArgumentNotNull(reader, "reader");
				// Top-level nodes before the root, such as the XML declaration or whitespace, are
				// skipped until the root element is reached.
				while (reader.Depth == 0 && reader.Name != XmlString.Root)
				{
					reader.Read();
				}
				// This guard rejects a reader that stopped on some other element, for example when
				// the skip loop left depth 0 before reaching the root.
				Guard.ArgumentMatchesCondition(reader.Name == XmlString.Root, "reader");
				if (!reader.IsEmptyElement)
				{
					reader.Read();
					// Unknown child elements are stepped over, so extra content is tolerated. A
					// repeated Clause element overwrites the earlier value, so the last one wins.
					while (!(reader.Name == XmlString.Root && reader.NodeType == XmlNodeType.EndElement))
					{
						if (reader.Name == XmlString.Clause)
						{
							clause = reader.ReadElementContentAsString();
						}
						else
						{
							reader.Read();
						}
					}
				}
				// This moves past the closing or empty root element, so the caller continues with
				// the node that follows.
				reader.Read();
			}
		}

		/// <summary>
		/// Schreibt das ExtendedOptionClause-Objekt in eine XmlWriter-Instanz.
		/// </summary>
		/// <param name="writer">Ziel-Xml-Datei</param>
		public void WriteXml(XmlWriter writer)
		{
			lock (lockObject)
			{
				Guard.ArgumentNotNull(writer, "writer");
				writer.WriteStartElement(XmlString.Root);
				// These attributes are written but never read back by ReadXml. They are there for
				// whoever resolves the type from the XML.
				writer.WriteAttributeString("innerType", GetType().AssemblyQualifiedName);
				writer.WriteAttributeString("typeCatalog", typeof(IOptionClause).Namespace + ".IOptionClause");
				writer.WriteAttributeString("version", "1");
				writer.WriteStartElement(XmlString.Clause);
				writer.WriteValue(clause);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
