/*
 * Searches a condition tree for embedded select statements: IN, NOT IN and EXISTS subqueries, and
 * sub-selects inside CASE comparison operands. Each one is passed to the statement context adder
 * with the same info dictionary. A condition with several elements is walked element by element,
 * and a single-element condition is classified by type and then handled or descended into. The
 * outer statement is passed down unchanged, while each subquery is processed as its own statement.
 */
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    using System.Collections.Generic;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class ConditionContextAdder
    {
        /// <summary>
        /// The private constructor means the class is only used through its static methods.
        /// </summary>
        private ConditionContextAdder()
        {
        }

        public static void AddInternInfo(IExtendedSqlStatementService statementService, ISelectStatement statement, IConditionCollection conditions, Dictionary<ContextAdderInfoType, object> infos)
        {
            Guard.ArgumentNotNull(conditions, "conditions");
            // An empty collection contributes no info.
            if (conditions.Count > 0)
            {
                foreach (ICondition condition in conditions)
                {
                    AddInternInfo(statementService, statement, condition, infos);
                }
            }
        }

        public static void AddInternInfo(IExtendedSqlStatementService statementService, ISelectStatement statement, ICondition condition, Dictionary<ContextAdderInfoType, object> infos)
        {
            Guard.ArgumentNotNull(condition, "condition");
            // The element count picks the path: 1 classifies the condition itself, more than 1
            // visits each element, and 0 or less does nothing.
            int conditionCount = condition.Count;
            if (conditionCount == 1)
            {
                // The type tests run in this order and the first match wins, so a condition
                // implementing several of these interfaces is handled only as the earliest one. A
                // condition matching none is skipped.
                INotInCondition notInCondition = condition as INotInCondition;
                if (notInCondition != null)
                {
                    // Without a subquery statement there is nothing to add.
                    if (notInCondition.Statement != null)
                    {
                        StatementContextAdder.AddInternInfo(statementService, notInCondition.Statement, infos);
                    }
                }
                else
                {
                    IInCondition inCondition = condition as IInCondition;
                    if (inCondition != null)
                    {
                        if (inCondition.Statement != null)
                        {
                            StatementContextAdder.AddInternInfo(statementService, inCondition.Statement, infos);
                        }
                    }
                    else
                    {
                        IAndCondition andCondition = condition as IAndCondition;
                        if (andCondition != null)
                        {
                            // A single-element AND or OR is unwrapped to that element and
                            // dispatched again.
                            AddInternInfo(statementService, statement, andCondition[0], infos);
                        }
                        else
                        {
                            IOrCondition orCondition = condition as IOrCondition;
                            if (orCondition != null)
                            {
                                AddInternInfo(statementService, statement, orCondition[0], infos);
                            }
                            else
                            {
                                IExistsCondition existsCondition = condition as IExistsCondition;
                                if (existsCondition != null)
                                {
                                    if (existsCondition.Statement != null)
                                    {
                                        StatementContextAdder.AddInternInfo(statementService, existsCondition.Statement, infos);
                                    }
                                }
                                else
                                {
                                    IConditionCollection conditionCollection = condition as IConditionCollection;
                                    if (conditionCollection != null)
                                    {
                                        AddInternInfo(statementService, statement, conditionCollection, infos);
                                    }
                                    else
                                    {
                                        ICompareElement compareElement = condition as ICompareElement;
                                        if (compareElement != null)
                                        {
                                            CompareContextAdder.AddInternInfo(statementService, statement, compareElement, infos);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (conditionCount > 1)
            {
                // Each element goes through the full dispatch again. For example, an AND of three
                // comparisons visits elements 0, 1 and 2, and each is handled according to its own
                // count.
                for (int index = 0; index < conditionCount; index++)
                {
                    // Adds EVERY object that is not used as an argument or the like, but the conditions itself!
                    AddInternInfo(statementService, statement, condition[index], infos);
                }
            }
        }
    }
}
