/*
 * Builds clipboard captions and print headers and footers for extended grids, using the context's
 * consult, client, year value and client name together with product data. PrintList builds the
 * ex-header and the footer, and both of those also write properties onto the grid before printing.
 * The two Switch methods capture the grid mode, the header click action and the search provider in
 * a GridModeSave before changing them. Callers keep that object and hand it to ResetToMode to
 * restore the grid.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.ResourceDataModel;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.ObjectBuilder;
    using Torderel.Framework.Windows.Controls;

    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    [Service(typeof(IGridHelper))]
    public class GridHelper : IGridHelper
    {
        private readonly ISpecificEnvironmentService environmentService;
        private readonly IResourceDataManager resourceDataManager;

        [InjectionConstructor]
        public GridHelper([ServiceDependency] ISpecificEnvironmentService environmentService, [ServiceDependency] IResourceDataManager resourceDataManager)
        {
            this.environmentService = environmentService;
            this.resourceDataManager = resourceDataManager;
        }

        /// <summary>
        /// Example: product P, consult 12, client 34, year value 9, client name N and title T give
        /// "P - RW - 12/34/9 / N - T" plus a newline. The product name comes from the injected
        /// environment service, not from the envService argument.
        /// </summary>
        public String GetClipboardCaptionKrwPro(IContext context, ISpecificEnvironmentService envService, String auswertungsTitle)
        {          
            // Context is required here, while the header builders accept a null context.
            Guard.ArgumentNotNull(context, "context");
            
            StringBuilder bui = new StringBuilder();
            bui.Append(this.environmentService.GetProductNameDerivat());
            bui.Append(" - ");
            bui.Append("RW");
            bui.Append(" - ");
            bui.Append(context.Consult.ToString(CultureInfo.InvariantCulture));
            bui.Append("/");
            bui.Append(context.Client.ToString(CultureInfo.InvariantCulture));
            bui.Append("/");
            bui.Append(context.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture));
            // An empty client name still adds the " / " separator; only null omits it.
            if (context.ClientName != null)
            {
                bui.Append(" / ");                
                bui.Append(context.ClientName);
            }

            bui.Append(" - ");
            bui.Append(auswertungsTitle);

            bui.Append(System.Environment.NewLine);

            return bui.ToString();
        }

        /// <summary>
        /// The grid is printed using the ex-header and the short footer without additional info.
        /// </summary>
        public void PrintList(Torderel.Framework.Windows.Controls.ExtendedGrid grid, IContext context, String title)
        {
            Guard.ArgumentNotNull(grid, "grid");

            // Both builders set grid properties such as the result name and PrintFooter, so they
            // run before Print.
            PrintPageHeaderFooter header = this.GetPrintHeaderKrwPro_Ex(grid, context, title);
            PrintPageHeaderFooter footer = this.GetPrintFooterKrwPro(grid, context);
            grid.Print(header, footer, GridPrintMode.Print);
            
        }

        /// <summary>
        /// Returns a header that holds only one space. The visible data goes into the grid's
        /// program, identifier and result names.
        /// </summary>
        public PrintPageHeaderFooter GetPrintHeaderKrwPro_Ex(Torderel.Framework.Windows.Controls.ExtendedGrid grid, IContext context, String title)
        {            
            Guard.ArgumentNotNull(grid, "grid");
            PrintPageHeaderFooter puffer = new PrintPageHeaderFooter(" ");

            // Fill with the new one
            if (this.environmentService != null)
            {
                StringBuilder name = new StringBuilder(this.environmentService.GetProductNameDerivat());
                name.Append(" ");
                name.Append(this.environmentService.GetProductVersionDerivat());

                grid.NameOfProgram = name.ToString();
            }

            // Example: consult 12, client 34, year value 9 and client name N produce
            // "12/34/9\r\nN". A null context leaves the identifier unchanged.
            if (context != null)
            {
                StringBuilder identifier = new StringBuilder();
                identifier.Append(context.Consult.ToString(CultureInfo.InvariantCulture));
                identifier.Append("/");
                identifier.Append(context.Client.ToString(CultureInfo.InvariantCulture));
                identifier.Append("/");
                identifier.Append(context.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture));
                identifier.Append("\r\n");

                if (context.ClientName != null)
                {
                    identifier.Append(context.ClientName);
                }

                grid.NameOfIdentifier = identifier.ToString();
            }

            grid.NameOfResult = title;

            return puffer;          
        }

        /// <summary>
        /// Builds a tab- and newline-structured header text and turns on the grid's icon and header
        /// printing. It starts with the indented identifier and client name, followed by a tab and
        /// the product name. Two line breaks come next, then the title, a tab and today's short
        /// date. Two more line breaks follow, and then the localized page label with " &lt;#&gt;"
        /// and a tab.
        /// </summary>
        public PrintPageHeaderFooter GetPrintHeaderKrwPro(Torderel.Framework.Windows.Controls.ExtendedGrid grid, IContext context, String auswertungsTitle)
        {
            Guard.ArgumentNotNull(grid, "grid");
            
            grid.PrintTorderelIcon = true;
            grid.PrintHeader = true;

            StringBuilder bui = new StringBuilder();
            if (context != null)
            {
                bui.Append("            ");
                bui.Append(context.Consult.ToString(CultureInfo.InvariantCulture));
                bui.Append("/");
                bui.Append(context.Client.ToString(CultureInfo.InvariantCulture));
                bui.Append("/");
                bui.Append(context.CalendarYearOfWjBegin.ToString(CultureInfo.InvariantCulture));
                bui.Append("\n");

                bui.Append("            ");
                if (context.ClientName != null)
                {
                    bui.Append(context.ClientName);
                }
            }

            bui.Append("\t");
            // This uses the injected service without the null check that the ex-header applies.
            bui.Append(this.environmentService.GetProductNameDerivat());
            // neue Zeile für Programmname 
            bui.Append("\n");
            // neue Zeile für Datum/Seitenzahl
            bui.Append("\n");
            bui.Append(auswertungsTitle);
            bui.Append("\t");

            // The short date follows the current thread culture, unlike the identifiers, which are
            // formatted invariantly.
            bui.Append(DateTime.Now.ToShortDateString());

            bui.Append("\n");
            bui.Append("\n");
            string pageString = this.resourceDataManager.Get<string>("Torderel.Irw.SystemComponents.StandardUI.GridHelper.Seite_Text", "Torderel.Irw.Basis.SystemComponents.StandardUI");
            bui.Append(pageString);
            
            bui.Append(" <#>\t");

            PrintPageHeaderFooter newPageHeader = new PrintPageHeaderFooter(bui.ToString());
            newPageHeader.TextAlignment = Alignment.MiddleCenter;
            newPageHeader.DocumentName = auswertungsTitle;
            newPageHeader.Height = 50;

            return newPageHeader;
        }

        /// <summary>
        /// Footer text is the localized currency label, a space and the base currency, for example
        /// "L EUR". A null context or a null currency leaves the text empty, but PrintFooter is
        /// still turned on.
        /// </summary>
        public PrintPageHeaderFooter GetPrintFooterKrwPro(Torderel.Framework.Windows.Controls.ExtendedGrid grid, IContext context)
        {
            Guard.ArgumentNotNull(grid, "grid");
            
            grid.PrintFooter = true;

            StringBuilder bui = new StringBuilder();
            if (context != null)
            {
                string text = this.resourceDataManager.Get<string>("Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung_Text", "Torderel.Irw.Basis.SystemComponents.StandardUI");

                if (context.Basiswaehrung != null)
                {
                    bui.Append(text);
                    bui.Append(" ");
                    bui.Append(context.Basiswaehrung);
                }
            }

            PrintPageHeaderFooter newPageFooter = new PrintPageHeaderFooter(bui.ToString());
            newPageFooter.TextAlignment = Alignment.MiddleRight;

            return newPageFooter;
        }

        /// <summary>
        /// Same as the short footer, with an optional extra line of info added after the currency
        /// line.
        /// </summary>
        public Torderel.Framework.Windows.Controls.PrintPageHeaderFooter GetPrintFooterKrwPro(Torderel.Framework.Windows.Controls.ExtendedGrid grid, IContext context, string additionalInfoText)
        {
            Guard.ArgumentNotNull(grid, "grid");

            grid.PrintFooter = true;

            StringBuilder bui = new StringBuilder();
            if (context != null)
            {
                string text = this.resourceDataManager.Get<string>("Torderel.Irw.SystemComponents.StandardUI.GridHelper.Waehrung_Text", "Torderel.Irw.Basis.SystemComponents.StandardUI");

                if (context.Basiswaehrung != null)
                {
                    bui.Append(text);
                    bui.Append(" ");
                    bui.Append(context.Basiswaehrung);
                }
            }

            // Example: " (abc) " loses its leading spaces and "(" and then its trailing spaces and
            // ")", leaving "abc". Without a currency line, the text begins with the line break.
            if (!string.IsNullOrEmpty(additionalInfoText))
            {
                bui.Append("\r\n");
                string trimmed = additionalInfoText.TrimStart(' ', '(');
                trimmed = trimmed.TrimEnd(' ', ')');

                bui.Append(trimmed);
            }

            PrintPageHeaderFooter newPageFooter = new PrintPageHeaderFooter(bui.ToString());
            newPageFooter.TextAlignment = Alignment.MiddleRight;

            return newPageFooter;
        }
                
        /// <summary>
        /// For each named column in the band, binds a value list built from replacementValues. Each
        /// key maps to a one-space display text and, when the value is not null, an image. The
        /// image is then centred in the column.
        /// </summary>
        public void ReplaceValuesByImageInColumn(ExtendedGrid refGrid, int bandIndex, Dictionary<string, Image> replacementValues, string[] columnNames)
        {
            Guard.ArgumentNotNull(refGrid, "refGrid");
            Guard.ArgumentNotNull(replacementValues, "replacementValues");
            Guard.ArgumentNotNull(columnNames, "columnNames");

            foreach (String col in columnNames)
            {
                GridColumn column = refGrid.GetColumn(bandIndex, col);
                // The column name goes into the guard's text so that a missing column can be
                // identified.
                Guard.ArgumentNotNull(column, "The specified grid does not contain column " + col);

                int length = replacementValues.Count;
                int i = 0;
                // A fresh array is built for every column, sized to the dictionary and filled in
                // its enumeration order. An empty dictionary gives an empty value list.
                ValueListItem[] items = new ValueListItem[length];

                foreach (KeyValuePair<string, Image> replPair in replacementValues)
                {
                    items[i] = new ValueListItem(replPair.Key, " ");
                    if (replPair.Value != null)
                    {
                        items[i].Image = replPair.Value;
                    }

                    i++;
                }

                column.SetValueList(items);
                column.ImageAlignment = Alignment.MiddleCenter;
            }
        }

        /// <summary>
        /// Saves the current mode, header click action and search provider, then switches to
        /// virtual mode with grouping on header click. A null provider keeps the grid's existing
        /// provider.
        /// </summary>
        public GridModeSave SwitchToVirtualMode(Torderel.Framework.Windows.Controls.ExtendedGrid refGrid, Torderel.Framework.Windows.Controls.ISimpleSearchProvider simpleSearchProvider)
        {
            Guard.ArgumentNotNull(refGrid, "refGrid");

            GridModeSave currentState = new GridModeSave();
            currentState.GridMode = refGrid.GridMode;
            currentState.HeaderClickAction = refGrid.HeaderClickAction;
            currentState.SimpleSearchProvider = refGrid.SimpleSearchProvider;

            refGrid.GridMode = GridMode.VirtualGrid;
            refGrid.HeaderClickAction = GridHeaderClickAction.Group;
            if (simpleSearchProvider != null)
            {
                refGrid.SimpleSearchProvider = simpleSearchProvider;
            }

            return currentState;
        }

        /// <summary>
        /// Saves the current settings the same way, then switches to default mode with sorting on
        /// header click and clears the search provider.
        /// </summary>
        public GridModeSave SwitchToDefaultMode(Torderel.Framework.Windows.Controls.ExtendedGrid refGrid)
        {
            Guard.ArgumentNotNull(refGrid, "refGrid");

            GridModeSave currentState = new GridModeSave();
            currentState.GridMode = refGrid.GridMode;
            currentState.HeaderClickAction = refGrid.HeaderClickAction;
            currentState.SimpleSearchProvider = refGrid.SimpleSearchProvider;

            refGrid.GridMode = GridMode.DefaultGrid;
            refGrid.HeaderClickAction = GridHeaderClickAction.Sort;
            refGrid.SimpleSearchProvider = null;

            return currentState;
        }

        public void ResetToMode(Torderel.Framework.Windows.Controls.ExtendedGrid refGrid, GridModeSave gridModeSave)
        {
            // Does nothing when either argument is null. Otherwise it writes back all three saved
            // values, including a null provider.
            if (refGrid != null && gridModeSave != null)
            {
                refGrid.GridMode = gridModeSave.GridMode;
                refGrid.HeaderClickAction = gridModeSave.HeaderClickAction;
                refGrid.SimpleSearchProvider = gridModeSave.SimpleSearchProvider;
            }
        }
    }
}
