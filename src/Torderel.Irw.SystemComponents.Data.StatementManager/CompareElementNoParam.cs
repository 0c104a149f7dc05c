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
    /// Class for ICompareElement for comparing to database columns
    /// </summary>
    public class CompareElementNoParam : ICompareElement
    {
        /// <summary>
        /// Every member delegates to this element, which is made by the service. This class only
        /// changes how the SQL is written.
        /// </summary>
        private readonly ICompareElement innerCompare;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="statementService">IStatementService</param>
        /// <param name="value1">First value for comparing</param>
        /// <param name="value2">Second value for comparing</param>
        /// <param name="compareType">CompareType</param>
        internal CompareElementNoParam(IExtendedSqlStatementService statementService, object value1, object value2, CompareType compareType)
        {
            innerCompare = statementService.CreateCompareElement(value1, value2, compareType);
        }

        /// <summary>
        /// Constructor für das Clone()
        /// </summary>
        /// <param name="orgParam">Die Vorlage für die Kopie.</param>
        private CompareElementNoParam(CompareElementNoParam orgParam)
        {
            // The inner element is deep-cloned through ICondition.Clone, so the copy never shares
            // it with the original.
            innerCompare = (ICompareElement)((ICondition)orgParam.innerCompare).Clone();
        }
        #region ICompareElement Members

        /// <summary>
        /// Gibt eine Instanz eines IAndCondition-Object zurück (AND-Verknüpfungen).
        /// </summary>
        /// <param name="condition">Eine zweite Bedingung</param>
        /// <returns>Liefert ein And-Condition</returns>
        public IAndCondition And(ICondition condition)
        {
            // The combined condition wraps the inner element, not this wrapper, so the
            // no-parameter rendering is not kept in the result.
            return innerCompare.And(condition);
        }

        /// <summary>
        /// Liefert oder setzt die Collation der Vergleichsregel (Kollating-Sequence).
        /// </summary>
        public string Collate
        {
            get
            {
                return innerCompare.Collate;
            }
            set
            {
                innerCompare.Collate = value;
            }
        }

        /// <summary>
        /// Liefert den CompareType
        /// </summary>
        public CompareType CompareType
        {
            get
            {
                return innerCompare.CompareType;
            }
        }

        /// <summary>
        /// Liefert das erste Feld
        /// </summary>
        public object Field1
        {
            get { return innerCompare.Field1; }
        }

        /// <summary>
        /// Liefert das zweite Feld
        /// </summary>
        public object Field2
        {
            get { return innerCompare.Field2; }
        }

        /// <summary>
        /// Gibt eine Instanz eines IOrCondition-Object zurück (OR-Verknüpfungen).
        /// </summary>
        /// <param name="condition">Eine zweite Bedingung</param>
        /// <returns>Liefert ein Or-Condition</returns>
        public IOrCondition Or(ICondition condition)
        {
            return innerCompare.Or(condition);
        }
        #endregion

        #region ICondition Members

        /// <summary>
        /// Gibt eine zweite identische Instanz des Objektes zurück.
        /// </summary>
        /// <returns>Eine Memberweise Kopie des aktuellen Objekts.</returns>
        public ICondition Clone()
        {
            return new CompareElementNoParam(this);
        }

        /// <summary>
        /// Liefert die Anzahl
        /// </summary>
        public int Count
        {
            get { return innerCompare.Count; }
        }

        #region ICondition Members

        /// <summary>
        /// Liefert oder setzt die Condition am angegebenen Index
        /// </summary>
        public ICondition this[int index]
        {
            get { return innerCompare[index]; }
        }

        #endregion
        #endregion

        #region ISqlStatementBuilderWithSuppression Members

        /// <summary>
        /// Erzeugt einen SQL-Command.
        /// </summary>
        /// <param name="commandParameters">Parameter welche dem Command hinzugefügt werden sollen</param>
        /// <param name="suppressTableAlias">Indicate, if column names should be shown without their aliases.</param>
        /// <returns>Gibt den erstellten SQL-Command zurück</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters, bool suppressTableAlias)
        {
            // Es wird kein Parameter erstellt, denn die Bedingung wird direkt in den SQL-Command geschrieben!
            return this.BuildSqlStatement(suppressTableAlias);
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="suppressTableAlias">Gibt an, ob die Spaltennamen ohne Aliasse ausgegeben werden sollen</param>
        /// <returns>Gibt den erstellten SQL-FromBereich zurück</returns>
        public string BuildSqlStatement(bool suppressTableAlias)
        {
            return ((ISqlStatementBuilderWithSuppression)innerCompare).BuildSqlStatement(suppressTableAlias);
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="builder">Der StatementBuilder</param>
        /// <param name="suppressTableAlias">Gibt an, ob die Spaltennamen ohne Aliasse ausgegeben werden sollen</param>
        public void BuildSqlStatement(IStatementBuilder builder, bool suppressTableAlias)
        {
            // WhatToBuild is set to None while the inner element writes its SQL, so the comparison
            // goes into the text directly. The old value is put back afterwards; if the inner call
            // throws, it stays None.
            WhatToBuild oldWhat = builder.WhatToBuild;
            builder.WhatToBuild = WhatToBuild.None;

            ((ISqlStatementBuilderWithSuppression)innerCompare).BuildSqlStatement(builder, suppressTableAlias);

            builder.WhatToBuild = oldWhat;
        }
        #endregion

        #region ISqlStatementBuilder Members

        /// <summary>
        /// Erzeugt einen SQL-Command.
        /// </summary>
        /// <param name="commandParameters">Parameter welche dem Command hinzugefügt werden sollen</param>
        /// <returns>Gibt den erstellten SQL-Command zurück</returns>
        public string BuildSqlCommand(SqlParameterCollection commandParameters)
        {
            // Es wird kein Parameter erstellt, denn die Bedingung wird direkt in den SQL-Command geschrieben!
            return ((ISqlStatementBuilder)innerCompare).BuildSqlStatement();
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <param name="builder">Der StatementBuilder</param>
        public void BuildSqlStatement(IStatementBuilder builder)
        {
            // The SQL is built apart as a string and then appended, so this path never adds
            // anything to the builder's parameter state.
            builder.Append(((ISqlStatementBuilder)innerCompare).BuildSqlStatement());
        }

        /// <summary>
        /// Erzeugt einen SQL-FromBereich der Datenquelle
        /// </summary>
        /// <returns>Gibt den erstellten SQL-FromBereich zurück</returns>
        public string BuildSqlStatement()
        {
            return ((ISqlStatementBuilder)innerCompare).BuildSqlStatement();
        }
        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Wird nicht unterstützt.
        /// </summary>
        /// <returns>Löst immer eine NotImplementedException aus.</returns>
        public XmlSchema GetSchema()
        {
            // Unlike IsNullTemporary, GetSchema throws here, so no XML serialization path works
            // for this type.
            throw new NotImplementedException();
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

        #region IHasInnerTables Members

        /// <summary>
        /// Liefert die verschachtelten Datenquellen
        /// </summary>
        public IList<ITable> InnerTables
        {
            get { return ((IHasInnerTables)innerCompare).InnerTables; }
        }

        #endregion

        #region ICloneable Member

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
