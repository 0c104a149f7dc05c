using System;
using System.Globalization;

namespace Torderel.Framework.Diagnostics
{
    /// <summary>
    /// Checks of arguments, members and object state. Each check throws the exception its name
    /// says when the condition fails and does nothing otherwise.
    /// </summary>
    public static class Guard
    {
        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="argumentValue"/> is null.
        /// </summary>
        /// <param name="argumentValue">The argument to check.</param>
        /// <param name="argumentName">The name of the argument.</param>
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        /// <summary>
        /// Throws <see cref="ArgumentNullException"/> when <paramref name="argumentValue"/> is null and
        /// <see cref="ArgumentException"/> when it is empty.
        /// </summary>
        /// <param name="argumentValue">The argument to check.</param>
        /// <param name="argumentName">The name of the argument.</param>
        public static void ArgumentNotNullOrEmptyString(string argumentValue, string argumentName)
        {
            ArgumentNotNull(argumentValue, argumentName);
            if (argumentValue.Length == 0)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, "The string argument '{0}' must not be empty.", argumentName),
                    argumentName);
            }
        }

        /// <summary>
        /// Throws <see cref="ArgumentException"/> when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">The condition the argument must match.</param>
        /// <param name="message">Describes the condition or names the argument.</param>
        public static void ArgumentMatchesCondition(bool condition, string message)
        {
            if (!condition)
            {
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when the member <paramref name="memberValue"/> is null.
        /// </summary>
        /// <param name="memberValue">The member to check.</param>
        /// <param name="memberName">The name of the member.</param>
        public static void MemberNotNull(object memberValue, string memberName)
        {
            if (memberValue == null)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, "The member '{0}' must not be null.", memberName));
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when the member <paramref name="memberValue"/> is null or empty.
        /// </summary>
        /// <param name="memberValue">The member to check.</param>
        /// <param name="memberName">The name of the member.</param>
        public static void MemberNotNullOrEmptyString(string memberValue, string memberName)
        {
            if (string.IsNullOrEmpty(memberValue))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.CurrentCulture, "The member '{0}' must not be null or empty.", memberName));
            }
        }

        /// <summary>
        /// Throws <see cref="InvalidOperationException"/> when <paramref name="condition"/> is false.
        /// </summary>
        /// <param name="condition">True when the operation is valid in the current state.</param>
        public static void OperationIsValid(bool condition)
        {
            if (!condition)
            {
                throw new InvalidOperationException("The operation is not valid in the current state of the object.");
            }
        }

        /// <summary>
        /// Throws <see cref="ObjectDisposedException"/> when <paramref name="disposed"/> is true.
        /// </summary>
        /// <param name="disposed">True when the object is already disposed.</param>
        /// <param name="type">The type of the disposed object.</param>
        /// <param name="objectName">The name of the disposed object.</param>
        public static void ObjectAlreadyDisposed(bool disposed, Type type, string objectName)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(
                    objectName,
                    string.Format(CultureInfo.CurrentCulture, "The object '{0}' of type {1} is already disposed.", objectName, type));
            }
        }

        /// <summary>
        /// Marks a member whose arguments are deliberately not checked for null.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, AllowMultiple = false)]
        public sealed class ExcludeFromNullCheckAttribute : Attribute
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ExcludeFromNullCheckAttribute"/> class.
            /// </summary>
            /// <param name="justification">Why the arguments are not checked.</param>
            public ExcludeFromNullCheckAttribute(string justification)
            {
                this.Justification = justification;
            }

            /// <summary>
            /// Gets why the arguments are not checked.
            /// </summary>
            public string Justification { get; private set; }
        }
    }
}
