/*
 * Holds RDL 2010 report-definition markup as string templates plus the RDL 2010 namespace object.
 * Every fragment declares that namespace as its default, so elements parsed from it carry the same
 * XName as elements of a full report, and XmlReport supplies the document skeleton. The fragments
 * cover data sources, data sets, report items, tablix parts, text, images, lines, borders,
 * visibility and variables, all with fixed names and sizes. Some, such as XmlTablix and its row,
 * column, member and cell fragments, come with empty child containers to be filled.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    using System;
    using System.Xml.Linq;
    
    internal static class XmlConstants
    {
        /// <summary>
        /// XNamespace converts implicitly from a string, and combining it with a local name, as in
        /// NsRdl2010 + "Tablix", yields the qualified XName that matches elements parsed from the
        /// fragments below.
        /// </summary>
        public static XNamespace NsRdl2010 = "http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition";

        /// <summary>
        /// A complete report document with one ReportSection whose Body has a height of 29.7cm and
        /// no ReportItems, a width of 21cm, and a page of the same size with a column spacing of
        /// 0.1cm. It has no DataSources or DataSets, and those are left to the XmlDataSources,
        /// XmlDataSets and XmlReportItems fragments. The rd prefix carries the designer-only
        /// elements ReportUnitType and ReportID.
        /// </summary>
        public const string XmlReport = @"<?xml version=""1.0"" encoding=""utf-8""?>" +
                                        @"<Report xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" xmlns:cl=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/componentdefinition"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:x1=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition1"">" +
                                        @"<AutoRefresh>0</AutoRefresh>" +
                                        @"<ReportSections>" +
                                        @"<ReportSection>" +
                                        @"<Body>" +
                                        @"<Height>29.7cm</Height>" +
                                        @"<Style></Style>" +
                                        @"</Body>" +
                                        @"<Width>21cm</Width>" +
                                        @"<Page>" +
                                        @"<PageHeight>29.7cm</PageHeight>" +
                                        @"<PageWidth>21cm</PageWidth>" +
                                        @"<ColumnSpacing>0.1cm</ColumnSpacing>" +
                                        @"<Style /></Page></ReportSection></ReportSections>" + 
                                        @"<rd:ReportUnitType>Cm</rd:ReportUnitType>" +
                                        @"<rd:ReportID>###GUID###</rd:ReportID>" +
                                        @"</Report>";

        /// <summary>
        /// Identical to XmlReport up to rd:ReportID but stops before the closing Report tag, so XML
        /// parsers reject this string unless that tag is appended after any extra children.
        /// </summary>
        public const string XmlReport1 = @"<?xml version=""1.0"" encoding=""utf-8""?>" +
                                        @"<Report xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" xmlns:cl=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/componentdefinition"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:x1=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition1"">" +
                                        @"<AutoRefresh>0</AutoRefresh>" +
                                        @"<ReportSections>" +
                                        @"<ReportSection>" +
                                        @"<Body>" +
                                        @"<Height>29.7cm</Height>" +
                                        @"<Style></Style>" +
                                        @"</Body>" +
                                        @"<Width>21cm</Width>" +
                                        @"<Page>" +
                                        @"<PageHeight>29.7cm</PageHeight>" +
                                        @"<PageWidth>21cm</PageWidth>" +
                                        @"<ColumnSpacing>0.1cm</ColumnSpacing>" +
                                        @"<Style /></Page></ReportSection></ReportSections>" + 
                                        @"<rd:ReportUnitType>Cm</rd:ReportUnitType>" +
                                        @"<rd:ReportID>###GUID###</rd:ReportID>";

        /// <summary>
        /// An empty ReportItems container in the RDL default namespace; in RDL it holds the report
        /// items of a Body, Rectangle or similar container.
        /// </summary>
        public const string XmlReportItems =
           @"<ReportItems xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></ReportItems>";

        /// <summary>
        /// An empty DataSources container, in which one of the DataSource fragments below fits.
        /// </summary>
        public const string XmlDataSources =
           @"<DataSources xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></DataSources>";

        /// <summary>
        /// An empty DataSets container, in which one of the DataSet fragments below fits.
        /// </summary>
        public const string XmlDataSets =
           @"<DataSets xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></DataSets>";

        /// <summary>
        /// An unnamed Rectangle with KeepTogether false and an empty Style.
        /// </summary>
        public const string XmlRectangle =
           @"<Rectangle xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""><KeepTogether>false</KeepTogether><Style></Style></Rectangle>";

        /// <summary>
        /// A DataSource named EmptyDataSource using the SQL provider with integrated security. It
        /// shares its Name with XmlDataSource, and both DataSet fragments refer to it by that name
        /// through DataSourceName.
        /// </summary>
        public const string XmlDataSource1 =
            @"<DataSource Name=""EmptyDataSource"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><ConnectionProperties><DataProvider>SQL</DataProvider><ConnectString>Data Source=192.168.168.21</ConnectString><IntegratedSecurity>true</IntegratedSecurity></ConnectionProperties><rd:SecurityType>Integrated</rd:SecurityType><rd:DataSourceID>278b40d1-3b4a-46e6-9de2-dfa91285713b</rd:DataSourceID></DataSource>";

        /// <summary>
        /// A DataSource named EmptyDataSource whose provider is System.Data.DataSet and whose
        /// ConnectString is empty.
        /// </summary>
        public const string XmlDataSource = 
            @"<DataSource Name=""EmptyDataSource"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><ConnectionProperties><DataProvider>System.Data.DataSet</DataProvider><ConnectString /></ConnectionProperties></DataSource>";

        /// <summary>
        /// A DataSet named EmptyDataSet whose query "Select 1 ID" runs against EmptyDataSource with
        /// the generic designer flag. It declares one Int32 field, ID.
        /// </summary>
        public const string XmlDataSet1 =
            @"<DataSet Name=""EmptyDataSet"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><Query><DataSourceName>EmptyDataSource</DataSourceName><CommandText>Select 1 ID</CommandText><rd:UseGenericDesigner>true</rd:UseGenericDesigner></Query><Fields><Field Name=""ID""><DataField>ID</DataField><rd:TypeName>System.Int32</rd:TypeName></Field></Fields></DataSet>";

        /// <summary>
        /// A DataSet named EmptyDataSet that also reads from EmptyDataSource, with CommandText
        /// holding only an SQL comment and two fields, EmptyDatasetElement and Report. XmlTablix
        /// binds to it by the name EmptyDataSet.
        /// </summary>
        public const string XmlDataSet =
            @"<DataSet Name=""EmptyDataSet"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><Query><DataSourceName>EmptyDataSource</DataSourceName><CommandText>/* Local Query */</CommandText></Query><Fields><Field Name=""EmptyDatasetElement""><DataField>EmptyDatasetElement</DataField></Field><Field Name=""Report""><DataField>Report</DataField></Field></Fields></DataSet>";

        /// <summary>
        /// A Textbox named id showing =First(Fields!id.Value), the id field of the first row in
        /// scope. It is placed at 0cm with zero height and width, has no border and 2pt padding,
        /// and CanGrow and CanShrink are off.
        /// </summary>
        public const string XmlTablixCellId =
            @"<Textbox" +
            @" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""" +
            @" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" Name=""id"">" +
            @"<CanGrow>false</CanGrow>" +
            @"<CanShrink>false</CanShrink>" +
            @"<KeepTogether>true</KeepTogether>" +
            @"<Paragraphs>" +
            @"<Paragraph>" +
            @"<TextRuns>" +
            @"<TextRun>" +
            @"<Value>=First(Fields!id.Value)</Value>" +
            @"<Style /></TextRun></TextRuns>" +
            @"<Style /></Paragraph></Paragraphs>" +
            @"<rd:DefaultName>id</rd:DefaultName>" +
            @"<Top>0cm</Top>" +
            @"<Left>0cm</Left>" +
            @"<Height>0cm</Height>" +
            @"<Width>0cm</Width>" +
            @"<Style>" +
            @"<Border>" +
            @"<Style>None</Style>" +
            @"</Border>" +
            @"<PaddingLeft>2pt</PaddingLeft>" +
            @"<PaddingRight>2pt</PaddingRight>" +
            @"<PaddingTop>2pt</PaddingTop>" +
            @"<PaddingBottom>2pt</PaddingBottom>" +
            @"</Style>" +
            @"</Textbox>";

        /// <summary>
        /// A TablixCell whose CellContents hold an unnamed Rectangle and ColSpan 1. The
        /// whitespace-only text before KeepTogether is dropped when the string is parsed without
        /// LoadOptions.PreserveWhitespace.
        /// </summary>
        public const string XmlTablixCellWithoutId =
            @"<TablixCell xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><CellContents><Rectangle xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
            @"                            <KeepTogether>false</KeepTogether><Style></Style></Rectangle>" +
            @"<ColSpan>1</ColSpan></CellContents>" +
            @"</TablixCell>";

        /// <summary>
        /// The same TablixCell layout as XmlTablixCellWithoutId, but the Rectangle carries the
        /// fixed Name R1.
        /// </summary>
        public const string XmlTablixCell = 
            @"<TablixCell xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><CellContents><Rectangle Name=""R1"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
            @"<KeepTogether>false</KeepTogether><Style></Style></Rectangle>" +
            @"<ColSpan>1</ColSpan></CellContents>" +
            @"</TablixCell>";

        /// <summary>
        /// A composite format string for string.Format, where {0} takes the inner report-item
        /// markup and {1} the ColSpan. For example, formatting with a Textbox string and 2 yields
        /// CellContents wrapping that Textbox followed by &lt;ColSpan&gt;2&lt;/ColSpan&gt;.
        /// TableData reads that ColSpan to insert null grid columns.
        /// </summary>
        public const string XmlTablixCellContentsFormat =
            @"<CellContents xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"">" +
            @"{0}<ColSpan>{1}</ColSpan>" +
            @"</CellContents>";

        /// <summary>
        /// Bare CellContents holding a Rectangle named R2 with ColSpan 1, for use where the
        /// TablixCell element already exists.
        /// </summary>
        public const string XmlTablixCellContents =
            @"<CellContents xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"">" +
            @"<Rectangle Name=""R2"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
            @"<KeepTogether>false</KeepTogether><Style></Style></Rectangle>" +
            @"<ColSpan>1</ColSpan>" +
            @"</CellContents>";

        /// <summary>
        /// A TablixRow with a fixed height of 0.52062cm and an empty TablixCells list. In RDL each
        /// row needs one TablixCell per column, with ColSpan counting the columns a cell covers.
        /// </summary>
        public const string XmlTablixRow =
            @"<TablixRow xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><Height>0.52062cm</Height><TablixCells></TablixCells></TablixRow>";

        /// <summary>
        /// A TablixColumn with width 0cm.
        /// </summary>
        public const string XmlTablixColumn =
            @"<TablixColumn xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner""><Width>0cm</Width></TablixColumn>";

        /// <summary>
        /// An empty TablixMember, in the form used as one leaf entry in a column or row hierarchy.
        /// </summary>
        public const string XmlTablixMember =
            @"<TablixMember xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"" />";

        /// <summary>
        /// A Tablix named tablix1 bound to EmptyDataSet, with empty TablixColumns and TablixRows
        /// and empty member lists in both hierarchies. RDL pairs each body column and row with a
        /// leaf TablixMember, and TableData takes its column count from
        /// TablixColumnHierarchy.TablixMembers. Position and size are fixed at top 0.34932cm, left
        /// 1.39912cm, height 0.52062cm and width 0cm, with ZIndex 10 and no border.
        /// </summary>
        public const string XmlTablix =
            @"<Tablix Name=""tablix1"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" xmlns:rd=""http://schemas.microsoft.com/SQLServer/reporting/reportdesigner"">" +
            @"<TablixBody>" +
            @"<TablixColumns></TablixColumns>" +
            @"<TablixRows></TablixRows>" +
            @"</TablixBody>" +
            @"<TablixColumnHierarchy><TablixMembers />" +
            @"</TablixColumnHierarchy>" +
            @"<TablixRowHierarchy>" +
            @"<TablixMembers />" +
            @"</TablixRowHierarchy>" +
            @"<DataSetName>EmptyDataSet</DataSetName>" +
            @"<Top>0.34932cm</Top>" +
            @"<Left>1.39912cm</Left>" +
            @"<Height>0.52062cm</Height>" +
            @"<Width>0cm</Width>" +
            @"<ZIndex>10</ZIndex>" +
            @"<Style>" +
            @"<Border>" +
            @"<Style>None</Style>" +
            @"</Border>" +
            @"</Style>" +
            @"</Tablix>";

        /// <summary>
        /// A Textbox named Textbox1 with one paragraph and one run whose Value is a single space.
        /// It is positioned in points, and its border is black, 0.25pt wide, with style None, so no
        /// line is drawn. All four paddings are 0pt.
        /// </summary>
        public const string XmlTextbox =
            @"<Textbox xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" Name=""Textbox1"">" +
            @"<CanGrow>false</CanGrow>" +
            @"<CanShrink>false</CanShrink>" +
            @"<KeepTogether>false</KeepTogether>" +
            @"<Paragraphs>" +
                @"<Paragraph>" +
                    @"<TextRuns>" +
                    @"<TextRun>" +
                    @"<Value> </Value>" +
                    @"<Style /></TextRun></TextRuns>" +
                    @"<Style /></Paragraph></Paragraphs>" +
            @"<Top>0.52599pt</Top>" +
            @"<Left>4.65349pt</Left>" +
            @"<Height>0.6pt</Height>" +
            @"<Width>2.5pt</Width>" +
            @"<Style>" +
                @"<Border>" +
                @"<Color>Black</Color>" +
                @"<Style>None</Style>" +
                @"<Width>0.25pt</Width>" +
                @"</Border>" +
                @"<PaddingLeft>0pt</PaddingLeft>" +
                @"<PaddingRight>0pt</PaddingRight>" +
                @"<PaddingTop>0pt</PaddingTop>" +
                @"<PaddingBottom>0pt</PaddingBottom></Style></Textbox>";

        /// <summary>
        /// A single TextRun whose Value is one space marked xml:space="preserve". That attribute
        /// keeps the space as significant whitespace when the string is parsed, whereas an unmarked
        /// whitespace-only value is dropped by LINQ to XML parsing without PreserveWhitespace.
        /// </summary>
        public const string XmlTextRun =
            @"<TextRun xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
            @"<Value xml:space=""preserve""> </Value>" +
            @"<Style /></TextRun>";

        /// <summary>
        /// A Paragraph with one TextRun whose Value is a single space, without xml:space, plus
        /// empty run and paragraph styles.
        /// </summary>
        public const string XmlParagraph =
            @"<Paragraph xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
                        @"<TextRuns><TextRun>" +
				@"<Value> </Value><Style /></TextRun></TextRuns>" +
			@"<Style /></Paragraph>";

        /// <summary>
        /// A Paragraph with an empty Value and zero left and right indents and zero spacing before
        /// and after, but no Style element.
        /// </summary>
        public const string XmlParagraphEmpty =
            @"<Paragraph xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
                        @"<TextRuns><TextRun><Value /><Style /></TextRun></TextRuns>" +
			@"<LeftIndent>0pt</LeftIndent>" +
			@"<RightIndent>0pt</RightIndent>" +
			@"<SpaceBefore>0pt</SpaceBefore>" +
			@"<SpaceAfter>0pt</SpaceAfter>" +
			@"</Paragraph>";

        /// <summary>
        /// An EmbeddedImage named Image1 with MIME type image/jpeg and an empty ImageData element;
        /// in RDL, ImageData holds the image bytes as base64 text.
        /// </summary>
        public const string XmlEmbeddedImage =
            @"<EmbeddedImage xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" Name=""Image1"">" +
                @"<MIMEType>image/jpeg</MIMEType>" +
                @"<ImageData/>" +
            @"</EmbeddedImage>";

        /// <summary>
        /// An empty EmbeddedImages container, in which XmlEmbeddedImage fits.
        /// </summary>
        public const string XmlEmbeddedImages =
            @"<EmbeddedImages xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></EmbeddedImages>";

        /// <summary>
        /// An Image named Image1 with Source Embedded; for that source RDL reads Value as the name
        /// of an EmbeddedImage entry. FitProportional scales the picture to the item while keeping
        /// its aspect ratio. Position and size are given in points, with ZIndex 2 and a black
        /// 0.25pt border of style None.
        /// </summary>
        public const string XmlImage =
            @"<Image xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" Name=""Image1"">" +
                    @"<Source>Embedded</Source>" +
                    @"<Value>aspose</Value>" +
                    @"<Sizing>FitProportional</Sizing>" +
                    @"<Top>2.00766pt</Top>" +
                    @"<Left>9.38953pt</Left>" +
                    @"<Height>1.87042pt</Height>" +
                    @"<Width>4.25167pt</Width>" +
                    @"<ZIndex>2</ZIndex>" +
                    @"<Style><Border><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border></Style>" +
            @"</Image>";

        /// <summary>
        /// A Line named Line1; in RDL a line's Height and Width give the offset from its start to
        /// its end, so Height 0pt with Width 2.52646pt makes it horizontal. It has ZIndex 4 and a
        /// black 0.25pt border of style None.
        /// </summary>
        public const string XmlLine =
            @"<Line xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"" Name=""Line1"">" +
                @"<Top>7.19349pt</Top>" +
                @"<Left>3.48933pt</Left>" +
                @"<Height>0pt</Height>" +
                @"<Width>2.52646pt</Width>" +
                @"<ZIndex>4</ZIndex>" +
                @"<Style><Border><Color>Black</Color><Style>None</Style><Width>0.25pt</Width></Border></Style>" +
            @"</Line>";

        /// <summary>
        /// A Visibility element with Hidden true, which hides the report item that contains it.
        /// </summary>
        public const string XmlVisibilty =
            @"<Visibility xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
                @"<Hidden>true</Hidden>" +
            @"</Visibility>";

        /// <summary>
        /// A standalone Border with black color, style None and width 0.25pt, the same values the
        /// Textbox, Image and Line fragments use.
        /// </summary>
        public const string XmlBorder =
            @"<Border xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
                @"<Color>Black</Color>" +
                @"<Style>None</Style>" +
                @"<Width>0.25pt</Width>" +
            @"</Border>";

        /// <summary>
        /// An empty Variables container for report-level variables, in which XmlVariable fits.
        /// </summary>
        public const string XmlVariables =
            @"<Variables xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition""></Variables>";

        /// <summary>
        /// A Variable named Test whose Value is one space and which is marked Writable, the RDL
        /// flag that allows its value to be changed while the report runs.
        /// </summary>
        public const string XmlVariable =
            @"<Variable Name=""Test"" xmlns=""http://schemas.microsoft.com/sqlserver/reporting/2010/01/reportdefinition"">" +
                @"<Value> </Value>" +
                @"<Writable>true</Writable>" +
            @"</Variable>   ";
    }
}
