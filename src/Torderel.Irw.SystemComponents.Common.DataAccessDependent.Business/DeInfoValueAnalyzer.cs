/*
 * Builds SQL conditions for a filter comparison on a dataelement. It first tries to match the
 * user's value against the dataelement's value list. If that gives nothing and the operator is a
 * string operator, it picks a comparison class from the dataelement's business format and id.
 * Dataelement metadata comes from the project inventory named by ProjectInventoryName, and ids
 * without metadata fall back to LegacyFormat and the standard string comparison. Value-list
 * entries are matched by the display string that FormatDisplayString builds per id, then mapped to
 * internal values before they reach the statement service. It also reports which operators a
 * dataelement supports and lists its display-to-internal value pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Torderel.Framework.Collections;
using Torderel.Framework.Data.StatementManager;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Dataelements;
using Torderel.Framework.FilterModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    /// <summary>
    /// StatementService, DeManager, FieldCreator, Collation and StandardStringComparison are not
    /// declared here and come from ConverterBase; the constructor only forwards its arguments to
    /// it.
    /// </summary>
    internal class DeInfoValueAnalyzer : ConverterBase
    {
        /// <summary>
        /// An id of 0 makes GetDeInfo return null without querying the inventory, so it behaves
        /// like an unknown dataelement.
        /// </summary>
        private const int NotADataelementDeId = 0;
        /// <summary>
        /// The ids below select a dedicated comparison or display format in
        /// TryCreateStringComparisonWithNumericField, TryCreateStringComparisonWithStringField or
        /// FormatDisplayString; every other id takes the default path.
        /// </summary>
        private const int KontoNummerDeId = 262;
        private const int BelegDatumDeId = 12;
        private const int UmsatzDeId = 856;
        private const int UmsatzOhneVzBvBuDauDebitorNfcDeId = 2565;
        private const int GuidFuerRestEvaluierungDeId = 2358;
        private const int VersionsNummerDeId = 20079;
        private const string ProjectInventoryName = "Torderel.Irw.ProjectInventory";

        public DeInfoValueAnalyzer(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
            : base(statementService, deManager, fieldCreator, collation)
        {
        }

        /// <summary>
        /// Created on first access and cached in the field below, so one instance serves every
        /// later call on this analyzer; the other three comparison properties follow the same
        /// pattern.
        /// </summary>
        private AccountComparison AccountComparison
        {
            get
            {
                if (useOnlyInAccountComparisonProperty == null)
                {
                    useOnlyInAccountComparisonProperty = new AccountComparison(this.StatementService, this.DeManager, this.FieldCreator, Collation);
                }
                return useOnlyInAccountComparisonProperty;
            }
        }

        private AccountComparison useOnlyInAccountComparisonProperty = null;
        /// <summary>
        /// Unlike the other helpers, BelegdatumComparison receives only the statement service and
        /// the collation, not the dataelement manager or field creator.
        /// </summary>
        private BelegdatumComparison DatumComparison
        {
            get
            {
                if (useOnlyInBelegdatumComparisonProperty == null)
                {
                    useOnlyInBelegdatumComparisonProperty = new BelegdatumComparison(this.StatementService, this.Collation);
                }
                return useOnlyInBelegdatumComparisonProperty;
            }
        }

        private BelegdatumComparison useOnlyInBelegdatumComparisonProperty = null;
        private UmsatzComparison UmsatzComparison
        {
            get
            {
                if (useOnlyInUmsatzComparisonProperty == null)
                {
                    useOnlyInUmsatzComparisonProperty = new UmsatzComparison(this.StatementService, this.DeManager, this.FieldCreator, Collation);
                }
                return useOnlyInUmsatzComparisonProperty;
            }
        }

        private UmsatzComparison useOnlyInUmsatzComparisonProperty = null;
        private GuidComparison GuidComparison
        {
            get
            {
                if (useOnlyInGuidComparisonProperty == null)
                {
                    useOnlyInGuidComparisonProperty = new GuidComparison(this.StatementService, this.DeManager, this.FieldCreator, Collation);
                }
                return useOnlyInGuidComparisonProperty;
            }
        }

        private GuidComparison useOnlyInGuidComparisonProperty = null;

        /// <summary>
        /// Returns null when nothing applies. For example, a non-string operator whose value has no
        /// exact match in the value list yields null here.
        /// </summary>
        public ICondition TryBuildCondition(Context context, int deId, IOperator op, IForSelect fldToCompare, object nodeValueRight)
        {
            BusinessFormats bizFormat = this.GetBusinessFormat(deId);
            // This runs first for every operator. For a string operator on a value-range
            // dataelement with a non-null value, it always yields a condition (possibly an
            // always-false one) or throws for Empty and NotEmpty when the list has entries. So the
            // format switch below is reached only for other dataelements or a null value.
            ICondition condition = this.BuildConditionViaValueList(deId, op, nodeValueRight, fldToCompare);
            if (condition == null && OperatorConverter.IsStringOperator(op))
            {
                switch (bizFormat)
                {
                    // LegacyFormat is also what GetBusinessFormat returns for unknown ids, so
                    // those go through the string-field comparisons too.
                    case BusinessFormats.LegacyFormat:
                    case BusinessFormats.Text:
                    case BusinessFormats.DatenAusFolgesystem:
                        condition = this.TryCreateStringComparisonWithStringField(deId, fldToCompare, op, nodeValueRight);
                        break;
                    case BusinessFormats.Number:
                        condition = this.TryCreateStringComparisonWithNumericField(context, deId, fldToCompare, op, nodeValueRight);
                        break;
                    // Any other format gets a new StandardStringComparison built from this
                    // analyzer's statement service and collation.
                    default:
                        StandardStringComparison standardStringComparison = new StandardStringComparison(this.StatementService, Collation);
                        condition = standardStringComparison.CreateStringComparison(fldToCompare, op, nodeValueRight);
                        break;
                }
            }

            return condition;
        }

        /// <summary>
        /// Missing metadata and a null BusinessFormat both map to LegacyFormat.
        /// </summary>
        public BusinessFormats GetBusinessFormat(int deId)
        {
            BusinessFormats result = BusinessFormats.LegacyFormat;
            IDataelement deInfo = this.GetDeInfo(deId);
            if (deInfo != null)
            {
                if (deInfo.BusinessFormat != null)
                {
                    result = deInfo.BusinessFormat.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Equal and NotEqual are always offered, and an unknown dataelement gets only these two.
        /// Example: a Standard dataelement with Text format gets all eleven operators, while a
        /// Standard one with Number format gets Equal, NotEqual and the four ordering operators.
        /// </summary>
        public ListBasedDictionary<string, IOperator> GetSupportedOperators(int deId)
        {
            ListBasedDictionary<string, IOperator> result = new ListBasedDictionary<string, IOperator>();
            foreach (KeyValuePair<string, IOperator> standardItem in StandardOperators)
            {
                result.Add(standardItem);
            }

            IDataelement deInfo = this.GetDeInfo(deId);
            if (deInfo != null)
            {
                // Under lifted comparison a null BusinessFormat is not equal to Number, so the
                // first test already admits it; the string operators are withheld only for the
                // Number format.
                if (deInfo.BusinessFormat != BusinessFormats.Number || deInfo.BusinessFormat == null)
                {
                    result.Add("BeginsWith", CompareOperator.BeginsWith);
                    result.Add("EndsWith", CompareOperator.EndsWith);
                    result.Add("Like", CompareOperator.Like);
                    result.Add("Empty", CompareOperator.Empty);
                    result.Add("NotEmpty", CompareOperator.NotEmpty);
                }

                // Ordering operators depend on the dataelement type, not the format; value-range
                // dataelements do not get them.
                if (deInfo.DataelementType == DataelementTypes.Standard)
                {
                    result.Add("Greater", CompareOperator.Greater);
                    result.Add("GreaterEqual", CompareOperator.GreaterEqual);
                    result.Add("Smaller", CompareOperator.Smaller);
                    result.Add("SmallerEqual", CompareOperator.SmallerEqual);
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new dictionary on each access, so GetSupportedOperators can add to the result
        /// without affecting later calls.
        /// </summary>
        public static ListBasedDictionary<string, IOperator> StandardOperators
        {
            get
            {
                ListBasedDictionary<string, IOperator> result = new ListBasedDictionary<string, IOperator>();
                result.Add("Equal", CompareOperator.Equal);
                result.Add("NotEqual", CompareOperator.NotEqual);
                return result;
            }
        }

        /// <summary>
        /// Returns null for id 0, for a missing project inventory, and for an id the inventory
        /// rejects with ArgumentException; every caller in this class treats null as no metadata.
        /// </summary>
        public IDataelement GetDeInfo(int deId)
        {
            IDataelement toReturn = null;
            if (deId != NotADataelementDeId)
            {
                IProjectInventory projectInventory = this.DeManager.GetProjectInventory(ProjectInventoryName);
                if (projectInventory != null)
                {
                    try
                    {
                        toReturn = projectInventory.GetDataelement(deId);
                    }
                    catch (System.ArgumentException)
                    {
                        // Ok, wenn das DE hier nicht gefunden ist
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Number-format dataelements with a dedicated comparison get that comparison. Each helper
        /// may return null, and then the inherited standard string comparison is used instead.
        /// </summary>
        internal ICondition TryCreateStringComparisonWithNumericField(Context context, int deId, IForSelect fldToCompare, IOperator op, object nodeValueRight)
        {
            ICondition condition = null;
            switch (deId)
            {
                case KontoNummerDeId:
                    condition = this.AccountComparison.CreateStringComparison(context, fldToCompare, op, nodeValueRight);
                    break;
                case BelegDatumDeId:
                    condition = this.DatumComparison.CreateStringComparison(fldToCompare, op, nodeValueRight);
                    break;
                case UmsatzDeId:
                // Both Umsatz ids share the single cached UmsatzComparison instance.
                case UmsatzOhneVzBvBuDauDebitorNfcDeId:
                    condition = this.UmsatzComparison.CreateStringComparison(fldToCompare, op, nodeValueRight);
                    break;
                default:
                    break;
            }

            if (condition == null)
            {
                condition = this.StandardStringComparison.CreateStringComparison(fldToCompare, op, nodeValueRight);
            }

            return condition;
        }

        /// <summary>
        /// Only GuidFuerRestEvaluierungDeId has a special case; its comparison is built from the
        /// field and operator alone, without the right-hand value.
        /// </summary>
        internal ICondition TryCreateStringComparisonWithStringField(int deId, IForSelect fldToCompare, IOperator op, object nodeValueRight)
        {
            ICondition condition = null;
            switch (deId)
            {
                case GuidFuerRestEvaluierungDeId:
                    condition = this.GuidComparison.TryCreateStringComparison(fldToCompare, op);
                    break;
                default:
                    break;
            }

            if (condition == null)
            {
                condition = this.StandardStringComparison.CreateStringComparison(fldToCompare, op, nodeValueRight);
            }

            return condition;
        }

        /// <summary>
        /// Only value-range dataelements carry a value list. A null entry fails this test, so the
        /// value-list methods return null or an empty result for unknown ids.
        /// </summary>
        private static bool IsValid(IDataelement deInfo)
        {
            return deInfo != null && deInfo.DataelementType == DataelementTypes.ValueRange;
        }

        /// <summary>
        /// Produces the string a user sees and types for a value-list entry. Every value-list
        /// lookup compares against this string, so changing it changes which input matches.
        /// </summary>
        private static string FormatDisplayString(int deId, ISingleValue singleValue)
        {
            string result;
            switch (deId)
            {
                // Example: an entry with internal value 7 and display string Abc becomes "7   Abc"
                // (three spaces), and input must match that combined form.
                case VersionsNummerDeId:
                    // Diese DEs sind formatiert
                    result = singleValue.InternalValue + "   " + singleValue.DisplayString;
                    break;
                default:
                    result = singleValue.DisplayString;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Compares the value's ToString case-sensitively and exactly against each display string.
        /// Returns null for a null value, an id without a value list, or no match. The loop does
        /// not stop at the first hit, so if several entries share a display string, the last one's
        /// InternalValue is returned.
        /// </summary>
        public object TryGetValueFromValueList(int deId, object valueToConvert)
        {
            object convertedValue = null;

            if (valueToConvert != null)
            {
                IDataelement deInfo = this.GetDeInfo(deId);
                if (IsValid(deInfo))
                {
                    string valueAsString = valueToConvert.ToString();
                    foreach (ISingleValue singleValue in deInfo.ValueRangeElements)
                    {
                        string displayString = FormatDisplayString(deId, singleValue);
                        if (displayString == valueAsString)
                        {
                            convertedValue = singleValue.InternalValue;
                        }
                    }
                }
            }

            return convertedValue;
        }

        /// <summary>
        /// Non-string operators need an exact display match, while string operators search the
        /// value list by pattern.
        /// </summary>
        private ICondition BuildConditionViaValueList(int deId, IOperator op, object valuetoAnalyze, IForSelect fldToCompare)
        {
            ICondition condition;
            if (OperatorConverter.IsStringOperator(op))
            {
                condition = this.TryBuildConditionFromValueListUsingStringComparison(deId, op, valuetoAnalyze, fldToCompare);
            }
            else
            {
                condition = this.TryBuildConditionFromValueListUsingNonStringComparison(deId, op, valuetoAnalyze, fldToCompare);
            }
            return condition;
        }

        /// <summary>
        /// Example: Equal with input matching an entry whose internal value is 3 yields a compare
        /// element of the field against 3; with no match the result is null.
        /// </summary>
        private ICondition TryBuildConditionFromValueListUsingNonStringComparison(int deId, IOperator op, object valuetoAnalyze, IForSelect fldToCompare)
        {
            ICondition condition = null;

            object convertedValue = this.DeInfoValueAnalyzer.TryGetValueFromValueList(deId, valuetoAnalyze);
            if (convertedValue != null)
            {
                // Throws ArgumentException for operator names outside the six compare operators,
                // but only after a value-list match was found.
                CompareType cType = OperatorConverter.ConvertCompareOperator(op);
                condition = this.StatementService.CreateCompareElement(fldToCompare, convertedValue, cType);
            }

            return condition;
        }

        /// <summary>
        /// Builds one condition over the values of every entry whose display string matches.
        /// Returns null only for a null value or an id without a value list.
        /// </summary>
        private ICondition TryBuildConditionFromValueListUsingStringComparison(int deId, IOperator op, object valuetoAnalyze, IForSelect fldToCompare)
        {
            Guard.ArgumentMatchesCondition(OperatorConverter.IsStringOperator(op), "op is not a string-operator");
            ICondition condition = null;

            if (valuetoAnalyze != null)
            {
                IDataelement deInfo = this.GetDeInfo(deId);
                if (IsValid(deInfo))
                {
                    string valueAsString = valuetoAnalyze.ToString();
                    IList<object> foundValues = new List<object>();

                    // Collects TypedInternalValue rather than the InternalValue used by the other
                    // value-list methods.
                    foreach (ISingleValue singleValue in deInfo.ValueRangeElements)
                    {
                        string displayString = FormatDisplayString(deId, singleValue);
                        
                        // Example: with display strings "Alpha", "Albert" and "Beta", BeginsWith
                        // "al" collects the first two (case ignored). Like "ET" matches only
                        // "Beta", because both sides are upper-cased with the invariant culture.
                        switch (op.Name)
                        {
                            case "BeginsWith":
                                if (displayString.StartsWith(valueAsString, StringComparison.OrdinalIgnoreCase))
                                {
                                    foundValues.Add(singleValue.TypedInternalValue);
                                }

                                break;

                            // Default, Empty, None and NotEmpty throw as soon as the list has at
                            // least one entry. An empty list skips the loop and ends in the
                            // always-false branch.
                            case "Default":
                                throw new InvalidOperationException("Not supported!");

                            case "Empty":
                                throw new InvalidOperationException("Not supported!");

                            case "EndsWith":
                                if (displayString.EndsWith(valueAsString, StringComparison.OrdinalIgnoreCase))
                                {
                                    foundValues.Add(singleValue.TypedInternalValue);
                                }

                                break;

                            case "Like":
                                if (displayString.ToUpper(CultureInfo.InvariantCulture).Contains(valueAsString.ToUpper(CultureInfo.InvariantCulture)))
                                {
                                    foundValues.Add(singleValue.TypedInternalValue);
                                }

                                break;

                            case "None":
                                throw new InvalidOperationException("Not supported!");

                            case "NotEmpty":
                                throw new InvalidOperationException("Not supported!");

                            default:
                                throw new ArgumentException("Unknown String Operator!");
                        }
                    }

                    if (foundValues.Count > 0)
                    {
                        // A plain field allows a single IN condition over all collected values;
                        // any other selectable expression is compared with each value and the
                        // comparisons are combined by OR.
                        IField field = fldToCompare as IField;
                        if (field != null)
                        {
                            condition = this.StatementService.BuildInCondition(foundValues, field);
                        }
                        else
                        {
                            condition = this.StatementService.CombineElementsByOr(foundValues, fldToCompare);
                        }
                    }
                    else
                    {
                        // Wenn keiner der Werte dem Kriterium entspricht, wird explizit (immer) FALSE erzeugt, damit der ganze Block
                        // per OR nur liefern kann, wenn weitere OR-Kriterien erfüllt sind.
                        IValueField valueField = this.StatementService.CreateValueField("1", string.Empty);
                        condition = this.StatementService.CreateCompareElement(valueField, 0, Torderel.Framework.Data.StatementManager.CompareType.Equal);
                    }
                }
            }

            return condition;
        }

        /// <summary>
        /// Maps each formatted display string to its InternalValue in value-list order; the result
        /// is empty for ids without a value list.
        /// </summary>
        public ListBasedDictionary<string, object> GetValueList(int deId)
        {
            ListBasedDictionary<string, object> result = new ListBasedDictionary<string, object>();

            IDataelement deInfo = this.GetDeInfo(deId);
            if (IsValid(deInfo))
            {
                foreach (ISingleValue singleValue in deInfo.ValueRangeElements)
                {
                    result.Add(FormatDisplayString(deId, singleValue), singleValue.InternalValue);
                }
            }

            return result;
        }
    }
}
