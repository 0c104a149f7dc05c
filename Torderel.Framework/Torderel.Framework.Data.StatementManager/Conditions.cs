using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torderel.Framework.Data.StatementManager
{
    /// <summary>
    /// The comparison of a compare element. Several names stand for the same comparison.
    /// </summary>
    public enum CompareType
    {
        /// <summary>=</summary>
        Equal,

        /// <summary>&lt;&gt;</summary>
        NotEqual,

        /// <summary>&gt;</summary>
        Greater,

        /// <summary>&gt;=</summary>
        GreaterEqual,

        /// <summary>&lt;</summary>
        Less,

        /// <summary>&lt;=</summary>
        LessEqual,

        /// <summary>LIKE</summary>
        Like,

        /// <summary>NOT LIKE</summary>
        NotLike,

        /// <summary>=</summary>
        Eq = Equal,

        /// <summary>=</summary>
        Equals = Equal,

        /// <summary>=</summary>
        FieldIsEqualToValue = Equal,

        /// <summary>&lt;&gt;</summary>
        NotEq = NotEqual,

        /// <summary>&lt;&gt;</summary>
        FieldIsNotEqualToValue = NotEqual,

        /// <summary>&gt;</summary>
        GreaterThan = Greater,

        /// <summary>&gt;=</summary>
        GreaterOrEqual = GreaterEqual,

        /// <summary>&gt;=</summary>
        GreaterThanEquals = GreaterEqual,

        /// <summary>&gt;=</summary>
        GreatherEqual = GreaterEqual,

        /// <summary>&lt;</summary>
        LessThan = Less,

        /// <summary>&lt;</summary>
        Smaller = Less,

        /// <summary>&lt;</summary>
        SmallerThan = Less,

        /// <summary>&lt;=</summary>
        SmallerOrEqual = LessEqual,

        /// <summary>LIKE</summary>
        FieldIsLikeValue = Like
    }

    /// <summary>
    /// A condition of WHERE, ON or HAVING.
    /// </summary>
    public interface ICondition : ISqlStatementBuilderWithSuppression, IHasInnerTables, ICloneable, IXmlSerializable
    {
        /// <summary>The number of conditions this one is made of (1 for a simple one).</summary>
        int Count { get; }

        /// <summary>The condition at the position (the condition itself for a simple one).</summary>
        ICondition this[int index] { get; }

        /// <summary>Returns a copy.</summary>
        new ICondition Clone();
    }

    /// <summary>
    /// Two operands compared: field = value, field1 &lt; field2, ...
    /// </summary>
    public interface ICompareElement : ICondition
    {
        /// <summary>The left operand.</summary>
        object Field1 { get; }

        /// <summary>The right operand.</summary>
        object Field2 { get; }

        /// <summary>The comparison.</summary>
        CompareType CompareType { get; }

        /// <summary>A COLLATE clause for the comparison, or null.</summary>
        string Collate { get; set; }

        /// <summary>This AND the condition.</summary>
        IAndCondition And(ICondition condition);

        /// <summary>This OR the condition.</summary>
        IOrCondition Or(ICondition condition);
    }

    /// <summary>
    /// Conditions joined by one logical operator.
    /// </summary>
    public interface ILogicalCondition : ICondition
    {
        /// <summary>Adds a compare element.</summary>
        void Add(ICompareElement compareElement);

        /// <summary>Adds a condition.</summary>
        void Add(ICondition condition);

        /// <summary>Creates a compare element and adds it.</summary>
        ICompareElement Compare(object field1, object field2, CompareType compareType);
    }

    /// <summary>
    /// Conditions joined by AND.
    /// </summary>
    public interface IAndCondition : ILogicalCondition, IDataSourceCloneHelpable
    {
        /// <summary>Returns a copy.</summary>
        new IAndCondition Clone();
    }

    /// <summary>
    /// Conditions joined by OR.
    /// </summary>
    public interface IOrCondition : ILogicalCondition, IDataSourceCloneHelpable
    {
        /// <summary>Returns a copy.</summary>
        new IOrCondition Clone();
    }

    /// <summary>
    /// The conditions of a WHERE or ON clause, each joined to the ones before by AND or OR.
    /// </summary>
    public interface IConditionCollection : ICondition, ICollection<ICondition>, ICollection, IDataSourceCloneHelpable
    {
        /// <summary>Conditions added here are joined by AND.</summary>
        IAndCondition And { get; }

        /// <summary>Conditions added here are joined by OR.</summary>
        IOrCondition Or { get; }

        /// <summary>The number of conditions.</summary>
        new int Count { get; }

        /// <summary>Returns a copy.</summary>
        new IConditionCollection Clone();
    }

    /// <summary>
    /// field [NOT] BETWEEN from AND to.
    /// </summary>
    public interface IBetweenCondition : ICondition
    {
    }

    /// <summary>
    /// field IS [NOT] NULL.
    /// </summary>
    public interface IIsNullCondition : ICondition, IDataSourceCloneHelpable
    {
        /// <summary>The tested field.</summary>
        IField Field { get; }

        /// <summary>IS NOT NULL when set.</summary>
        bool Not { get; }
    }

    /// <summary>
    /// field IN (values | select).
    /// </summary>
    public interface IInCondition : ICondition
    {
        /// <summary>The tested field.</summary>
        IField Field { get; }

        /// <summary>The listed values (null for a sub-select).</summary>
        IList<object> Elements { get; }

        /// <summary>The sub-select (null for a value list).</summary>
        ISelectStatement Statement { get; }
    }

    /// <summary>
    /// field NOT IN (values | select).
    /// </summary>
    public interface INotInCondition : ICondition
    {
        /// <summary>The tested field.</summary>
        IField Field { get; }

        /// <summary>The listed values (null for a sub-select).</summary>
        IList<object> Elements { get; }

        /// <summary>The sub-select (null for a value list).</summary>
        ISelectStatement Statement { get; }
    }

    /// <summary>
    /// [NOT] EXISTS (select).
    /// </summary>
    public interface IExistsCondition : ICondition
    {
        /// <summary>The sub-select.</summary>
        ISelectStatement Statement { get; }
    }
}
