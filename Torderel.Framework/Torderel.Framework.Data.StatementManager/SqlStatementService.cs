/*
 * Acts as the factory for every SQL Server statement part: each method only constructs a concrete
 * part, filling in fixed texts or defaults, and returns it under its interface, so callers build
 * statement trees without naming the concrete classes. Aggregates, calculations, casts and
 * conversions all become the same generic aggregate part, which receives an opening text, a middle
 * text and a closing text together with its operands. Select statements and field collections
 * receive this service itself, so later parts can come from the same factory. Building, cloning,
 * escaping and literal writing are handed on to the shared text helper and the clone helper.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// The standard statement service: makes the statement parts that write SQL Server text.
    /// The extended service of the data layer builds on it.
    /// </summary>
    [Service(typeof(ISqlStatementService))]
    public class SqlStatementService : ISqlStatementService
    {
        #region sources

        /// <inheritdoc/>
        public ITable CreateTable(string owner, string table, string alias)
        {
            // The three-argument overload always passes false for useBrackets; callers who want it
            // set must use the four-argument overload.
            return new SqlTable(owner, table, alias, false);
        }

        /// <inheritdoc/>
        public ITable CreateTable(string owner, string table, string alias, bool useBrackets)
        {
            return new SqlTable(owner, table, alias, useBrackets);
        }

        /// <inheritdoc/>
        public ITable CreateTable(string table, string alias)
        {
            // The owner-less overloads pass null as the owner, the same way the owner-less
            // CreateFunctionSource does.
            return new SqlTable(null, table, alias, false);
        }

        /// <inheritdoc/>
        public ITable CreateTable(string table, string alias, bool useBrackets)
        {
            return new SqlTable(null, table, alias, useBrackets);
        }

        /// <inheritdoc/>
        public IJoin CreateJoin(JoinType joinType, IDataSource source1, IDataSource source2)
        {
            // Each join gets a new, empty condition collection of its own, so no two joins created
            // here share their conditions.
            return new SqlJoin(joinType, source1, source2, new SqlConditionCollection());
        }

        /// <inheritdoc/>
        public IFunctionSource CreateFunctionSource(string functionName, string alias)
        {
            return new SqlFunctionSource(null, functionName, alias);
        }

        /// <inheritdoc/>
        public IFunctionSource CreateFunctionSource(string owner, string functionName, string alias)
        {
            return new SqlFunctionSource(owner, functionName, alias);
        }

        /// <inheritdoc/>
        public IPivot CreatePivot()
        {
            return new SqlPivot();
        }

        #endregion

        #region fields

        /// <inheritdoc/>
        public IField CreateField(IDataSource dataSource, string sqlField, string alias)
        {
            // As with tables, the overload without the flag always passes false for useBrackets.
            return new SqlField(dataSource, sqlField, alias, false);
        }

        /// <inheritdoc/>
        public IField CreateField(IDataSource dataSource, string sqlField, string alias, bool useBrackets)
        {
            return new SqlField(dataSource, sqlField, alias, useBrackets);
        }

        /// <inheritdoc/>
        public IValueField CreateValueField(string valueField, string alias)
        {
            return new SqlValueField(valueField, alias);
        }

        /// <inheritdoc/>
        public IFieldValue CreateFieldValue(IField field, object value)
        {
            return new SqlFieldValue(field, value);
        }

        /// <inheritdoc/>
        public IFieldCollection CreateFieldCollection()
        {
            // The collection is handed this service instance rather than creating parts on its
            // own.
            return new SqlFieldCollection(this);
        }

        /// <inheritdoc/>
        public ISortField CreateSortField(IForSelect field, SortOrder sortOrder)
        {
            return new SqlSortField(field, sortOrder);
        }

        /// <inheritdoc/>
        public ISortFieldCollection CreateSortFieldCollection()
        {
            return new SqlSortFieldCollection();
        }

        /// <inheritdoc/>
        public IRowNumber CreateRowNumber(ISortFieldCollection over, string alias)
        {
            // The row number's first constructor argument is always null from this factory; only
            // the sort collection and the alias are supplied.
            return new SqlRowNumber(null, over, alias);
        }

        /// <inheritdoc/>
        public IForSelect ForSelect<T>(T statementElement, string alias) where T : ISqlStatementBuilder, ICloneable
        {
            // The generic constraint requires the element to be both a statement builder and
            // cloneable before it can be wrapped as a select column.
            return new SqlSelectColumn(statementElement, alias);
        }

        #endregion

        #region conditions

        /// <inheritdoc/>
        public ICompareElement CreateCompareElement(object value1, object value2, CompareType compareType)
        {
            return new SqlCompareElement(value1, value2, compareType);
        }

        /// <inheritdoc/>
        public IConditionCollection CreateConditionCollection()
        {
            return new SqlConditionCollection();
        }

        /// <inheritdoc/>
        public IAndCondition CreateAndCondition()
        {
            return new SqlAndCondition();
        }

        /// <inheritdoc/>
        public IOrCondition CreateOrCondition()
        {
            return new SqlOrCondition();
        }

        /// <inheritdoc/>
        public IBetweenCondition CreateBetweenCondition(bool not, IForCompare field, object from, object to)
        {
            return new SqlBetweenCondition(not, field, from, to);
        }

        /// <inheritdoc/>
        public IIsNullCondition CreateIsNullCondition(IField field, bool not)
        {
            return new SqlIsNullCondition(field, not);
        }

        /// <inheritdoc/>
        public IIsNullCondition CreateIsNullCondition(IForSelect field, bool not)
        {
            return new SqlIsNullCondition(field, not);
        }

        /// <inheritdoc/>
        public IInCondition CreateInCondition(IField field, ISelectStatement statement)
        {
            // The first argument false marks the IN form; the NOT IN factories below pass true to
            // the same class, which therefore serves both interfaces.
            return new SqlInCondition(false, field, statement);
        }

        /// <inheritdoc/>
        public IInCondition CreateInCondition(IField field, IEnumerable<object> elements)
        {
            return new SqlInCondition(false, field, elements);
        }

        /// <inheritdoc/>
        public INotInCondition CreateNotInCondition(IField field, ISelectStatement statement)
        {
            return new SqlInCondition(true, field, statement);
        }

        /// <inheritdoc/>
        public INotInCondition CreateNotInCondition(IField field, IEnumerable<object> elements)
        {
            return new SqlInCondition(true, field, elements);
        }

        /// <inheritdoc/>
        public IExistsCondition CreateExistsCondition(ISelectStatement statement)
        {
            // Exists and not-exists share one class as well; the leading flag is true only for the
            // NOT EXISTS factory.
            return new SqlExistsCondition(false, statement);
        }

        /// <inheritdoc/>
        public IExistsCondition CreateNotExistsCondition(ISelectStatement statement)
        {
            return new SqlExistsCondition(true, statement);
        }

        #endregion

        #region aggregates

        /// <inheritdoc/>
        public IAvg CreateAvgAggregat(IField selectedField)
        {
            // Every aggregate passes the text before the operands, the text between two operands
            // (null where there is only one) and the text after them; AVG, SUM, MIN and MAX differ
            // only in the opening word, and their IField and object overloads build the same part.
            return new SqlAggregat("AVG(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public IAvg CreateAvgAggregat(object selectedField)
        {
            return new SqlAggregat("AVG(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public ISum CreateSumAggregat(IField selectedField)
        {
            return new SqlAggregat("SUM(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public ISum CreateSumAggregat(object selectedField)
        {
            return new SqlAggregat("SUM(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public IMin CreateMinAggregat(IField selectedField)
        {
            return new SqlAggregat("MIN(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public IMin CreateMinAggregat(object selectedField)
        {
            return new SqlAggregat("MIN(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public IMax CreateMaxAggregat(IField selectedField)
        {
            return new SqlAggregat("MAX(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public IMax CreateMaxAggregat(object selectedField)
        {
            return new SqlAggregat("MAX(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public ICount CreateCountAggregat(IField selectedField)
        {
            return new SqlAggregat("COUNT(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public ICount CreateCountAggregat(IField selectedField, bool distinct)
        {
            // With distinct true the opening text becomes COUNT(DISTINCT followed by a space, so
            // the field is written as COUNT(DISTINCT field); with false this matches the
            // one-argument overload.
            return new SqlAggregat(distinct ? "COUNT(DISTINCT " : "COUNT(", null, ")", selectedField);
        }

        /// <inheritdoc/>
        public ICount CreateCountAllAggregat()
        {
            // COUNT(*) is complete in the opening text, so no operand is passed and the closing
            // text is empty.
            return new SqlAggregat("COUNT(*)", null, string.Empty);
        }

        /// <inheritdoc/>
        public IIsNull CreateIsNullAggregat(IField selectedField, string replacement)
        {
            // ISNULL has two operands, so the middle text is the comma that separates the checked
            // expression from its replacement; all three overloads use the same texts.
            return new SqlAggregat("ISNULL(", ", ", ")", selectedField, replacement);
        }

        /// <inheritdoc/>
        public IIsNull CreateIsNullAggregat(IForSelect checkExpression, IForSelect replacementValue)
        {
            return new SqlAggregat("ISNULL(", ", ", ")", checkExpression, replacementValue);
        }

        /// <inheritdoc/>
        public IIsNull CreateIsNullAggregat(IForSelect checkExpression, string replacementValue)
        {
            return new SqlAggregat("ISNULL(", ", ", ")", checkExpression, replacementValue);
        }

        /// <inheritdoc/>
        public IConvert CreateConvertAggregat(string dataType, IForSelect expression)
        {
            // The data type goes straight into the opening text, so dataType int gives
            // CONVERT(int, expression); the style overload below extends the closing text instead,
            // so style 1 gives the closing text , 1).
            return new SqlAggregat("CONVERT(" + dataType + ", ", null, ")", expression);
        }

        /// <inheritdoc/>
        public IConvert CreateConvertAggregat(string dataType, IForSelect expression, string style)
        {
            return new SqlAggregat("CONVERT(" + dataType + ", ", null, ", " + style + ")", expression);
        }

        /// <inheritdoc/>
        public IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression)
        {
            // The length is formatted with the invariant culture and put in parentheses after the
            // type before the plain overload runs: varchar with length 10 becomes the opening text
            // CONVERT(varchar(10), .
            return CreateConvertAggregat(dataType + "(" + length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")", expression);
        }

        /// <inheritdoc/>
        public IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression, string style)
        {
            return CreateConvertAggregat(dataType + "(" + length.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")", expression, style);
        }

        /// <inheritdoc/>
        public ICast CreateCastAggregat(IAggregat expression, string dataType)
        {
            // The data type sits in the closing text after AS, so decimal yields CAST(expression
            // AS decimal); both overloads build the same part from different operand types.
            return new SqlAggregat("CAST(", null, " AS " + dataType + ")", expression);
        }

        /// <inheritdoc/>
        public ICast CreateCastAggregat(IForSelect expression, string dataType)
        {
            return new SqlAggregat("CAST(", null, " AS " + dataType + ")", expression);
        }

        /// <inheritdoc/>
        public ICalculate CreateCalculateAggregat(object field1, CalculateOperator op, object field2)
        {
            string text;
            // Plus and any value not listed fall to the default branch and write +; each operator
            // is padded with spaces, and the surrounding parentheses keep the calculation grouped
            // when it is nested inside another one.
            switch (op)
            {
                case CalculateOperator.Minus:
                    text = " - ";
                    break;
                case CalculateOperator.Multiply:
                    text = " * ";
                    break;
                case CalculateOperator.Divide:
                    text = " / ";
                    break;
                case CalculateOperator.Module:
                    text = " % ";
                    break;
                default:
                    text = " + ";
                    break;
            }

            return new SqlAggregat("(", text, ")", field1, field2);
        }

        /// <inheritdoc/>
        public IBitwise CreateBitwiseOperatorAggregat(object field1, object field2, BitwiseOperator op)
        {
            // Or gives |, ExclusiveOr gives ^, and every other value gives &; like the
            // calculation, the pair is wrapped in parentheses.
            string text = op == BitwiseOperator.Or ? " | " : op == BitwiseOperator.ExclusiveOr ? " ^ " : " & ";
            return new SqlAggregat("(", text, ")", field1, field2);
        }

        /// <inheritdoc/>
        public IRound CreateRoundAggregat(IForSelect numericExpression, int length, int? function)
        {
            // The tail carries the length and, only when function has a value, a second argument:
            // length 2 with function 1 gives ,2,1) and with null gives ,2), both following ROUND(
            // and the expression.
            string tail = "," + length.ToString(System.Globalization.CultureInfo.InvariantCulture)
                + (function.HasValue ? "," + function.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty) + ")";
            return new SqlAggregat("ROUND(", null, tail, numericExpression);
        }

        /// <inheritdoc/>
        public ICaseWhenThen CreateCaseWhenThenAggregat(object field, object when, object then, object otherwise)
        {
            return new SqlCaseWhenThen(field, when, then, otherwise);
        }

        /// <inheritdoc/>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField()
        {
            return new SqlCustomFunctionSingleField();
        }

        /// <inheritdoc/>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, IField field)
        {
            // Both properties are set in the initializer; the parameterless overload leaves them
            // for the caller to set.
            return new SqlCustomFunctionSingleField { FunctionName = functionName, Field = field };
        }

        /// <inheritdoc/>
        public ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, object field)
        {
            return new SqlCustomFunctionSingleField { FunctionName = functionName, Field = field };
        }

        #endregion

        #region statements

        /// <inheritdoc/>
        public ISelectStatement CreateSelectStatement()
        {
            // The select receives this service so it can create its field collection through it
            // and pass the service on to its copies.
            return new SqlSelectStatement(this);
        }

        /// <inheritdoc/>
        public IUnion CreateUnion()
        {
            return new SqlUnion();
        }

        /// <inheritdoc/>
        public IUnion CreateUnion(ISelectStatement statement1, ISelectStatement statement2)
        {
            // The statements are added in argument order, which is the order in which the union
            // writes them.
            IUnion union = new SqlUnion();
            union.Statements.Add(statement1);
            union.Statements.Add(statement2);
            return union;
        }

        /// <inheritdoc/>
        public IUpdateStatement CreateUpdateStatement()
        {
            return new SqlUpdateStatement();
        }

        /// <inheritdoc/>
        public IInsertStatement CreateInsertStatement()
        {
            return new SqlInsertStatement();
        }

        /// <inheritdoc/>
        public IDeleteStatement CreateDeleteStatement()
        {
            return new SqlDeleteStatement();
        }

        /// <inheritdoc/>
        public IExceptClause CreateExceptClause(ISelectStatement exceptStatement)
        {
            return new SqlExceptClause(exceptStatement);
        }

        /// <inheritdoc/>
        public IOptionClause CreateOptionClause()
        {
            return new SqlOptionClause();
        }

        #endregion

        #region building and copying

        /// <inheritdoc/>
        public IStatementBuilder CreateStandardStatementBuilder(WhatToBuild what = WhatToBuild.Statement, SqlParameterCollection commandParameters = null, bool beautify = false)
        {
            // By default the builder writes a plain statement, gets no parameter collection and
            // does not beautify; the builder itself comes from the shared text helper.
            return SqlText.CreateBuilder(what, commandParameters, beautify);
        }

        /// <inheritdoc/>
        public IDataSourceCloneHelper CreateDataSourceCloneHelper()
        {
            // A new helper is made on every call; CloneBeautified below instead constructs one
            // with true.
            return new SqlCloneHelper();
        }

        /// <inheritdoc/>
        public ISelectStatement CloneBeautified(ISelectStatement baseStatement)
        {
            // Unlike the helper returned by CreateDataSourceCloneHelper, this one is constructed
            // with true, and the copy is made at once.
            return new SqlCloneHelper(true).Clone(baseStatement);
        }

        /// <inheritdoc/>
        public string SqlEscapeString(string valueToEscape)
        {
            // Escaping and literal writing are both passed through to the shared text helper, the
            // same one the statements use when writing their parts.
            return SqlText.Escape(valueToEscape);
        }

        /// <inheritdoc/>
        public string ForStatement(object value)
        {
            return SqlText.Literal(value);
        }

        #endregion
    }
}
