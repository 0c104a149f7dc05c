/*
 * Builds a suffix for window titles that shows the year or start date of the work item's context
 * when it differs from the main context. Both methods read the main context from the manager and
 * the context of the work item, and return an empty string unless both exist and share Client and
 * Consult. The suffix is a label from the presentation manager followed by the value, or the value
 * alone in parentheses when no presentation is found. The second method also compares the begin
 * and end dates of both contexts and can fall back to showing the begin date.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using System.Text;

namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using Torderel.Framework.PlugInModel;

    /// <summary>
    /// Hilfsklasse für diverse Textinformationen zu Fenstertiteln.
    /// </summary>
    [Service(typeof(ITitleHelper))]
    public class TitleHelper : ITitleHelper
    {
        /// <summary>
        /// Liefert Information zum aktuellen Wirtschaftsjahr, wenn in der Mandantendatenbank ein anderes Wirtschaftsjahr aktuell
        /// verarbeitet wird.
        /// </summary>
        public string GetTitleExtensionContextYear(IMainContextManager mainContextManager,
                                                           IExtendedPresentationManager presentationManager,
                                                           UIWorkItem workItem)
        {
            // All three arguments are checked before any context is read.
            Guard.ArgumentNotNull(mainContextManager, "mainContextManager");
            Guard.ArgumentNotNull(presentationManager, "presentationManager");
            Guard.ArgumentNotNull(workItem, "workItem");

            // The empty string is returned whenever no difference is found, so callers can always
            // append the result to a title.
            string result = string.Empty;

            Context mainContext = mainContextManager.MainContext;

            // Only a WorkItemBase exposes a Context; any other UIWorkItem leaves context null, and
            // the method returns the empty string.
            var wIB = workItem as WorkItemBase;
            Context context = null;
            if (wIB != null)
            {
                context = wIB.Context;
            }

            // Years are compared only between contexts for the same Client and Consult; for any
            // other pair no suffix is built.
            if (mainContext != null && context != null &&
                mainContext.Client == context.Client && mainContext.Consult == context.Consult)
            {
                if (mainContext.CalendarYearOfWjBegin != context.CalendarYearOfWjBegin)
                {
                    // The key is the same text as ResourceDataConstants.TitleHelperContextYear,
                    // written here as a literal.
                    IPresentation presContextYear =
                    presentationManager.GetPresentation("Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear",
                                                        "Torderel.Irw.Basis",
                                                        workItem);

                    StringBuilder titleBuilder = new StringBuilder();
                    // With label text "Label" and year 2023 the result is " Label 2023"; without a
                    // presentation it is " (2023)". The leading space separates it from the title
                    // it is appended to.
                    if (presContextYear != null)
                    {
                        titleBuilder.Append(" ");
                        titleBuilder.Append(presContextYear.Text);
                        titleBuilder.Append(" ");
                        titleBuilder.Append(context.CalendarYearOfWjBegin);
                    }
                    else
                    {
                        titleBuilder.Append(" (");
                        titleBuilder.Append(context.CalendarYearOfWjBegin);
                        titleBuilder.Append(")");
                    }
                    result = titleBuilder.ToString();
                }
            }

            return result;
        }


        /// <summary>
        /// Liefert Information zum aktuellen Wirtschaftsjahr, wenn in der Mandantendatenbank ein anderes Wirtschaftsjahr aktuell
        /// verarbeitet wird. Es wird von einem Standardjahr ausgegangen wenn calendarYearOfWjBegin und die Wirtschatfsjahre vom Anfang und Ende abweichen.
        /// </summary>
        public string GetTitleExtensionContextYearAndBegin(IMainContextManager mainContextManager,
                                                                   IExtendedPresentationManager presentationManager,
                                                                   UIWorkItem workItem)
        {
            // Apart from the date checks, this follows the same steps as
            // GetTitleExtensionContextYear.
            Guard.ArgumentNotNull(mainContextManager, "mainContextManager");
            Guard.ArgumentNotNull(presentationManager, "presentationManager");
            Guard.ArgumentNotNull(workItem, "workItem");

            string result = string.Empty;

            Context mainContext = mainContextManager.MainContext;

            WorkItemBase wIB = workItem as WorkItemBase;
            Context context = null;
            if (wIB != null)
            {
                context = wIB.Context;
            }

            if (mainContext != null && context != null &&
                mainContext.Client == context.Client && mainContext.Consult == context.Consult)
            {
                // WjBegin and WjEnd are integers in JJJJMMTT form, so subtracting year*10000
                // leaves the month and day. The year alone is shown when the years differ and
                // either the context runs 20230101 to 20231231 (offsets 101 and 1231) or both
                // contexts have the same offsets, e.g. 20220701 to 20230630 with year 2022 and
                // 20230701 to 20240630 with year 2023, both giving 701 and 10630.
                if (mainContext.CalendarYearOfWjBegin != context.CalendarYearOfWjBegin &&
                    (((context.WjBegin - (context.CalendarYearOfWjBegin * 10000)) == 101 && (context.WjEnd - (context.CalendarYearOfWjBegin * 10000)) == 1231)
                    ||
                    (mainContext.WjBegin - (mainContext.CalendarYearOfWjBegin * 10000) == context.WjBegin - (context.CalendarYearOfWjBegin * 10000) &&
                    mainContext.WjEnd - (mainContext.CalendarYearOfWjBegin * 10000) == context.WjEnd - (context.CalendarYearOfWjBegin * 10000))))
                {
                    IPresentation presContextYear =
                        presentationManager.GetPresentation("Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear",
                                                            "Torderel.Irw.Basis",
                                                            workItem);

                    StringBuilder titleBuilder = new StringBuilder();
                    if (presContextYear != null)
                    {
                        titleBuilder.Append(" ");
                        titleBuilder.Append(presContextYear.Text);
                        titleBuilder.Append(" ");
                        titleBuilder.Append(context.CalendarYearOfWjBegin);
                    }
                    else
                    {
                        titleBuilder.Append(" (");
                        titleBuilder.Append(context.CalendarYearOfWjBegin);
                        titleBuilder.Append(")");
                    }
                    result = titleBuilder.ToString();
                }
                else if (mainContext.WjBegin != context.WjBegin)
                {
                    IPresentation presContextYear =
                    presentationManager.GetPresentation("Torderel.Irw.SystemComponents.Common.DataAccessIndependent.Presentation.TitleHelper.ContextYear",
                                                        "Torderel.Irw.Basis",
                                                        workItem);

                    StringBuilder titleBuilder = new StringBuilder();
                    if (presContextYear != null)
                    {
                        titleBuilder.Append(" ");
                        titleBuilder.Append(presContextYear.Text);
                        titleBuilder.Append(" ");
                        // ToShortDateString formats the date in the current culture, so the text
                        // depends on the user's regional settings.
                        titleBuilder.Append(DateTimeHelper.ConvertJJJJMMTTToDateTime(context.WjBegin, false).ToShortDateString());
                    }
                    else
                    {
                        titleBuilder.Append(" (");
                        titleBuilder.Append(DateTimeHelper.ConvertJJJJMMTTToDateTime(context.WjBegin, false).ToShortDateString());
                        titleBuilder.Append(")");
                    }
                    result = titleBuilder.ToString();
                }
            }

            // When the begin dates are equal and no year difference qualifies, the empty string
            // set at the start is returned.
            return result;
        }
    }
}
