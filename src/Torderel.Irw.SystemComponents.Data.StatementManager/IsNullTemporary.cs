using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Class for IsNullTemporary-statements
    /// </summary>
    public class IsNullTemporary : IIsNullCondition
    {
        /// <summary>
        /// A single lock guards both field and bNot, so a build or clone sees a matching pair of
        /// values.
        /// </summary>
        private readonly object lockObject = new object();
        private readonly IExtendedSqlStatementService statementService;
        private IForSelect field;
        private bool bNot;

        /// <summary>
        /// Construktor
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        public IsNullTemporary(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        /// <param name="statementService">The statement service.</param>
        /// <param name="field">The field.</param>
        /// <param name="not">Not-condition</param>
        public IsNullTemporary(IExtendedSqlStatementService statementService, IForSelect field, bool not)
            : this(statementService)
        {
            this.field = field;
            bNot = not;
        }

        /// <summary>
        /// Liefert oder setzt ein ForSelect Objekt
        /// </summary>
        public IForSelect ForSelect
        {
            get
            {
                lock (lockObject)
                {
                    return this.field;
                }
            }

            set
            {
                lock (lockObject)
                {
                    this.field = value;
                }
            }
        }

        /// <summary>
        /// Liefert oder setzt das IField
        /// </summary>
        public IField Field
        {
            get
            {
                lock (lockObject)
                {
                    // Direct cast: this throws InvalidCastException when the stored object is an
                    // IForSelect but not an IField. The ForSelect getter has no such limit.
                    return (IField)this.field;
                }
            }

            set
            {
                lock (lockObject)
                {
                    this.field = value;
                }
            }
        }

        #region IIsNullCondition Members

        /// <summary>
        /// Liefert oder setzt das Not-Kennzeichen
        /// </summary>
        public bool Not
        {
            get
            {
                lock (lockObject)
                {
                    return bNot;
                }
            }

            set
            {
                lock (lockObject)
                {
                    bNot = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// Output has the form "(&lt;column&gt; IS [NOT] NULL )", for example "(t.Col IS NOT NULL
        /// )". The lock keeps field and bNot from changing while the text is written.
        /// </summary>
        private void Build(IStatementBuilder builder, bool suppressTableAlias)
        {
            lock (lockObject)
            {
                builder.Append("(");

                // Columns that can render themselves for a comparison honour suppressTableAlias.
                // Any other object is appended as it is, and the alias flag has no effect on it.
                IForCompare forCompare = field as IForCompare;
                if (forCompare != null)
                {
                    forCompare.ForCompare(builder, suppressTableAlias);
                }
                else
                {
                    builder.Append(field);
                }

                builder.Append(" IS");
                if (bNot)
                {
                    builder.Append(" NOT");
                }

                builder.Append(" NULL )");
            }
        }

        #region ISqlStatementBuilder Members

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="builder">Der StatementBuilder</param>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            BuildSqlStatement(builder, false);
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="builder">Der StatementBuilder</param>
        /// <param name="suppressTableAlias">Gibt an, ob die Spaltennamen ohne Aliasse ausgegeben werden sollen</param>
        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            Build(builder, suppressTableAlias);
        }

        /// <summary>
        /// Erzeugt einen SQL-Command.
        /// </summary>
        /// <param name="commandParameters">Parameter welche dem Command hinzugefügt werden sollen</param>
        /// <param name="suppressTableAlias">Gibt an, ob die Spaltennamen ohne Aliasse ausgegeben werden sollen</param>
        /// <returns>Gibt den erstellten SQL-Command zurück</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            // Only the builder-based overloads produce SQL. This overload, and the string
            // overloads that reach it, throw.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="suppressTableAlias">Gibt an, ob die Spaltennamen ohne Aliasse ausgegeben werden sollen</param>
        /// <returns>Gibt den erstellten SQL-FromBereich zurück</returns>
        public string BuildSqlStatement(bool suppressTableAlias)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Erzeugt einen SQL-Command.
        /// </summary>
        /// <param name="commandParameters">Parameter welche dem Command hinzugefügt werden sollen</param>
        /// <returns>Gibt den erstellten SQL-Command zurück</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            return BuildSqlCommand(commandParameters, false);
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <returns>Gibt den erstellten SQL-FromBereich zurück</returns>
        public string BuildSqlStatement()
        {
            return BuildSqlStatement(false);
        }
        #endregion

        #region ICondition Members

        /// <summary>
        /// Liefert die Anzahl
        /// </summary>
        public int Count
        {
            // A single condition counts as one element, and the indexer only answers for index 0.
            get { return 1; }
        }
        #endregion

        #region IHasInnerTables Members

        /// <summary>
        /// Liefert die verschachtelten Datenquellen
        /// </summary>
        public IList<ITable> InnerTables
        {
            get
            {
                lock (lockObject)
                {
                    var compare = this.field as IHasInnerTables;
                    // Without an IHasInnerTables column a new empty list comes back on each call,
                    // so changes made to it are not kept.
                    return compare != null ? compare.InnerTables : new List<ITable>();
                }
            }
        }

        #endregion

        #region ICondition Members

        /// <summary>
        /// Liefert oder setzt die Condition am angegebenen Index
        /// </summary>
        public ICondition this[int index]
        {
            get
            {
                lock (lockObject)
                {
                    if (index == 0)
                    {
                        return this;
                    }

                    // Any index other than 0 gives null instead of throwing.
                    return null;
                }
            }
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Gibt null zurück.
        /// </summary>
        /// <returns>Gibt immer null zurück.</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Liest ein Objekt aus XML ein.
        /// </summary>
        /// <param name="reader">Der Reader aus dem gelesen werden soll.</param>
        public void ReadXml(XmlReader reader)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Schreibt ein Objekt in ein XML.
        /// </summary>
        /// <param name="writer">Der Writer in den geschrieben werden soll.</param>
        public void WriteXml(XmlWriter writer)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Gibt eine zweite identische Instanz des Objektes zurück.
        /// </summary>
        /// <returns>Eine Kopie des aktuellen Objekts.</returns>
        public IIsNullCondition Clone()
        {
            return Clone(statementService.CreateDataSourceCloneHelper());
        }

        /// <summary>
        /// Gibt einen zweite identische Instanz des Objektes zurück.
        /// </summary>
        /// <param name="cloneHelper">Der verwendete Klonhelfer</param>
        /// <returns>Eine geklonte Variante der Bedingung</returns>
        public IIsNullCondition Clone(ICloneHelper cloneHelper)
        {
            lock (lockObject)
            {
                // The column is cloned through cloneHelper and the Not flag is copied;
                // statementService is passed on as the same reference.
                var result = new IsNullTemporary(statementService)
                {
                    ForSelect = cloneHelper.Clone(ForSelect),
                    Not = Not
                };
                return result;
            }
        }

        /// <summary>
        /// Ergänzt das IDataSourceCloneHelper-Interface. Es ist eine Methode für das
        /// Clone mit IDataSourceCloneHelper.
        /// </summary>
        /// <param name="cloneHelper">Der verwendete Clonehelper</param>
        /// <returns>Die gecloneten Werte</returns>
        object IDataSourceCloneHelpable.Clone(IDataSourceCloneHelper cloneHelper)
        {
            return Clone(cloneHelper);
        }

        /// <summary>
        /// Clones the this instance.
        /// </summary>
        /// <returns>A cloned instance of the condition</returns>
        ICondition ICondition.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Implementation of the ICloneable interface.
        /// </summary>
        /// <returns>A cloned instancse of the element</returns>
        object ICloneable.Clone()
        {
            return Clone() as object;
        }
        #endregion

        #region Equal + GetHashCode

        /// <summary>
        /// Überschreibung, damit auch ein Vergleich in VWService.CleanUp funktioniert.
        /// </summary>
        /// <param name="obj">Vergleichsobjekt</param>
        /// <returns>true, wenn gleich; sonst false</returns>
        public override bool Equals(object obj)
        {
            bool retValue = false;
            IsNullTemporary item = obj as IsNullTemporary;
            if (item != null)
            {
                if (this.Not == item.Not)
                {
                    // Two null columns count as equal, but a null column never equals a set one.
                    if (this.ForSelect != null && item.ForSelect != null)
                    {
                        retValue = this.ForSelect.Equals(item.ForSelect);
                    }
                    else if (this.ForSelect == null && item.ForSelect == null)
                    {
                        retValue = true;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Überschreibung, damit auch ein Vergleich in VWService.CleanUp funktioniert.
        /// </summary>
        /// <returns>der berechnete HashCode.</returns>
        public override int GetHashCode()
        {
            int hashCode = 17;
            hashCode = (hashCode * 23) + this.Not.GetHashCode();
            // A null column adds nothing, so it hashes the same way Equals treats two nulls as
            // alike.
            if (this.ForSelect != null)
            {
                hashCode = (hashCode * 23) + this.ForSelect.GetHashCode();
            }

            return hashCode;
        }
        #endregion

        private class XmlString
        {
            public const string Root = "IsNullTemporary";
            public const string Field = "Field";
            public const string Not = "Not";

            private XmlString()
            {
            }
        }
    }
}
