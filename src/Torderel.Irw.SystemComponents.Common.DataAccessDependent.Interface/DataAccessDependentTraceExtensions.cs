/*
 * Writes the state of filter-model and statement-parameter objects into a TraceScope as bracketed
 * blocks. Every overload follows the same pattern. It builds a label from the caller's property
 * name, using "<null>" when the name is missing, and adds a fixed type suffix. For a non-null
 * object it writes an opening marker, traces each property by name through further TraceValue
 * calls, and writes a closing marker; for a null object it writes one "= null" line. Overload
 * resolution on each property's compile-time type picks the TraceValue that handles it. All labels
 * are formatted with the invariant culture, so trace text does not vary with the thread's culture.
 */
#region Using directives

using System;
using System.Globalization;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

#endregion

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
    public static class DataAccessDependentTraceExtensions
    {
        /// <summary>
        /// Traces a comparison collection as one block with one entry per item, in enumeration
        /// order. Example: with propertyName "Filter" and two items, the output is "&lt;--
        /// Filter.FilterFieldCompColl", then two entries labelled FilterFieldComparison, then
        /// "Filter.FilterFieldCompColl --&gt;". An empty collection produces only the two markers.
        /// </summary>
        public static void TraceValue(
            this TraceScope tracer, 
            string propertyName, 
            FilterFieldComparisonCollection filterFieldComparisons)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.FilterFieldCompColl", propertyName ?? "<null>");
            // A null collection yields the single line "Filter.FilterFieldCompColl = null" and no
            // markers, so a reader can tell null apart from empty.
            if (filterFieldComparisons != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));

                foreach (FilterFieldComparison item in filterFieldComparisons)
                {
                    tracer.TraceValue("FilterFieldComparison", item);
                }

                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces the listed IFilterField properties in a fixed alphabetical order between the
        /// markers.
        /// </summary>
        public static void TraceValue(
            this TraceScope tracer, 
            string propertyName, 
            Torderel.Framework.FilterModel.IFilterField filterField)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.FilterField", propertyName ?? "<null>");
            if (filterField != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("AllowedCompareOperators", filterField.AllowedCompareOperators);
                tracer.TraceValue("ComputationInfo", filterField.ComputationInfo);
                tracer.TraceValue("Context", filterField.Context);
                tracer.TraceValue("DataName", filterField.DataName);
                tracer.TraceValue("DisplayName", filterField.DisplayName);
                tracer.TraceValue("EnablePreConfigMode", filterField.EnablePreConfigMode);
                tracer.TraceValue("FieldInfo", filterField.FieldInfo);
                tracer.TraceValue("IsFixed", filterField.IsFixed);
                tracer.TraceValue("IsMacro", filterField.IsMacro);
                tracer.TraceValue("IsUsableOnce", filterField.IsUsableOnce);
                tracer.TraceValue("Name", filterField.Name);
                tracer.TraceValue("PropertyType", filterField.PropertyType);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces the comparison's operator, its filter field and its value; the FilterField entry
        /// goes to whichever TraceValue overload matches that property's type.
        /// </summary>
        public static void TraceValue(this TraceScope tracer, string propertyName, FilterFieldComparison filterFieldComparison)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.FilterFieldComparison", propertyName ?? "<null>");
            if (filterFieldComparison != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("CompareType", filterFieldComparison.CompareType);
                tracer.TraceValue("FilterField", filterFieldComparison.FilterField);
                tracer.TraceValue("Value", filterFieldComparison.Value);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces the extended properties first, then the inherited filter-field properties under
        /// the label Base.
        /// </summary>
        public static void TraceValue(this TraceScope tracer, string propertyName, IExtendedFilterField extendedFilterField)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.ExtendedFilterField", propertyName ?? "<null>");
            if (extendedFilterField != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("AlphanumericStringSearch", extendedFilterField.AlphanumericStringSearch);
                tracer.TraceValue("BusinessNullValue", extendedFilterField.BusinessNullValue);
                tracer.TraceValue("DeId", extendedFilterField.DeId);
                tracer.TraceValue("DefaultOperator", extendedFilterField.DefaultOperator);
                tracer.TraceValue("NullValueIsValidValue", extendedFilterField.NullValueIsValidValue);
                tracer.TraceValue("ProjectInventoryName", extendedFilterField.ProjectInventoryName);
                tracer.TraceValue("TypeConverter", extendedFilterField.TypeConverter);
                // The cast gives the argument the static type IFilterField, so the call binds to
                // the overload taking that interface. Without the cast, this IExtendedFilterField
                // overload would be the better match for the same object.
                tracer.TraceValue("Base", (Torderel.Framework.FilterModel.IFilterField)extendedFilterField);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces the four search parameters under the suffix SimpleSearchProviderParams.
        /// </summary>
        public static void TraceValue(this TraceScope tracer, string propertyName, SimpleSearchProviderParams simpleSearchParam)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.SimpleSearchProviderParams", propertyName ?? "<null>");
            if (simpleSearchParam != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("ColumnKeys", simpleSearchParam.ColumnKeys);
                tracer.TraceValue("CompareOperator", simpleSearchParam.CompareOperator);
                tracer.TraceValue("FilterText", simpleSearchParam.FilterText);
                tracer.TraceValue("TypeName", simpleSearchParam.TypeName);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces the current sort field and the service parameters. The label suffix that appears
        /// in trace output is ServiceBasedPortionsSortFieldStmtParam, which is useful when
        /// searching traces.
        /// </summary>
        public static void TraceValue(this TraceScope tracer, string propertyName, ServiceBasedPortionsSortFieldStatementParams portionSortFieldStmtParam)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.ServiceBasedPortionsSortFieldStmtParam", propertyName ?? "<null>");
            if (portionSortFieldStmtParam != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("CurrentSortField", portionSortFieldStmtParam.CurrentSortField);
                tracer.TraceValue("ServiceParameters", portionSortFieldStmtParam.ServiceParameters);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }

        /// <summary>
        /// Traces direction, statement parameters and the top count under the suffix
        /// ServiceBasedPortionsToppedStmtParam.
        /// </summary>
        public static void TraceValue(this TraceScope tracer, string propertyName, ServiceBasedPortionsToppedStatementParams topStmtParam)
        {
            String objectName = String.Format(CultureInfo.InvariantCulture, "{0}.ServiceBasedPortionsToppedStmtParam", propertyName ?? "<null>");
            if (topStmtParam != null)
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "<-- {0}", objectName));
                tracer.TraceValue("Direction", topStmtParam.Direction);
                tracer.TraceValue("StatementParameters", topStmtParam.StatementParameters);
                tracer.TraceValue("Top", topStmtParam.Top);
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} -->", objectName));
            }
            else
            {
                tracer.ExtraTrace(String.Format(CultureInfo.InvariantCulture, "{0} = null", objectName));
            }
        }
    }
}
