using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// Arithmetic operator of a calculation.
    /// </summary>
    public enum CalculateOperator
    {
        /// <summary>+</summary>
        Plus,

        /// <summary>-</summary>
        Minus,

        /// <summary>*</summary>
        Multiply,

        /// <summary>/</summary>
        Divide,

        /// <summary>%</summary>
        Module,

        /// <summary>/</summary>
        Division = Divide
    }

    /// <summary>
    /// Bitwise operator of SQL Server.
    /// </summary>
    public enum BitwiseOperator
    {
        /// <summary>&amp;</summary>
        And,

        /// <summary>|</summary>
        Or,

        /// <summary>^</summary>
        ExclusiveOr
    }

    /// <summary>
    /// A function or expression over fields (SUM, COUNT, CASE, CONVERT, ...).
    /// </summary>
    public interface IAggregat : ISqlStatementBuilder, IHasInnerFields, ICloneable, IXmlSerializable
    {
        /// <summary>This expression as a select column with an alias.</summary>
        IForSelect ForSelect(string alias);

        /// <summary>Returns a copy.</summary>
        new IAggregat Clone();
    }

    /// <summary>ROUND(expression, length[, function]).</summary>
    public interface IRound : IAggregat
    {
    }

    /// <summary>ROUND(expression, length[, function]) with its parts.</summary>
    public interface IRoundAggregat : IAggregat, IDataSourceCloneHelpable
    {
        /// <summary>The third argument; left out when null.</summary>
        int? Function { get; set; }

        /// <summary>The number of decimals.</summary>
        int Length { get; set; }

        /// <summary>The rounded expression.</summary>
        IForSelect NumericExpression { get; set; }

        /// <summary>Returns a copy.</summary>
        new IRoundAggregat Clone();
    }

    /// <summary>SUM(field).</summary>
    public interface ISum : IAggregat
    {
        /// <summary>Returns a copy.</summary>
        new ISum Clone();
    }

    /// <summary>AVG(field).</summary>
    public interface IAvg : IAggregat
    {
    }

    /// <summary>MIN(field).</summary>
    public interface IMin : IAggregat
    {
    }

    /// <summary>MAX(field).</summary>
    public interface IMax : IAggregat
    {
    }

    /// <summary>COUNT(field) or COUNT(*).</summary>
    public interface ICount : IAggregat
    {
    }

    /// <summary>ISNULL(expression, replacement).</summary>
    public interface IIsNull : IAggregat
    {
    }

    /// <summary>CONVERT(type, expression[, style]).</summary>
    public interface IConvert : IAggregat
    {
    }

    /// <summary>CAST(expression AS type).</summary>
    public interface ICast : IAggregat
    {
    }

    /// <summary>operand operator operand.</summary>
    public interface ICalculate : IAggregat
    {
    }

    /// <summary>operand &amp; | ^ operand.</summary>
    public interface IBitwise : IAggregat
    {
    }

    /// <summary>FUNCTION(field).</summary>
    public interface ICustomFunctionSingleField : IAggregat
    {
        /// <summary>The function name.</summary>
        string FunctionName { get; set; }

        /// <summary>The argument.</summary>
        object Field { get; set; }
    }

    /// <summary>CASE [field] WHEN ... THEN ... ELSE ... END.</summary>
    public interface ICaseWhenThen : IAggregat
    {
        /// <summary>Returns a copy.</summary>
        new ICaseWhenThen Clone();
    }

    /// <summary>ROW_NUMBER() OVER (ORDER BY ...).</summary>
    public interface IRowNumber : IForSelect, IForCompare
    {
        /// <summary>The ORDER BY of the OVER clause.</summary>
        ISortFieldCollection OverOrderBy { get; }

        /// <summary>Returns a copy.</summary>
        new IRowNumber Clone();
    }

    /// <summary>A constant or expression text as a select column.</summary>
    public interface IValueField : IForSelect
    {
    }

    /// <summary>A value for a column of an INSERT or UPDATE.</summary>
    public interface IFieldValue : ICloneable
    {
        /// <summary>The column.</summary>
        IField Field { get; }

        /// <summary>The value (a constant, or a statement part).</summary>
        object Value { get; set; }
    }

    /// <summary>TOP n [PERCENT] [WITH TIES].</summary>
    public interface ITop : ISqlStatementBuilder, ICloneable
    {
        /// <summary>The number of rows.</summary>
        int Value { get; set; }
    }

    /// <summary>EXCEPT select.</summary>
    public interface IExceptClause : ISqlStatementBuilder, ICloneable
    {
        /// <summary>The excepted statement.</summary>
        ISelectStatement ExceptedStatement { get; }
    }

    /// <summary>OPTION (...) of a statement.</summary>
    public interface IOptionClause : ISqlStatementBuilder
    {
        /// <summary>FAST n, when set.</summary>
        int? Fast { get; set; }
    }
}
