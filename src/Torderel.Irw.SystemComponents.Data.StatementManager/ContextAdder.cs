/*
 * Entry point for adding context info to a select statement. The info dictionary is first checked
 * against per-key expectations. The statement and dictionary then go to the statement context
 * adder, the same one the condition, comparison and CASE adders call for each subquery they find.
 * The check passes as soon as any single entry fits its key, not only when all of them do.
 */
namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Torderel.Framework.Data.StatementManager;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.Data.Interface;

    internal class ContextAdder : IContextAdder
    {
        private IExtendedSqlStatementService statementService;

        public ContextAdder(IExtendedSqlStatementService statementService)
        {
            this.statementService = statementService;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Guard validates")]
        public void AddInternInfoToStatement(ISelectStatement statement, Dictionary<ContextAdderInfoType, object> infos)
        {
            Guard.ArgumentMatchesCondition(CheckInfoValue(infos), "infoValue does not fit to infoTyp!");
            StatementContextAdder.AddInternInfo(this.statementService, statement, infos);
        }

        /// <summary>
        /// Returns true as soon as one entry meets the rule for its key, and all later entries are
        /// skipped. One wrong entry beside a fitting one therefore still passes, and an empty
        /// dictionary returns false. For example, {Period: "x", Root: null} gives false for Period
        /// and then true for Root, so the result is true. A null dictionary fails in the foreach.
        /// </summary>
        public static bool CheckInfoValue(Dictionary<ContextAdderInfoType, object> infos)
        {
            bool retval = false;

            foreach (KeyValuePair<ContextAdderInfoType, object> pair in infos)
            {
                if (!retval)
                {
                    // Keys without a case leave the result as it is.
                    switch (pair.Key)
                    {
                        case ContextAdderInfoType.Context:
                            {
                                if (pair.Value == null)
                                {
                                    retval = true;
                                }
                                else
                                {
                                    retval = pair.Value is Context;
                                }

                                break;
                            }

                        case ContextAdderInfoType.EndDateAttribute:
                            {
                                // Only a null value passes here; a non-null value leaves the
                                // result false.
                                if (pair.Value == null)
                                {
                                    retval = true;
                                }

                                break;
                            }

                        case ContextAdderInfoType.Period:
                            {
                                // Period and PointInTime both expect a TemporalDataVersionRange,
                                // and a null value fails.
                                retval = pair.Value is TemporalDataVersionRange;
                                break;
                            }

                        case ContextAdderInfoType.PointInTime:
                            {
                                retval = pair.Value is TemporalDataVersionRange;
                                break;
                            }

                        case ContextAdderInfoType.Root:
                            {
                                // All three root keys pass only with a null value.
                                retval = pair.Value == null;
                                break;
                            }

                        case ContextAdderInfoType.RootPeriod:
                            {
                                retval = pair.Value == null;
                                break;
                            }

                        case ContextAdderInfoType.RootPointInTime:
                            {
                                retval = pair.Value == null;
                                break;
                            }

                        case ContextAdderInfoType.SelectedClientsIDs:
                            {
                                // Accepts a single int or an int array; other collections, such as
                                // List<int>, fail.
                                retval = pair.Value != null && (pair.Value is int || pair.Value is int[]);
                                break;
                            }
                    }
                }
            }

            return retval;
        }
    }
}
