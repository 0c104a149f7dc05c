/*
 * Applies the same context entries to a function data source, writing values into its
 * FunctionParameters dictionary instead of adding filter conditions. The Context entry is attached
 * to the source first, then each entry sets the TransactionNumber, MdtId, WJ or KostSystemNr
 * parameter. Version-range entries cannot be expressed as parameters and throw
 * StatementNotRefreshableException. Values are written only into parameters that still hold the
 * FilledByDataAccess marker.
 */
using System;
using System.Collections .Generic ;

using Torderel.Framework.Data.StatementManager ;
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel ;
using Torderel.Irw.SystemComponents.Data.Interface ;

namespace Torderel.Irw.SystemComponents.Data.StatementManager 
{
    internal class FunctionSourceContextAdder
    {
        private FunctionSourceContextAdder() { }

        public static void AddInternInfo(ISelectStatement statement, IExtendedFunctionSource functionSrc, 
                        Dictionary<ContextAdderInfoType, Object> infos)
        {
            Guard.ArgumentNotNull(statement, "statement");
            Guard.ArgumentNotNull(functionSrc, "functionSrc");

            // The context is set before the loop because the enumeration order of the dictionary
            // is not defined and later cases read Context.
            if (infos.ContainsKey(ContextAdderInfoType.Context) && ((IExtendedDataSource)functionSrc).Context == null)
            {
                ((IExtendedDataSource)functionSrc).Context = infos[ContextAdderInfoType.Context] as Torderel.Irw.Kernel.Context;
            }

            foreach (KeyValuePair<ContextAdderInfoType, Object> pair in infos)
            {
                int newTransactionNumber = 0;
                switch (pair.Key)
                {
                    case ContextAdderInfoType.CurrentVersion:
                        // No context, or a context whose version has transaction number 0, leaves
                        // 0 here, and the parameter then gets MaxDelVersionValue - 1 wrapped in
                        // FunctionParamNoParam. Any other number is written as a plain int.
                        newTransactionNumber = (((IExtendedDataSource)functionSrc).Context != null) ? ((IExtendedDataSource)functionSrc).Context.TemporalDataVersion.TransactionNumber : 0;
                        if (newTransactionNumber == 0)
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "TransactionNumber", 
                                new FunctionParamNoParam(DataAccessConstants.MaxDelVersionValue - 1));
                        else
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "TransactionNumber",
                                newTransactionNumber);
                        break;
                    case ContextAdderInfoType.DeletedVersion:
                        throw new StatementNotRefreshableException();
                    case ContextAdderInfoType.JointVersion:
                        throw new StatementNotRefreshableException();
                    case ContextAdderInfoType.OldVersion:
                        // Uses the context's version directly; the entry's own value is not read
                        // for function sources.
                        CheckAndSetValueToItem(functionSrc.FunctionParameters, "TransactionNumber",
                                ((IExtendedDataSource)functionSrc).Context.TemporalDataVersion.TransactionNumber);
                        break;
                    case ContextAdderInfoType.Ordnungsbegriff:

                        if (((IExtendedDataSource)functionSrc).Context != null)
                        {
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "MdtId",
                                new FunctionParamNoParam(((IExtendedDataSource)functionSrc).Context.MdtId));
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "WJ",
                                new FunctionParamNoParam(((IExtendedDataSource)functionSrc).Context.WjBegin));
                        }
                        else
                        {
                            // A null is written only into parameters still marked FilledByDataAccess, the
                            // same rule as for real values.
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "MdtId", null);
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "WJ", null);
                        }
                        break;
                    case ContextAdderInfoType.Kost:

                        if (((IExtendedDataSource)functionSrc).Context != null)
                        {

                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "KostSystemNr",
                                ((IExtendedDataSource)functionSrc).Context.KostSystemId);
                        }
                        else
                            CheckAndSetValueToItem(functionSrc.FunctionParameters, "KostSystemNr", null);

                        break;
                    // Context was already handled before the loop, and Stichtag has no function
                    // parameter, so both are accepted without changes.
                    case ContextAdderInfoType.Context:
                        break;

                    case ContextAdderInfoType.Stichtag:
                        break;
                    default:
                        throw new NotImplementedException();
                }
            
            }
        }

        /// <summary>
        /// Only overwrites a parameter that exists and still holds ParameterValue.FilledByDataAccess, so
        /// values set by the caller stay as they are.
        /// </summary>
        private static void CheckAndSetValueToItem(IDictionary<string, Object> dic, string key, object value)
        {
            // The exact-type test means only a boxed ParameterValue qualifies as a placeholder; a
            // missing key, a null entry or any other value type is left untouched.
            if (dic.ContainsKey(key) && dic[key] != null && dic[key].GetType() == typeof(DataAccessConstants.ParameterValue))
            {
                DataAccessConstants.ParameterValue paramValue = (DataAccessConstants.ParameterValue)dic[key];
                if (paramValue == DataAccessConstants.ParameterValue.FilledByDataAccess)
                    dic[key] = value;
            }
        }
    }
}
