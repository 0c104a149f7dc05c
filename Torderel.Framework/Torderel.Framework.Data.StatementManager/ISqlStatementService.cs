using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Creates the parts of SQL statements (sources, fields, conditions, aggregates, statements)
    /// and the builders that write them as SQL Server text.
    /// </summary>
    public interface ISqlStatementService
    {
        /// <summary>Creates the statement part.</summary>
        IPivot CreatePivot();

        /// <summary>Creates the statement part.</summary>
        IFieldCollection CreateFieldCollection();

        /// <summary>Creates the statement part.</summary>
        ISortFieldCollection CreateSortFieldCollection();

        /// <summary>Creates the statement part.</summary>
        IIsNullCondition CreateIsNullCondition(IField field, bool not);

        /// <summary>Creates the statement part.</summary>
        IConditionCollection CreateConditionCollection();

        /// <summary>Creates the statement part.</summary>
        IExceptClause CreateExceptClause(ISelectStatement exceptStatement);

        /// <summary>Creates the statement part.</summary>
        IOptionClause CreateOptionClause();

        /// <summary>Doubles the single quotes of a text for a SQL literal.</summary>
        string SqlEscapeString(string valueToEscape);

        /// <summary>Creates the statement part.</summary>
        IAndCondition CreateAndCondition();

        /// <summary>Creates the statement part.</summary>
        IAvg CreateAvgAggregat(IField selectedField);

        /// <summary>Creates the statement part.</summary>
        IBetweenCondition CreateBetweenCondition(bool not, IForCompare field, object from, object to);

        /// <summary>Creates the statement part.</summary>
        IBitwise CreateBitwiseOperatorAggregat(object field1, object field2, BitwiseOperator op);

        /// <summary>Creates the statement part.</summary>
        ICalculate CreateCalculateAggregat(object field1, CalculateOperator op, object field2);

        /// <summary>Creates the statement part.</summary>
        ICaseWhenThen CreateCaseWhenThenAggregat(object field, object when, object then, object otherwise);

        /// <summary>Creates the statement part.</summary>
        ICompareElement CreateCompareElement(object value1, object value2, CompareType compareType = CompareType.Equal);

        /// <summary>Creates the statement part.</summary>
        IConvert CreateConvertAggregat(string dataType, IForSelect expression, string style);

        /// <summary>Creates the statement part.</summary>
        IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression);

        /// <summary>Creates the statement part.</summary>
        IConvert CreateConvertAggregat(string dataType, IForSelect expression);

        /// <summary>Creates the statement part.</summary>
        IConvert CreateConvertAggregat(string dataType, int length, IForSelect expression, string style);

        /// <summary>Creates the statement part.</summary>
        ICount CreateCountAggregat(IField selectedField);

        /// <summary>Creates the statement part.</summary>
        ICount CreateCountAllAggregat();

        /// <summary>Creates the statement part.</summary>
        IDeleteStatement CreateDeleteStatement();

        /// <summary>Creates the statement part.</summary>
        IFieldValue CreateFieldValue(IField field, object value);

        /// <summary>Creates the statement part.</summary>
        IFunctionSource CreateFunctionSource(string functionName, string alias);

        /// <summary>Creates the statement part.</summary>
        IFunctionSource CreateFunctionSource(string owner, string functionName, string alias);

        /// <summary>Creates the statement part.</summary>
        IInCondition CreateInCondition(IField field, ISelectStatement statement);

        /// <summary>Creates the statement part.</summary>
        IInCondition CreateInCondition(IField field, IEnumerable<object> elements);

        /// <summary>Creates the statement part.</summary>
        IInsertStatement CreateInsertStatement();

        /// <summary>Creates the statement part.</summary>
        IIsNull CreateIsNullAggregat(IField selectedField, string replacement);

        /// <summary>Creates the statement part.</summary>
        ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, IField field);

        /// <summary>Creates the statement part.</summary>
        ICustomFunctionSingleField CreateCustomFunctionSingleField();

        /// <summary>Creates the statement part.</summary>
        IJoin CreateJoin(JoinType joinType, IDataSource source1, IDataSource source2);

        /// <summary>Creates the statement part.</summary>
        IMax CreateMaxAggregat(IField selectedField);

        /// <summary>Creates the statement part.</summary>
        IMin CreateMinAggregat(IField selectedField);

        /// <summary>Creates the statement part.</summary>
        INotInCondition CreateNotInCondition(IField field, ISelectStatement statement);

        /// <summary>Creates the statement part.</summary>
        INotInCondition CreateNotInCondition(IField field, IEnumerable<object> elements);

        /// <summary>Creates the statement part.</summary>
        IOrCondition CreateOrCondition();

        /// <summary>Creates the statement part.</summary>
        ISelectStatement CreateSelectStatement();

        /// <summary>Creates the statement part.</summary>
        ISum CreateSumAggregat(IField selectedField);

        /// <summary>Creates the statement part.</summary>
        ITable CreateTable(string owner, string table, string alias);

        /// <summary>Creates the statement part.</summary>
        ITable CreateTable(string owner, string table, string alias, bool useBrackets);

        /// <summary>Creates the statement part.</summary>
        ITable CreateTable(string table, string alias);

        /// <summary>Creates the statement part.</summary>
        ITable CreateTable(string table, string alias, bool useBrackets);

        /// <summary>Creates the statement part.</summary>
        IUnion CreateUnion();

        /// <summary>Creates the statement part.</summary>
        IUnion CreateUnion(ISelectStatement statement1, ISelectStatement statement2);

        /// <summary>Creates the statement part.</summary>
        IUpdateStatement CreateUpdateStatement();

        /// <summary>Creates the statement part.</summary>
        IValueField CreateValueField(string valueField, string alias);

        /// <summary>Writes a value as a SQL Server literal.</summary>
        string ForStatement(object value);

        /// <summary>Creates the statement part.</summary>
        ISortField CreateSortField(IForSelect field, SortOrder sortOrder);

        /// <summary>Creates the statement part.</summary>
        ICast CreateCastAggregat(IAggregat expression, string dataType);

        /// <summary>Creates the statement part.</summary>
        ICast CreateCastAggregat(IForSelect expression, string dataType);

        /// <summary>Creates the statement part.</summary>
        ICount CreateCountAggregat(IField selectedField, bool distinct);

        /// <summary>Creates the statement part.</summary>
        IField CreateField(IDataSource dataSource, string sqlField, string alias);

        /// <summary>Creates the statement part.</summary>
        IField CreateField(IDataSource dataSource, string sqlField, string alias, bool useBrackets);

        /// <summary>Creates the statement part.</summary>
        IExistsCondition CreateExistsCondition(ISelectStatement statement);

        /// <summary>Creates the statement part.</summary>
        IExistsCondition CreateNotExistsCondition(ISelectStatement statement);

        /// <summary>Creates the statement part.</summary>
        IRowNumber CreateRowNumber(ISortFieldCollection over, string alias);

        /// <summary>Copies a statement with shortened table aliases.</summary>
        ISelectStatement CloneBeautified(ISelectStatement baseStatement);

        /// <summary>Creates the statement part.</summary>
        IDataSourceCloneHelper CreateDataSourceCloneHelper();

        /// <summary>Creates the statement part.</summary>
        IStatementBuilder CreateStandardStatementBuilder(WhatToBuild what = WhatToBuild.Statement, SqlParameterCollection commandParameters = null, bool beautify = false);

        /// <summary>Creates the statement part.</summary>
        IIsNull CreateIsNullAggregat(IForSelect checkExpression, IForSelect replacementValue);

        /// <summary>Creates the statement part.</summary>
        IIsNull CreateIsNullAggregat(IForSelect checkExpression, string replacementValue);

        /// <summary>Creates the statement part.</summary>
        IAvg CreateAvgAggregat(object selectedField);

        /// <summary>Creates the statement part.</summary>
        ICustomFunctionSingleField CreateCustomFunctionSingleField(string functionName, object field);

        /// <summary>Creates the statement part.</summary>
        IMax CreateMaxAggregat(object selectedField);

        /// <summary>Creates the statement part.</summary>
        IMin CreateMinAggregat(object selectedField);

        /// <summary>Creates the statement part.</summary>
        ISum CreateSumAggregat(object selectedField);

        /// <summary>Creates the statement part.</summary>
        IIsNullCondition CreateIsNullCondition(IForSelect field, bool not);

        /// <summary>Creates the statement part.</summary>
        IRound CreateRoundAggregat(IForSelect numericExpression, int length, int? function);

        /// <summary>Wraps a statement part as a select column with an alias.</summary>
        IForSelect ForSelect<T>(T statementElement, string alias) where T : ISqlStatementBuilder, ICloneable;
    }
}
