/*
 * Turns a filter operator name and a value into a compare element built by the statement service.
 * CreateStringComparison dispatches on the operator name to a private builder. BeginsWith,
 * EndsWith and Like turn the trimmed value into a LIKE pattern through Escape and add the
 * collation when one is set. Empty and NotEmpty compare the column with an empty string instead.
 * The service and collation are fixed at construction and shared by every builder. The static
 * helpers Escape, TrueCondition and FalseCondition also work without an instance.
 */
using System;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// Builds LIKE and empty-value comparisons for string columns, applying the collation when one
    /// is set.
    /// </summary>
    internal class StandardStringComparison
   {
      private readonly IExtendedSqlStatementService statementService;
      /// <summary>
      /// A null collation means no Collate is set on any element. The Empty and NotEmpty
      /// comparisons never use it, even when it is set.
      /// </summary>
      private readonly string collation;

        public StandardStringComparison(IExtendedSqlStatementService statementService, string collation)   
        {
            this.statementService = statementService;
            this.collation = collation;
        }
        

        /// <summary>
        /// Creates the string comparison.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="op">The operator.</param>
        /// <param name="valueRight">The value right.</param>        
        /// <returns></returns>
        public Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparison(IForSelect left, IOperator op, object valueRight)
        {
            Torderel.Framework.Data.StatementManager.ICompareElement compareElement = null;

            // Operators not listed here return null, so callers must handle a null result for
            // them.
            switch (op.Name)
            {
                case "BeginsWith":
                    {
                        compareElement = CreateStringComparisonNameBeginsWith(left, valueRight);
                        break;
                    }
                // "Default" and "None" fail loudly, unlike unknown operator names, which fall
                // through and return null.
                case "Default":
                    throw new InvalidOperationException("Not supported!");
                    
                // Empty and NotEmpty ignore the right-hand value completely and only test the
                // column against an empty string.
                case "Empty":
                    {
                        compareElement = CreateStringComparisonNameEmpty(left);
                        break;
                    }
                case "EndsWith":
                    {
                        compareElement = CreateStringComparisonNameEndsWith(left, valueRight);
                        break;
                    }
                case "Like":
                    {
                        compareElement = CreateStringComparisonNameLike(left, valueRight);
                        break;
                    }
                case "None":
                    throw new InvalidOperationException("Not supported!");
                    
                case "NotEmpty":
                    {
                        compareElement = CreateStringComparisonNameNotEmpty(left);
                        break;
                    }
            }

            return compareElement;
        }

        /// <summary>
        /// The NotEqual against an empty string makes this the exact opposite of the Empty
        /// comparison. No collation is applied here.
        /// </summary>
        private Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparisonNameNotEmpty(Framework.Data.StatementManager.IForSelect left)
        {
            return this.statementService.CreateCompareElement(
                left, 
                string.Empty, 
                Torderel.Framework.Data.StatementManager.CompareType.NotEqual);
        }

        private Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparisonNameLike(Framework.Data.StatementManager.IForSelect left, object valueRight)
        {
            // A null value becomes an empty string, so the pattern is "%%", which matches any
            // value. For example, "50%_a" is escaped to "50[%][_]a" and wrapped into
            // "%50[%][_]a%".
            var compareString = valueRight == null ? string.Empty : valueRight.ToString();
            // The value is trimmed and escaped, so the user's wildcard characters match literally.
            var valueRightEscaped = "%" + Escape(compareString.Trim()) + "%";

            var compareElement = this.statementService.CreateCompareElement(left, valueRightEscaped, Torderel.Framework.Data.StatementManager.CompareType.Like) as Framework.Data.StatementManager.ICompareElement;
            if (this.collation != null)
            {
                compareElement.Collate = this.collation;
            }

            return compareElement;
        }

        /// <summary>
        /// The pattern gets only a leading "%", so the column must end with the trimmed value. For
        /// example, "abc" gives "%abc". Unlike BeginsWith, the column itself is not trimmed here.
        /// </summary>
        private Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparisonNameEndsWith(Framework.Data.StatementManager.IForSelect left, object valueRight)
        {
            // A null value gives the pattern "%", just as in the other LIKE builders.
            var compareString = valueRight == null ? string.Empty : valueRight.ToString();
            var valueRightEscaped = "%" + Escape(compareString.Trim());

            var compareElement = this.statementService.CreateCompareElement(left, valueRightEscaped, Torderel.Framework.Data.StatementManager.CompareType.Like);
            if (this.collation != null)
            {
                compareElement.Collate = this.collation;
            }

            return compareElement;
            
        }

        private Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparisonNameEmpty(Framework.Data.StatementManager.IForSelect left)
        {
            return this.statementService.CreateCompareElement(
                left, 
                string.Empty,
                Torderel.Framework.Data.StatementManager.CompareType.Equal);
        }

        private Torderel.Framework.Data.StatementManager.ICompareElement CreateStringComparisonNameBeginsWith(Framework.Data.StatementManager.IForSelect left, object valueRight)
        {
            // A null left field returns null here instead of building an element, while the other
            // builders pass left straight on to the service.
            Torderel.Framework.Data.StatementManager.ICompareElement compareElement = null;

            if (left != null)
            {
                // LTRIM lets values with leading spaces in the column still match the start.
                var leftTrimmed = this.statementService.CreateCustomFunctionSingleField(
                    "LTRIM",
                    left);

                // A null value gives the pattern "%", which matches every non-null left-trimmed
                // value.
                var valueRightEscaped = valueRight != null ? Escape(valueRight.ToString().Trim()) + "%" : "%";
                
                compareElement = this.statementService.CreateCompareElement(leftTrimmed, valueRightEscaped, Torderel.Framework.Data.StatementManager.CompareType.Like);

                if (this.collation != null)
                {
                    compareElement.Collate = this.collation;
                }
            }

            return compareElement;
        }
        
        /// <summary>
        ///   Escapes value.
        /// </summary>
        /// <param name="valueToEscape">   Value to escape. </param>
        /// <returns>   A string. </returns>
        public static string Escape(string valueToEscape)
        {
            // "[" must be replaced first; otherwise the brackets added around "%" and "_" would be
            // escaped again. For example, "%" would become "[[]%]" instead of "[%]". The value
            // must not be null, because Replace is called on it directly.
            string result = valueToEscape.Replace("[", "[[]");
            result = result.Replace("%", "[%]");
            result = result.Replace("_", "[_]");
            return result;
        }

        /// <summary>
        /// Static so that callers can get constant conditions without a StandardStringComparison
        /// instance, passing in their own statement service.
        /// </summary>
        public static Framework.Data.StatementManager.ICondition TrueCondition(IExtendedSqlStatementService statementService)
        {
            // Compares constants 1 = 1, so the condition always holds.
            return statementService.CreateCompareElement(1,1,Framework.Data.StatementManager.CompareType.Equal);
        }

        public static Framework.Data.StatementManager.ICondition FalseCondition(IExtendedSqlStatementService statementService)
        {
            // Compares constants 1 = 0, so the condition never holds.
            return statementService.CreateCompareElement(1,0,Framework.Data.StatementManager.CompareType.Equal);
        }
   }
}
