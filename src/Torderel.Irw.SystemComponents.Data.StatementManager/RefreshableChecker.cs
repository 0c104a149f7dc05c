/*
 * Decides whether a table or a condition tree supports refresh-style (version range) queries. A
 * table qualifies only when its TableType is PARM. A condition qualifies when every nested And/Or
 * node and compare element in it does.
 */
using System;

using Torderel.Framework.Data.StatementManager;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Data.StatementManager 
{
    internal sealed class RefreshableChecker
    {
        private RefreshableChecker() { }

        public static bool IsTableRefreshable(IExtendedTable table)
        {
            bool retVal = true;
            // Every table type other than PARM is reported as not refreshable.
            if (table.TableType != TableTypes.PARM)
            {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// An empty condition counts as refreshable. With more than one child, each child is
        /// checked recursively. A single-child node is recursed into when it is an And or Or
        /// condition, accepted when it is a compare element, and rejected otherwise.
        /// </summary>
        public static bool IsConditionRefreshable(ICondition condition)
        {
            bool isRefreshable = true;

            if (condition.Count > 0)
            {
                if (condition.Count > 1)
                {
                    // The recursive result is stored in the loop's increment, and the loop test
                    // stops at the first false child, so later children are not visited.
                    for (int i = condition.Count, j = 0; j < i && isRefreshable != false; isRefreshable = IsConditionRefreshable(condition[j]), j++) ;
                }
                else
                {
                    if (condition is IAndCondition || condition is IOrCondition)
                    {
                        for (int i = condition.Count, j = 0; j < i && isRefreshable != false; isRefreshable = IsConditionRefreshable(condition[j]), j++) ;
                    }
                    else if (condition is ICompareElement)
                    {
                    }
                    else 
                    {
                        isRefreshable = false;
                    }
                }
            }
            return isRefreshable;
        }
    }
}
