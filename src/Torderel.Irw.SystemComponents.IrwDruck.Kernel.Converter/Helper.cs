/*
 * Static helpers that turn parts of an Aspose.Words document into an RDL report model. The
 * font-size helpers read the runs of a paragraph and cap the size. The text helpers strip layout
 * and control characters from run text. A group of switch mappings translates Aspose DashStyle and
 * LineStyle values into the style enum of each RDL border side, and the Get*BorderFromBorder
 * methods combine those mappings with the color conversion to fill one border. CreateReport builds
 * the starting Report from an embedded XML template, sizes its body from the summed page heights,
 * and adds placeholder data sources when the document contains tables. The class holds no fields,
 * so its methods can be called in any order.
 */
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    using System;
    using System.Xml.Linq;

    using Aspose.Words;
    using Aspose.Words.Drawing;
    using Aspose.Words.Rendering;

    using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

    using Border = Aspose.Words.Border;
    using Paragraph = Aspose.Words.Paragraph;

    // ReSharper disable once InconsistentNaming
    /// <summary>
    ///     Helper functions and extension methods
    /// </summary>
    internal static class Helper
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Search for largest Fontzize in Runs of Paragraph
        /// </summary>
        /// <param name="para">paragraph where to search in</param>
        /// <returns>Max FontSize</returns>
        public static double GetMaxFontSize(Paragraph para)
        {
            // A paragraph with no runs falls back to the font size of its paragraph style;
            // otherwise the largest Font.Size over all runs wins. Cast<Run> expects every item in
            // Runs to be a Run.
            double fontsize = para.Runs.Count == 0
                                  ? para.ParagraphFormat.Style.Font.Size
                                  : para.Runs.Cast<Run>().Max(r => r.Font.Size);
            // Caps the size at 200 points, so a 300-point run yields 200 while a 12-point run
            // stays 12.
            fontsize = Math.Min(fontsize, 200d);
            return fontsize;
        }

        /// <summary>
        ///     Search for largest Fontsize in Runs of paragraph and consider boundaries of entity
        /// </summary>
        /// <param name="para">paragraph where to search in</param>
        /// <param name="entity">Torderel Entity of paragraph</param>
        /// <returns>max FontSize</returns>
        public static double GetMaxFontSize(Paragraph para, TorderelEntity entity)
        {
            // Takes the 200-capped run maximum and also bounds it by the entity rectangle height,
            // so a 14-point maximum in a rectangle 10 high returns 10.
            double fontsize = GetMaxFontSize(para);

            // fontsize should no be higher than paragraph height
            return Math.Min(fontsize, entity.Rectangle.Height);
        }

        /// <summary>
        ///     Replace tab stop and other chars
        /// </summary>
        /// <param name="info">current text</param>
        /// <returns>new text without containing chars</returns>
        public static string TextReplaceAll(string info)
        {
            // Removes each listed character outright, with one Replace per character, so "a\tb"
            // becomes "ab". The list covers tab, carriage return, line feed, vertical tab, form
            // feed and several private-use and control characters. Order does not matter, because
            // deleting one character can never create another. A null info throws on the first
            // Replace.
            string tmp = info
                .Replace(
                    '\uF038'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\uF022'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\u00A4'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\u00B6'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\u0007'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\t'.ToString(
                        CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\r'.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\n'.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\v'.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace(
                    '\f'.ToString(
                        System.Globalization.CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace('\v'.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Empty)
                .Replace('\u0013'.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace('\u0014'.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace('\u0015'.ToString(CultureInfo.InvariantCulture), string.Empty)
                .Replace('\u001F'.ToString(CultureInfo.InvariantCulture), string.Empty);

            // The result is an empty string when the input held only these characters.
            return tmp;
        }

        public static string TextReplace(string info)
        {
            // For example, "a\vb\tc" gives "ab\tc".
            string tmp = info
                .Replace(
                    '\v'.ToString(
                        CultureInfo.InvariantCulture),
                    string.Empty)
                .Replace('\u001F'.ToString(CultureInfo.InvariantCulture), string.Empty);
            return tmp;
        }

        /// <summary>
        ///     Converting DashStyle to RDL Border Style
        /// </summary>
        /// <param name="dashStyle">DashStyle</param>
        /// <returns>RDL Border Style</returns>
        internal static RDL.Model.Border.StyleEnum GetBorderFromDashStyle(DashStyle dashStyle)
        {
            // Collapses short, normal and long variants of the same dash pattern into one RDL
            // style. Any value not listed here throws, so a new DashStyle member must be added
            // before it can be converted.
            switch (dashStyle)
            {
                case DashStyle.Solid:
                    return RDL.Model.Border.StyleEnum.Solid;
                case DashStyle.ShortDash:
                    return RDL.Model.Border.StyleEnum.Dashed;
                case DashStyle.ShortDot:
                    return RDL.Model.Border.StyleEnum.Dotted;
                case DashStyle.ShortDashDot:
                    return RDL.Model.Border.StyleEnum.DashDot;
                case DashStyle.ShortDashDotDot:
                    return RDL.Model.Border.StyleEnum.DashDotDot;
                // Dot and ShortDot both become Dotted.
                case DashStyle.Dot:
                    return RDL.Model.Border.StyleEnum.Dotted;
                case DashStyle.Dash:
                    return RDL.Model.Border.StyleEnum.Dashed;
                // LongDash, Dash and ShortDash all become Dashed.
                case DashStyle.LongDash:
                    return RDL.Model.Border.StyleEnum.Dashed;
                case DashStyle.DashDot:
                    return RDL.Model.Border.StyleEnum.DashDot;
                case DashStyle.LongDashDot:
                    return RDL.Model.Border.StyleEnum.DashDot;
                case DashStyle.LongDashDotDot:
                    return RDL.Model.Border.StyleEnum.DashDotDot;
                // Unlisted values end here rather than silently picking a default.
                default:
                    throw new ArgumentOutOfRangeException("dashStyle");
            }
        }

        /// <summary>
        ///     Convert LineStyle To LineStyle
        /// </summary>
        /// <param name="lineStyle">LineStyle</param>
        /// <returns>LineStyle</returns>
        internal static LeftBorder.StyleEnum GetLeftBorderFromLineStyle(LineStyle lineStyle)
        {
            // Each border side has its own RDL StyleEnum type, so this mapping is repeated for
            // top, right and bottom. Only None, Double, Dot and DashLargeGap get distinct styles.
            // Thick and Hairline map to Solid because the style carries no width; the
            // Get*BorderFromBorder methods set Width separately.
            switch (lineStyle)
            {
                case LineStyle.None:
                    return LeftBorder.StyleEnum.None;
                case LineStyle.Single:
                    return LeftBorder.StyleEnum.Solid;
                case LineStyle.Thick:
                    return LeftBorder.StyleEnum.Solid;
                case LineStyle.Double:
                    return LeftBorder.StyleEnum.Double;
                case LineStyle.Hairline:
                    return LeftBorder.StyleEnum.Solid;
                case LineStyle.Dot:
                    return LeftBorder.StyleEnum.Dotted;
                case LineStyle.DashLargeGap:
                    return LeftBorder.StyleEnum.Dashed;
                // All compound, wave, 3D, inset and outset styles, plus the remaining dash styles,
                // fall back to Solid. As a result DashSmallGap becomes Solid while DashLargeGap
                // becomes Dashed.
                case LineStyle.DotDash:
                case LineStyle.DotDotDash:
                case LineStyle.Triple:
                case LineStyle.ThinThickSmallGap:
                case LineStyle.ThickThinSmallGap:
                case LineStyle.ThinThickThinSmallGap:
                case LineStyle.ThinThickMediumGap:
                case LineStyle.ThickThinMediumGap:
                case LineStyle.ThinThickThinMediumGap:
                case LineStyle.ThinThickLargeGap:
                case LineStyle.ThickThinLargeGap:
                case LineStyle.ThinThickThinLargeGap:
                case LineStyle.Wave:
                case LineStyle.DoubleWave:
                case LineStyle.DashSmallGap:
                case LineStyle.DashDotStroker:
                case LineStyle.Emboss3D:
                case LineStyle.Engrave3D:
                case LineStyle.Outset:
                case LineStyle.Inset:
                    return LeftBorder.StyleEnum.Solid;

                // Throws for LineStyle values not named above.
                default:
                    throw new ArgumentOutOfRangeException("lineStyle");
            }
        }

        /// <summary>
        ///     Convert LineStyle To LineStyle
        /// </summary>
        /// <param name="lineStyle">LineStyle</param>
        /// <returns>LineStyle</returns>
        internal static TopBorder.StyleEnum GetTopBorderFromLineStyle(LineStyle lineStyle)
        {
            // Same case table as GetLeftBorderFromLineStyle, returning the top-border enum. A
            // change to one side's mapping must be repeated in the other three to keep the sides
            // consistent.
            switch (lineStyle)
            {
                case LineStyle.None:
                    return TopBorder.StyleEnum.None;
                case LineStyle.Single:
                    return TopBorder.StyleEnum.Solid;
                case LineStyle.Thick:
                    return TopBorder.StyleEnum.Solid;
                case LineStyle.Double:
                    return TopBorder.StyleEnum.Double;
                case LineStyle.Hairline:
                    return TopBorder.StyleEnum.Solid;
                case LineStyle.Dot:
                    return TopBorder.StyleEnum.Dotted;
                case LineStyle.DashLargeGap:
                    return TopBorder.StyleEnum.Dashed;
                case LineStyle.DotDash:
                case LineStyle.DotDotDash:
                case LineStyle.Triple:
                case LineStyle.ThinThickSmallGap:
                case LineStyle.ThickThinSmallGap:
                case LineStyle.ThinThickThinSmallGap:
                case LineStyle.ThinThickMediumGap:
                case LineStyle.ThickThinMediumGap:
                case LineStyle.ThinThickThinMediumGap:
                case LineStyle.ThinThickLargeGap:
                case LineStyle.ThickThinLargeGap:
                case LineStyle.ThinThickThinLargeGap:
                case LineStyle.Wave:
                case LineStyle.DoubleWave:
                case LineStyle.DashSmallGap:
                case LineStyle.DashDotStroker:
                case LineStyle.Emboss3D:
                case LineStyle.Engrave3D:
                case LineStyle.Outset:
                case LineStyle.Inset:
                    return TopBorder.StyleEnum.Solid;
                default:
                    throw new ArgumentOutOfRangeException("lineStyle");
            }
        }

        /// <summary>
        ///     Convert LineStyle To LineStyle
        /// </summary>
        /// <param name="lineStyle">LineStyle</param>
        /// <returns>LineStyle</returns>
        internal static RightBorder.StyleEnum GetRightBorderFromLineStyle(LineStyle lineStyle)
        {
            // Same case table as the left and top mappings, returning the right-border enum.
            switch (lineStyle)
            {
                case LineStyle.None:
                    return RightBorder.StyleEnum.None;
                case LineStyle.Single:
                    return RightBorder.StyleEnum.Solid;
                case LineStyle.Thick:
                    return RightBorder.StyleEnum.Solid;
                case LineStyle.Double:
                    return RightBorder.StyleEnum.Double;
                case LineStyle.Hairline:
                    return RightBorder.StyleEnum.Solid;
                case LineStyle.Dot:
                    return RightBorder.StyleEnum.Dotted;
                case LineStyle.DashLargeGap:
                    return RightBorder.StyleEnum.Dashed;
                case LineStyle.DotDash:
                case LineStyle.DotDotDash:
                case LineStyle.Triple:
                case LineStyle.ThinThickSmallGap:
                case LineStyle.ThickThinSmallGap:
                case LineStyle.ThinThickThinSmallGap:
                case LineStyle.ThinThickMediumGap:
                case LineStyle.ThickThinMediumGap:
                case LineStyle.ThinThickThinMediumGap:
                case LineStyle.ThinThickLargeGap:
                case LineStyle.ThickThinLargeGap:
                case LineStyle.ThinThickThinLargeGap:
                case LineStyle.Wave:
                case LineStyle.DoubleWave:
                case LineStyle.DashSmallGap:
                case LineStyle.DashDotStroker:
                case LineStyle.Emboss3D:
                case LineStyle.Engrave3D:
                case LineStyle.Outset:
                case LineStyle.Inset:
                    return RightBorder.StyleEnum.Solid;

                default:
                    throw new ArgumentOutOfRangeException("lineStyle");
            }
        }

        /// <summary>
        ///     Convert LineStyle To LineStyle
        /// </summary>
        /// <param name="lineStyle">LineStyle</param>
        /// <returns>LineStyle</returns>
        internal static BottomBorder.StyleEnum GetBottomBorderFromLineStyle(LineStyle lineStyle)
        {
            // Same case table as the other sides, returning the bottom-border enum.
            switch (lineStyle)
            {
                case LineStyle.None:
                    return BottomBorder.StyleEnum.None;
                case LineStyle.Single:
                    return BottomBorder.StyleEnum.Solid;
                case LineStyle.Thick:
                    return BottomBorder.StyleEnum.Solid;
                case LineStyle.Double:
                    return BottomBorder.StyleEnum.Double;
                case LineStyle.Hairline:
                    return BottomBorder.StyleEnum.Solid;
                case LineStyle.Dot:
                    return BottomBorder.StyleEnum.Dotted;
                case LineStyle.DashLargeGap:
                    return BottomBorder.StyleEnum.Dashed;
                case LineStyle.DotDash:
                case LineStyle.DotDotDash:
                case LineStyle.Triple:
                case LineStyle.ThinThickSmallGap:
                case LineStyle.ThickThinSmallGap:
                case LineStyle.ThinThickThinSmallGap:
                case LineStyle.ThinThickMediumGap:
                case LineStyle.ThickThinMediumGap:
                case LineStyle.ThinThickThinMediumGap:
                case LineStyle.ThinThickLargeGap:
                case LineStyle.ThickThinLargeGap:
                case LineStyle.ThinThickThinLargeGap:
                case LineStyle.Wave:
                case LineStyle.DoubleWave:
                case LineStyle.DashSmallGap:
                case LineStyle.DashDotStroker:
                case LineStyle.Emboss3D:
                case LineStyle.Engrave3D:
                case LineStyle.Outset:
                case LineStyle.Inset:
                    return BottomBorder.StyleEnum.Solid;

                default:
                    throw new ArgumentOutOfRangeException("lineStyle");
            }
        }

        /// <summary>
        /// Writes the color as RDL hex "#RRGGBB" and drops the alpha channel. Any color with A
        /// equal to 0, including Color.Empty, becomes white, which suits backgrounds.
        /// </summary>
        public static RDLColor GetBackColorFromFontColor(Color color)
        {
            if (color.A <= 0)
            {
                // Transparent input maps to opaque white.
                return new RDLColor(@"#FFFFFF");
            }

            // X2 gives two uppercase hex digits per channel, so ARGB(255, 255, 128, 0) gives
            // "#FF8000".
            string hex = $"#{color.R:X2}{color.G:X2}{color.B:X2}";
            return new RDLColor(hex);
        }
        /// <summary>
        /// Same conversion as GetBackColorFromFontColor, but transparent input becomes black, the
        /// default for text and border colors.
        /// </summary>
        public static RDLColor GetColorFromFontColor(Color color)
        {
            if (color.A <= 0)
            {
                return new RDLColor(@"#000000");
            }

            // Partial transparency is not treated specially: A=128 with R=0, G=0, B=255 still
            // gives "#0000FF".
            string hex = $"#{color.R:X2}{color.G:X2}{color.B:X2}";
            return new RDLColor(hex);
        }

        /// <summary>
        ///     Create new Report with embedded RDL format.
        /// </summary>
        /// <param name="docAspose">Aspose document which is converted</param>
        /// <returns>new RDLParameters</returns>
        public static Report CreateReport(Document docAspose)
        {
            // A4 portrait skeleton with a ReportID placeholder. Sizes written here are partly
            // overridden in code below.
            const string rdlTemplate =
                @"<?xml version=""1.0"" encoding=""utf-8""?><Report xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" xmlns:cl=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/componentdefinition"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:x1=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition1""><AutoRefresh>0</AutoRefresh><ReportSections><ReportSection><Body><Height>29,7cm</Height><Style></Style></Body><Width>21cm</Width><Page><PageHeight>29.7cm</PageHeight><PageWidth>21cm</PageWidth><ColumnSpacing>0.1cm</ColumnSpacing><Style /></Page></ReportSection></ReportSections><rd:ReportUnitType>Cm</rd:ReportUnitType><rd:ReportID>###GUID###</rd:ReportID></Report>";

            // Replaces the placeholder with a new GUID in "D" format, the hyphenated 36-character
            // form, so every call yields a distinct report id. The reader is disposed when the
            // using block ends, so Load must finish inside it.
            using (var rdr = XmlReader.Create(new StringReader(rdlTemplate.Replace("###GUID###", Guid.NewGuid().ToString("D")))))
            {
                Report report = Report.Load(rdr);

                // Makes the RDL 2010 namespace the default on the loaded report. The ReportItems
                // element parsed further down uses the same namespace URI.
                Report.SetDefaultNamespace(report, XmlConstants.NsRdl2010);

                PageInfo pageInfo = docAspose.GetPageInfo(0);

                // Zeroes all four page margins and page paddings, leaving placement of content
                // entirely to item positions.
                report.Page.TopMargin = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.BottomMargin = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.LeftMargin = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.RightMargin = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.Style.PaddingTop = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.Style.PaddingBottom = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.Style.PaddingLeft = new RDLSize(0, RDLSize.UnitType.mm);
                report.Page.Style.PaddingRight = new RDLSize(0, RDLSize.UnitType.mm);
                // Page width is 210 mm and page height is assigned as the float 297, while the
                // first section is given width 205, 5 less than the page.
                report.Page.PageWidth = new RDLSize(210, RDLSize.UnitType.mm);
                report.Page.PageHeight = 297f;

                report.FirstSection().Width = 205f;

                // page height of all pages together
                float pageHeight = 0;

                // Adds up HeightInPoints over every page so the body is one continuous area
                // covering all pages. For example, three pages of about 841.9 pt each total about
                // 2525.7 pt.
                for (var i = 0; i < docAspose.PageCount; i++)
                {
                    pageInfo = docAspose.GetPageInfo(i);
                    pageHeight += pageInfo.HeightInPoints;
                }

                // Converts the summed points with ToMM and subtracts 5. Continuing the example,
                // about 891 mm becomes a body height of about 886 mm. The body paddings are then
                // zeroed like the page paddings.
                report.Body.Height = (float)(new RDLSize(pageHeight, RDLSize.UnitType.point).ToMM() - 5);
                report.Body.Style.PaddingTop = new RDLSize(0, RDLSize.UnitType.mm);
                report.Body.Style.PaddingBottom = new RDLSize(0, RDLSize.UnitType.mm);
                report.Body.Style.PaddingLeft = new RDLSize(0, RDLSize.UnitType.mm);
                report.Body.Style.PaddingRight = new RDLSize(0, RDLSize.UnitType.mm);

                // add datasources and datasets if tables exists
                if (docAspose.SelectNodes("//Table").Count > 0)
                {
                    // Runs only when the document contains at least one Table node. Documents
                    // without tables get no data sources or data sets at all.
                    report.CreateDataSources();
                    report.CreateDataSets();
                    // The name check avoids adding a second EmptyDataSource when CreateDataSources
                    // already produced one.
                    if (report.DataSources.All(ds => ds.Name != "EmptyDataSource"))
                    {
                        const string dsdefaultname = @"<DataSource Name=""EmptyDataSource"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><ConnectionProperties><DataProvider>System.Data.DataSet</DataProvider><ConnectString /></ConnectionProperties></DataSource>";
                        var element = XElement.Parse(dsdefaultname);
                        // Converts the parsed XML element into the DataSource model through an
                        // explicit cast before adding it.
                        var datasource = (DataSource)element;
                        report.DataSources.Add(datasource);
                    }

                    // The placeholder data set refers to EmptyDataSource by its DataSourceName, so
                    // both names must stay in step. It declares two fields, EmptyDatasetElement
                    // and Report.
                    if (report.DataSets.All(ds => ds.Name != "EmptyDataSet"))
                    {
                        const string dsdefaultset = @"<DataSet Name=""EmptyDataSet"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><Query><DataSourceName>EmptyDataSource</DataSourceName><CommandText>/* Local Query */</CommandText></Query><Fields><Field Name=""EmptyDatasetElement""><DataField>EmptyDatasetElement</DataField></Field><Field Name=""Report""><DataField>Report</DataField></Field></Fields></DataSet>";
                        var element = XElement.Parse(dsdefaultset);
                        var dataset = (DataSet)element;
                        report.DataSets.Add(dataset);
                    }
                }

                // create report items container
                var reportItemsElement = XElement.Parse(@"<ReportItems xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></ReportItems>");
                // The body gets an empty ReportItems collection in the RDL namespace, replacing
                // whatever the template held.
                var reportItems = (ReportItems)reportItemsElement;
                report.Body.ReportItems = reportItems;
                // Returning inside the using block still disposes the XmlReader, and the loaded
                // Report stays usable after that.
                return report;
            }
        }

        /// <summary>
        /// Fills an RDL left border from an Aspose border. A line width of exactly 0 forces style
        /// None regardless of LineStyle, yet the width is still written as 0.25 pt. So width 0 with
        /// LineStyle.Single yields None at 0.25 pt, while width 1.5 with Dot yields Dotted at 1.5
        /// pt. A transparent color becomes black.
        /// </summary>
        internal static void GetLeftBorderFromBorder(LeftBorder left, Border border)
        {
            var linestyle = border.LineWidth == 0.0 ? LineStyle.None : border.LineStyle;
            float linewidth = border.LineWidth == 0.0 ? 0.25f : (float)border.LineWidth;
            left.Color = Helper.GetColorFromFontColor(border.Color);
            left.Style = Helper.GetLeftBorderFromLineStyle(linestyle);
            left.Width = new RDLSize(linewidth, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Same steps as GetLeftBorderFromBorder; only the style mapping targets the right-border
        /// enum.
        /// </summary>
        internal static void GetRightBorderFromBorder(RightBorder left, Border border)
        {
            var linestyle = border.LineWidth == 0.0 ? LineStyle.None : border.LineStyle;
            float linewidth = border.LineWidth == 0.0 ? 0.25f : (float)border.LineWidth;
            left.Color = Helper.GetColorFromFontColor(border.Color);
            left.Style = Helper.GetRightBorderFromLineStyle(linestyle);
            left.Width = new RDLSize(linewidth, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Same steps as GetLeftBorderFromBorder, using the top-border mapping.
        /// </summary>
        internal static void GetTopBorderFromBorder(TopBorder left, Border border)
        {
            var linestyle = border.LineWidth == 0.0 ? LineStyle.None : border.LineStyle;
            float linewidth = border.LineWidth == 0.0 ? 0.25f : (float)border.LineWidth;
            left.Color = Helper.GetColorFromFontColor(border.Color);
            left.Style = Helper.GetTopBorderFromLineStyle(linestyle);
            left.Width = new RDLSize(linewidth, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Same steps as GetLeftBorderFromBorder, using the bottom-border mapping.
        /// </summary>
        internal static void GetBottomBorderFromBorder(BottomBorder left, Border border)
        {
            var linestyle = border.LineWidth == 0.0 ? LineStyle.None : border.LineStyle;
            float linewidth = border.LineWidth == 0.0 ? 0.25f : (float)border.LineWidth;
            left.Color = Helper.GetColorFromFontColor(border.Color);
            left.Style = Helper.GetBottomBorderFromLineStyle(linestyle);
            left.Width = new RDLSize(linewidth, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Only an exact 0 is replaced by 0.25; any other value, including a negative one, is cast
        /// unchanged, so 1.5 gives 1.5f.
        /// </summary>
        internal static float GetLineWidth(double width)
        {
            return width == 0.0 ? 0.25f : (float)width;
        }

        /// <summary>
        /// Same zero-to-0.25 rule as GetLineWidth, wrapped as an RDLSize in points.
        /// </summary>
        internal static RDLSize GetWidth(double width)
        {
            return new RDLSize(width == 0.0 ? 0.25f : (float)width, RDLSize.UnitType.point);
        }

        /// <summary>
        /// Uses the run's own background color when one is set. A null color falls back to opaque
        /// white, which converts to "#FFFFFF".
        /// </summary>
        internal static RDLColor GetBackgroundColor(TextRun txtrun)
        {
            RDLColor backgroundcolor = txtrun.Style.BackgroundColor ??
                                       Helper.GetColorFromFontColor(Color.White);
            return backgroundcolor;
        }

        /// <summary>
        /// Every path returns the paragraph's SpaceAfter as a float.
        /// </summary>
        internal static float SpaceAfter(Paragraph para, TorderelEntity entity, RDL.Converter.DLayoutEnumerator enumerator)
        {
            // A paragraph with no runs returns before the enumerator is touched.
            if (para.Runs.Count == 0)
            {
                return (float)para.ParagraphFormat.SpaceAfter;
            }

            TorderelEntity entityPrevious = enumerator.GetPreviousEntity(entity, entity.Node);
            TorderelEntity previous = enumerator.DictTorderelEntitiesNodes[entity.PageIndex]
                .Where(ent => para.Runs.Count > 0 && ent.Key == para.Runs[0])
                .Select(ent => ent.Value)
                .FirstOrDefault();

            // para auto spacing exists
            if (para.ParagraphFormat.SpaceAfterAuto
                || entityPrevious != null)
            {
                // space after the paragraph
                return (float)para.ParagraphFormat.SpaceAfter;
            }

            return (float)para.ParagraphFormat.SpaceAfter;
        }

        /// <summary>
        /// Chooses between the paragraph's format value and a gap measured from the layout. The
        /// measured gap is used only when auto spacing is on or a previous entity exists, and a
        /// layout entity for the paragraph's first run or first child is found on the same page.
        /// </summary>
        internal static float SpaceBefore(Paragraph para, TorderelEntity entity, RDL.Converter.DLayoutEnumerator enumerator)
        {
            // A paragraph with no runs returns the format value without any layout lookup.
            if (para.Runs.Count == 0)
            {
                return (float)para.ParagraphFormat.SpaceBefore;
            }

            TorderelEntity entityPrevious = enumerator.GetPreviousEntity(entity, entity.Node);
            // Looks up the entity whose key is the paragraph's first run among the entries for the
            // entity's page. Keys are compared with ==, and FirstOrDefault gives null when nothing
            // matches.
            TorderelEntity previous = enumerator.DictTorderelEntitiesNodes[entity.PageIndex]
                .Where(ent => para.Runs.Count > 0 && ent.Key == para.Runs[0])
                .Select(ent => ent.Value)
                .FirstOrDefault();

            // Runs only when the first run has no entity on this page.
            if (previous == null)
            {
                // Falls back to the paragraph's first child node, which may have an entity when
                // the first run has none.
                previous = enumerator.DictTorderelEntitiesNodes[entity.PageIndex]
                    .Where(ent => para.ChildNodes.Count > 0 && ent.Key == para.ChildNodes[0])
                    .Select(ent => ent.Value)
                    .FirstOrDefault();
            }

            // no auto spacing and no previous entity
            if (!para.ParagraphFormat.SpaceBeforeAuto
                && entityPrevious == null)
            {
                // Uses the format value when auto spacing is off and there is no previous entity.
                return (float)para.ParagraphFormat.SpaceBefore;
            }

            // Without a matching layout entity there is nothing to measure, so the format value is
            // used.
            if (previous == null)
            {
                return (float)para.ParagraphFormat.SpaceBefore;
            }

            // Measures how far the entity sits below its parent's top and never goes negative. An
            // entity at Y 120 under a parent whose top is 100 gives 20, while Y 95 gives -5, which
            // is clamped to 0.
            float spaceBefore = Math.Max(
                previous.Rectangle.Y - previous.Parent.Rectangle.Top,
                0);
            return spaceBefore;
        }

        #endregion
    }
}
