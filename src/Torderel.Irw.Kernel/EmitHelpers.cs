using System;
using System.Linq.Expressions;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Builds compiled delegates where reflection would be called once per object.
    /// </summary>
    public static class EmitHelpers
    {
        /// <summary>
        /// A compiled delegate that creates a new <typeparamref name="T"/> through its parameterless
        /// constructor (faster than <see cref="Activator.CreateInstance{T}"/> when called per row).
        /// </summary>
        /// <typeparam name="T">Type of the objects.</typeparam>
        public static Func<T> GetNewObjectCreator<T>() where T : new()
        {
            return Expression.Lambda<Func<T>>(Expression.New(typeof(T))).Compile();
        }
    }
}
