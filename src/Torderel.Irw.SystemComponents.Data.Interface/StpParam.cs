/*
 * Holds what is needed to pass one stored procedure parameter: name, value, optional column name,
 * a type given either as a CLR Type or as a SqlDbType, a size and a direction. Each constructor
 * fills a different subset of these and leaves the rest at their defaults. The last constructor
 * takes its SQL type, length and column name from field metadata.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework.Diagnostics;


namespace Torderel.Irw.SystemComponents.Data.Interface
{
    /// <summary>
    /// Describes one stored procedure parameter. Direction defaults to Input, and SqlDbType stays
    /// null unless it is given.
    /// </summary>
    [Serializable]
    [XmlSerializerAssembly]
    public class StpParam : ServiceParametersBase
    {
        public string ParameterName { get; set; }
        /// <summary>
        /// Set only by the constructor that takes field metadata; otherwise it stays null unless
        /// assigned.
        /// </summary>
        public string ColumnName { get; set; }
        public object Value { get; set; }
        public SqlDbType? SqlDbType { get; set; }

        /// <summary>
        /// No constructor sets both Type and SqlDbType. The overloads taking a Type leave SqlDbType
        /// null, and those taking a SqlDbType leave Type null.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        public Type Type { get; set; }

        /// <summary>
        /// Zero means no size was given.
        /// </summary>
        public int Size { get; set; }
        public ParameterDirection Direction { get; set; }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object before it
        /// sets properties.
        /// </summary>
        public StpParam()
        {
            Direction = ParameterDirection.Input;
        }

        public StpParam(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
            Direction = ParameterDirection.Input;
        }

        /// <summary>
        /// Constructors with a direction argument use it as given instead of the Input default.
        /// </summary>
        public StpParam(string parameterName, object value, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = value;
            Direction = direction;
        }

        public StpParam(string parameterName, object value, Type type, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = value;
            Type = type;
            Direction = direction;
        }

        public StpParam(string parameterName, object value, Type type, int size, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = value;
            Type = type;
            Size = size;
            Direction = direction;
        }

        public StpParam(string parameterName, object value, SqlDbType sqlDbType, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = value;
            SqlDbType = sqlDbType;
            Direction = direction;
        }

        public StpParam(string parameterName, object value, SqlDbType sqlDbType, int size, ParameterDirection direction)
        {
            ParameterName = parameterName;
            Value = value;
            SqlDbType = sqlDbType;
            Size = size;
            Direction = direction;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public StpParam(string parameterName, IFieldData field, object value)
        {
            // The check on field comes before any member of field is read; parameterName and value
            // are not checked by any constructor.
            Guard.ArgumentNotNull(field, "field");

            ParameterName = parameterName;
            SqlDbType = field.SQLDbType;
            // FieldLength is copied as is, so a zero length reads as no size given.
            Size = field.FieldLength;
            ColumnName = field.Name;
            Value = value;
            Direction = ParameterDirection.Input;
        }
    }
}
