using System;
using System.Reflection;
using System.Text;

namespace Torderel.Irw.Kernel.Streaming
{
    /// <summary>
    /// Sizes and byte forms of values, for streams and for estimating memory use.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>The text as UTF-8 bytes (an embedded XML resource read as a stream).</summary>
        /// <param name="text">The text.</param>
        public static byte[] ToByteArray(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// The bytes a value of the value type takes in managed memory: primitives and enums by their
        /// size, a nullable one byte more than its value, a structure the sum of its fields (a
        /// reference field the size of a pointer).
        /// </summary>
        /// <param name="type">A value type.</param>
        /// <exception cref="ArgumentException">The type is no value type.</exception>
        public static int GetManagedFixedTypeSize(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsValueType)
            {
                throw new ArgumentException("The type " + type.FullName + " has no fixed size.", "type");
            }
            if (type.IsEnum)
            {
                type = Enum.GetUnderlyingType(type);
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.SByte:
                    return 1;
                case TypeCode.Char:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                    return 2;
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Single:
                    return 4;
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Double:
                case TypeCode.DateTime:
                    return 8;
                case TypeCode.Decimal:
                    return 16;
            }
            if (type == typeof(IntPtr) || type == typeof(UIntPtr))
            {
                return IntPtr.Size;
            }
            Type underlying = Nullable.GetUnderlyingType(type);
            if (underlying != null)
            {
                return GetManagedFixedTypeSize(underlying) + 1;
            }
            int size = 0;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                size += field.FieldType.IsValueType ? GetManagedFixedTypeSize(field.FieldType) : IntPtr.Size;
            }
            return size;
        }
    }
}
