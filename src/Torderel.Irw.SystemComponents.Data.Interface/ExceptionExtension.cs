using System.Data.SqlClient;
using System.Linq;
using Torderel.Irw.Kernel;

using System;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public static class ExceptionExtension
    {
        private const int DEFAULT_ERROR_NUMBER = 50000;

        /// <summary>
        /// Extension to retrieve the number that is the proper error number from an SqlException
        /// </summary>
        /// <param name="self"></param>
        /// <returns>
        /// 0: NULL pointer (SqlException cannot be NULL...)
        /// Number value: if the Number member if the SqlException object is smaller than 50000 (*)
        /// Message parsing: The code will try to parse the first chars of the message for the actual message code 
        ///    if the Number is 50000 or greater.
        /// </returns>
        /// <remarks>
        /// (*) For error numbers of 50000 and above the actual error number is expected to be encoded
        /// at the beginning of the exception message.
        /// </remarks>
        public static int GetErrorNumber(this SqlException self)
        {
            if (self == null)
            {
                return 0;
            }

            // Numbers of 50000 and above are user-raised errors whose real number is carried at
            // the start of the message.
            if (self.Number >= DEFAULT_ERROR_NUMBER)
            {
                return ParseErrorNumber(self.Message);
            }

            return self.Number;
        }

        public static DataAccessTimeoutException AsTimeoutException(this Exception ex)
        {
            var unwrapped = ex.UnwrapInnerException(e =>
            {
                if (e is DataAccessTimeoutException)
                {
                    return true;
                }
                var sqlError = e as SqlException;
                if (sqlError == null)
                {
                    return false;
                }
                var number = sqlError.GetErrorNumber();
                // Error -2 is treated as a timeout, and so is 1204.
                return (number == -2 || number == 1204);
            });
            if (unwrapped is DataAccessTimeoutException)
            {
                return unwrapped as DataAccessTimeoutException;
            }
            // A matching SqlException is replaced by a new exception, and the original is not
            // attached as the inner exception.
            if (unwrapped is SqlException)
            {
                return new DataAccessTimeoutException();
            }
            return null;
        }

        public static bool IsTimeoutException(this Exception ex)
        {
            return ex.AsTimeoutException() != null;
        }

        public static DeadlockException AsDeadlockException(this Exception ex, int txNumber)
        {
            var unwrapped = ex.UnwrapInnerException(e =>
            {
                if (e is DeadlockException)
                {
                    return true;
                }
                var sqlError = e as SqlException;
                if (sqlError == null)
                {
                    return false;
                }
                var number = sqlError.GetErrorNumber();
                // 1205 is SQL Server's deadlock victim error.
                return (number == 1205);
            });
            if (unwrapped is DeadlockException)
            {
                return unwrapped as DeadlockException;
            }
            if (unwrapped is SqlException)
            {
                return new DeadlockException(txNumber);
            }
            return null;
        }

        public static bool IsDeadlockException(this Exception ex)
        {
            // Only detection matters here, so -1 fills the transaction number.
            return ex.AsDeadlockException(-1) != null;
        }

        /// <summary>
        /// Expects the prefix "([)" followed by digits. For example, "([)60012 text" gives 60012.
        /// No prefix, no digits or an overflowing number gives 50000.
        /// </summary>
        private static int ParseErrorNumber(string message)
        {
            if (!message.StartsWith("([)"))
            {
                return DEFAULT_ERROR_NUMBER;
            }

            var value = new string(
                message
                    .Skip(3)
                    .TakeWhile(char.IsDigit)
                    .ToArray()
            );

            int number;
            if (int.TryParse(value, out number))
            {
                return number;
            }

            return DEFAULT_ERROR_NUMBER;
        }
    }
}
