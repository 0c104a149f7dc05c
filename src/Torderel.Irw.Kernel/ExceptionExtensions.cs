using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Extensions of exceptions.
    /// </summary>
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Finds the first exception in the chain of <paramref name="exception"/> (itself, its inner exceptions,
        /// and the inner exceptions of aggregate exceptions, depth first) that <paramref name="match"/> accepts.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="match">The test.</param>
        /// <returns>The exception found, or null.</returns>
        public static Exception UnwrapInnerException(this Exception exception, Func<Exception, bool> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            if (exception == null)
            {
                return null;
            }

            if (match(exception))
            {
                return exception;
            }

            var aggregate = exception as AggregateException;
            if (aggregate != null)
            {
                foreach (Exception inner in aggregate.InnerExceptions)
                {
                    Exception found = inner.UnwrapInnerException(match);
                    if (found != null)
                    {
                        return found;
                    }
                }

                return null;
            }

            return exception.InnerException.UnwrapInnerException(match);
        }
    }
}
