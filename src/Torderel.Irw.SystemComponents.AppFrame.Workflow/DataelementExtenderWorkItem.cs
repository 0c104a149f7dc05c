/*
 * Rewrites the display and input format extensions of three project-inventory data elements each
 * time the main context changes. The constructor also publishes the injected data-element and
 * resource-data managers as static defaults on DataelementValueTypeConverter. The context-changed
 * event hands the new context to ModifyProjectInventory. It looks up each element by number and
 * passes it, with a format string from KontonummerConverter, to ReplaceFormatString, which
 * replaces the output format and derives the input format from it.
 */
using System;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Dataelements;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    [WorkItem("Torderel.Irw.AppFrame.DataelementExtenderWorkItem", GlobalSingleton = true)]
    public sealed class DataelementExtenderWorkItem : ApplicationWorkItemBase
    {
        private readonly IDataelementManager dataelementManager;

        [InjectionConstructor]
        public DataelementExtenderWorkItem([ServiceDependency] IDataelementManager dataelementManager, [ServiceDependency] IResourceDataManager resourceDataManager)
        {
            this.dataelementManager = dataelementManager;
            // These static assignments are process-wide and happen as a side effect of
            // construction, so this class does not set them until the work item has been built.
            DataelementValueTypeConverter.DefaultDataelementManager = dataelementManager;
            DataelementValueTypeConverter.DefaultResourceDataManager = resourceDataManager;
        }

        /// <summary>
        /// Event subscription, which is executed when a different main context is set.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        [EventSubscription("topic://Torderel.Irw.Kernel.MainContextChanged", ThreadOption.UserInterface)]
        public void OnMainContextChanged(object sender, DataEventArgs<MainContextChangedEventArgs> e)
        {
            Guard.ArgumentNotNull(e, "e");
            // A null new context is passed through unchanged, and ModifyProjectInventory then does
            // nothing, so the previous formats stay in place.
            ModifyProjectInventory(e.Data.NewContext);
        }

        private void ModifyProjectInventory(Context newContext)
        {
            if (newContext != null)
            {
                // If this inventory is not registered, no element is touched.
                IProjectInventory dataelementInventory = dataelementManager.GetProjectInventory("Torderel.Irw.ProjectInventory");

                if (dataelementInventory != null)
                {
                    // A missing element comes back as null and is ignored by ReplaceFormatString,
                    // so each of the three lookups is handled independently of the others.
                    IDataelement dataelement = dataelementInventory.GetDataelement<IDataelement>(262);
                    ReplaceFormatString(dataelement, KontonummerConverter.GetFormatString(newContext));

                    IDataelement dataelementKonto = dataelementInventory.GetDataelement<IDataelement>(263);
                    ReplaceFormatString(dataelementKonto, KontonummerConverter.GetFormatString(newContext));

                    // Only the account element gets its format type reset to "TorderelAccount"; a
                    // missing element is skipped, since ReplaceFormatString also ignores null.
                    if (dataelementKonto != null)
                    {
                        // Removing before adding leaves a single formattyp node, so repeated
                        // context changes do not pile up entries.
                        if (dataelementKonto.ContainsExtensionNodes("defaultformat/formattyp"))
                            dataelementKonto.RemoveExtensionNodes("defaultformat/formattyp");
                        dataelementKonto.AddNewExtensionNode("defaultformat/formattyp", "TorderelAccount");
                    }

                    // Elements 262 and 263 get the plain format string, while this one gets the
                    // variant produced with the extra true argument.
                    IDataelement dataelementKontoMitOptPlatzierung = dataelementInventory.GetDataelement<IDataelement>(2127);
                    ReplaceFormatString(dataelementKontoMitOptPlatzierung, KontonummerConverter.GetFormatString(newContext, true));
                }
            }
        }

        private static void ReplaceFormatString(IDataelement dataelement,  string formatString)
        {
            if (dataelement != null)
            {
                // Each node is removed before it is added, so the old value never remains next to
                // the new one.
                if (dataelement.ContainsExtensionNodes("defaultformat/ausgabeformat"))
                    dataelement.RemoveExtensionNodes("defaultformat/ausgabeformat");
                dataelement.AddNewExtensionNode("defaultformat/ausgabeformat", formatString);

                // The input format is the output format with all spaces removed and cut at the
                // first semicolon. For example, "0 000 000;-0 000 000" becomes "0000000;-0000000"
                // and then "0000000". A null or empty format string gives an empty input format,
                // while the output node receives the value as given.
                var eingabeFormat = String.Empty;
                if (!String.IsNullOrEmpty(formatString))
                {
                    eingabeFormat = formatString.Replace(" ", "");

                    var index = eingabeFormat.IndexOf(';');
                    if (index > -1)
                    {
                        eingabeFormat = eingabeFormat.Substring(0, index);
                    }
                }

                if (dataelement.ContainsExtensionNodes("defaultformat/eingabeformat"))
                    dataelement.RemoveExtensionNodes("defaultformat/eingabeformat");


                // An empty input format is still written, so an earlier input format never
                // survives a context change.
                dataelement.AddNewExtensionNode("defaultformat/eingabeformat", eingabeFormat);
            }
        }
    }
}
