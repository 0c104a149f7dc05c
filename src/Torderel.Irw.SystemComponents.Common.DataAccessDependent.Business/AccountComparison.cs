/*
 * Builds SQL conditions that compare an account-number field with a filter value.
 * CreateStringComparison removes spaces from the value and then branches on whether the value
 * parses as an int. A numeric value with a non-string operator goes through KontonummerConverter
 * and is compared as a number. A numeric value with EndsWith or Like becomes a LIKE pattern padded
 * with zeros, and the base class's Collation is attached to that element. Non-numeric values
 * mostly become constant true or false conditions, and every other operator falls back to the base
 * class's StandardStringComparison.
 */
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.FilterModel;
using Torderel.Irw.SystemComponents.Data.Interface;
using System.Text;
using System;
using Torderel.Irw.Kernel;
using Torderel.Framework.Dataelements;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    ///   Represents comparison of string to account compare.
    ///   Sets the collate settings for the some comparison operators, if required.
    /// </summary>
    internal class AccountComparison: ConverterBase
    {
      public AccountComparison(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
      : base(statementService, deManager, fieldCreator, collation)
      { }

        /// <summary>
        /// A null value becomes the empty string, which fails int.TryParse, so a missing value
        /// takes the non-numeric branch: NotEqual yields true and Equal yields false. Inner spaces
        /// are removed as well, so "12 34" is handled as 1234.
        /// </summary>
        public ICondition CreateStringComparison(Context context, IForSelect fldToCompare, IOperator op, object nodeValueRight)
        {
            ICondition resultCondition;
            int tmpConvertVal;
            var stringTryConvert = nodeValueRight != null ? nodeValueRight.ToString().Replace(" ", String.Empty) : String.Empty;
            // Values outside the int range, such as 12345678901, fail the parse and are treated as
            // non-numeric text rather than overflowing.
            if (int.TryParse(stringTryConvert, out tmpConvertVal))
            {
                if (!OperatorConverter.IsStringOperator(op))
                {
                    // The database is queried with the value ConvertFromFachlichToTechnical
                    // returns for this context's LaengeSachKtoNr, and the operator is translated
                    // by OperatorConverter.
                    int technicalAccountNumber = KontonummerConverter.ConvertFromFachlichToTechnical(tmpConvertVal, context.LaengeSachKtoNr);
                    resultCondition = this.StatementService.CreateCompareElement(fldToCompare, technicalAccountNumber, OperatorConverter.ConvertCompareOperator(op));
                }
                else
                {
                    switch (op.Name)
                    {
                        case "EndsWith":
                        {
                            var stringBuilder = new StringBuilder();
                            stringBuilder.Append('%');
                            stringBuilder.Append(stringTryConvert);
                            // Example: with LaengeSachKtoNr 5 and input "12", three zeros follow
                            // the digits, so the pattern is "%12000".
                            AppendSklZerosToAccountCompareString(context, stringBuilder);

                            var compareElement = this.StatementService.CreateCompareElement(fldToCompare, stringBuilder.ToString(), CompareType.Like);
                            if (this.Collation != null)
                            {
                                compareElement.Collate = this.Collation;
                            }
                            resultCondition = compareElement;
                            break;
                        }
                        case "Like":
                        {
                            var stringBuilder = new StringBuilder();
                            stringBuilder.Append('%');
                            stringBuilder.Append(stringTryConvert);
                            stringBuilder.Append('%');
                            // The zeros come after the closing wildcard: with LaengeSachKtoNr 6
                            // and input "12", the pattern is "%12%00".
                            AppendSklZerosToAccountCompareString(context, stringBuilder);

                            var compareElement = this.StatementService.CreateCompareElement(fldToCompare, stringBuilder.ToString(), CompareType.Like);
                            if (this.Collation != null)
                            {
                                compareElement.Collate = this.Collation;
                            }
                            resultCondition = compareElement;
                            break;
                        }
                        default:
                        {
                                // Other string operators receive the space-stripped text, not the
                                // original value.
                                resultCondition = this.StandardStringComparison.CreateStringComparison(fldToCompare, op, stringTryConvert);
                                break;
                        }
                    }
                }
            }
            else
            {
                switch (op.Name)
                {
                    // For text that is not an integer, the field is never compared: NotEqual
                    // becomes a constant true condition, and the four operators below become a
                    // constant false one.
                    case "NotEqual":
                    {
                        resultCondition = StandardStringComparison.TrueCondition(StatementService);
                        break;
                    }
                   case "Equal":
                   case "BeginsWith":
                   case "EndsWith":
                   case "Like":
                      {
                          resultCondition = StandardStringComparison.FalseCondition(StatementService);
                          break;
                      }
                   default:
                      {
                          // Any remaining operator on non-numeric text still goes through the
                          // standard string comparison.
                          resultCondition = this.StandardStringComparison.CreateStringComparison(fldToCompare, op, stringTryConvert);
                          break;
                      }
                }
            }
            return resultCondition;
        }

        /// <summary>
        /// Appends one "0" for each position from LaengeSachKtoNr up to 7, which is 8 minus
        /// LaengeSachKtoNr zeros. A length of 8 or more appends nothing.
        /// </summary>
        private static void AppendSklZerosToAccountCompareString(Context context, StringBuilder refStringBuilder)
        {
           for (int lengthIndex = context.LaengeSachKtoNr; lengthIndex < 8; lengthIndex++)
           {
              refStringBuilder.Append("0");
           }
        }
    }
}
