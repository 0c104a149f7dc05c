/*
 * Builds an Excel chart through COM interop on a worksheet, placed below the data table and driven
 * by an XML chart description. CreateChart runs a fixed sequence: create and place the chart, add
 * one series per value row, colour series or points, scale the axes, write the title and place the
 * legend. Subclasses change this through virtual hooks and flag properties. A cursor into the
 * workbook palette (slots 17 to 56) is shared by the colouring, header and axis steps. COM objects
 * that live as long as the chart go to a shared releaser, while objects used inside one step go to
 * a local releaser.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Drawing;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using Torderel.Framework.Windows.Controls;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.Goal.Business.ChartExport
{
  /// <summary>
  /// Basisklasse für die einfachen Diagrammtypen
  /// </summary>
  internal abstract class ChartCreator
  {
    #region Constants

    protected const int Margin = 20;

    #endregion //Constants

    #region Fields

    /// <summary>
    /// Read with XPath queries such as "//Chart", "//ItemColor", "//CommonAppearance" and
    /// "//NumericAxisAppearance" by the layout, colouring, header and axis steps.
    /// </summary>
    private XmlDocument m_ChartDescription;
    /// <summary>
    /// Parent of the worksheet, registered with the shared releaser in the constructor; its Colors
    /// palette is written at the slots that m_NextFreeColorIndex hands out.
    /// </summary>
    private Excel._Workbook m_Workbook;
    private Excel._Worksheet m_Worksheet;
    private DataTableAccess m_DataTableAccess;
    /// <summary>
    /// Set only by CreateAndLayoutChart. Every later step, Refresh and SetPageSetup dereference
    /// this or m_Chart, so layout must run first.
    /// </summary>
    private Excel.ChartObject m_ChartObject;
    private Excel.Chart m_Chart;

    /// <summary>
    /// Palette slot cursor kept in 17..56: every writer wraps it back to 17 once it reaches 57,
    /// either before or after use. It is shared by GetNextFreeColorIndex, SetDataPointColors,
    /// SetChartHeader and FormatAxis.
    /// </summary>
    private Int32 m_NextFreeColorIndex;
    /// <summary>
    /// Owns the COM objects that must outlive a single step: the workbook, the chart objects
    /// collection, the chart object, the chart and the chart area.
    /// </summary>
    private ComObjectReleaser m_GlobalComObjectReleaser;

    /// <summary>
    /// Verwendete Excelversion als Nummer
    /// </summary>
    protected Decimal m_ExcelVersion;

    #endregion //Fields

    #region Constructor
    /// <summary>
    /// worksheet.Parent is dereferenced without a check, so a null worksheet fails here even though
    /// InitVersionNr tests for null.
    /// </summary>
    internal ChartCreator(Excel._Worksheet worksheet, XmlDocument chartDescription, DataTableAccess dataTableAccess, ComObjectReleaser globalComObjectReleaser)
    {
      this.m_GlobalComObjectReleaser = globalComObjectReleaser;
      this.m_DataTableAccess = dataTableAccess;

      m_Worksheet = worksheet;
      m_Workbook = (Excel._Workbook)worksheet.Parent;
      m_GlobalComObjectReleaser.Add(this.m_Workbook);
      m_ChartDescription = chartDescription;
        
      // Starts at 17, the same value the wrap resets to and the same base SetDataPointColors uses,
      // so the first ItemColor lands in the slot given to the first series.
      m_NextFreeColorIndex = 17;

      // Runs last because it reads m_Worksheet, which is assigned above.
      InitVersionNr();
    }

    /// <summary>
    /// Bestimmt den verwendete Excelversion
    /// </summary>
    private void InitVersionNr()
    {
      // Without an application m_ExcelVersion stays 0, so reference and formula building later
      // take the R1C1 path.
      if (m_Worksheet != null && m_Worksheet.Application != null)
      {
        // Application.Version is a string such as "12.0"; parsing with en-US keeps '.' as the
        // decimal separator on any user locale, so "12.0" becomes 12 and selects the A1 path,
        // while "11.0" selects R1C1.
        CultureInfo cI = new CultureInfo("en-US");
        string version = m_Worksheet.Application.Version;
        m_ExcelVersion = Convert.ToDecimal(version, cI);
      }
    }

    #endregion //Constructor

    #region Properties

    /// <summary>
    /// Zugriff auf das XML-Objekt mit der Diagrammbeschreibung
    /// </summary>
    protected XmlDocument ChartDescription
    {
      get
      {
        return this.m_ChartDescription;
      }
    }
    #endregion //Properties

    #region Protected methods

    /// <summary>
    /// Bestimmung des nächsten noch nicht verwendeten (haupsächlich) Farbindex
    /// </summary>
    protected virtual Int32 GetNextFreeColorIndex()
    {
      // Wraps before handing out, so returned values lie in 17..56: with the cursor at 56 the call
      // returns 56 and leaves 57, and the next call returns 17.
      if (this.m_NextFreeColorIndex >= 57)
      {
        this.m_NextFreeColorIndex = 17;
      }
      Int32 colorIndex = this.m_NextFreeColorIndex;
      this.m_NextFreeColorIndex++;

      return colorIndex;
    }

    /// <summary>
    /// Eigenschaft: Arbeitsmappe
    /// </summary>
    protected Excel._Workbook Workbook
    {
      get { return m_Workbook; }
    }

    /// <summary>
    /// Eigenschaft: Arbeitsblatt
    /// </summary>
    protected Excel._Worksheet Worksheet
    {
      get { return m_Worksheet; }
    }

    /// <summary>
    /// Zugriff auf die Datenstruktur des ermittelten Datenausschnitts
    /// </summary>
    protected DataTableAccess DataTableAccess
    {
      get { return m_DataTableAccess; }
    }

    /// <summary>
    /// Eigenschaft: ChartObject
    /// </summary>
    protected Excel.ChartObject ChartObject
    {
      get { return m_ChartObject; }
    }

    /// <summary>
    /// Eigenschaft: Chart
    /// </summary>
    protected Excel.Chart Chart
    {
      get { return m_Chart; }
    }
    #endregion //Protected methods

    #region Abstract methods

    /// <summary>
    /// Steuert ob für jeden Datenpunkt die Reihenbezeichnung angezeigt wird
    /// </summary>
    protected virtual bool ShowSeriesName
    {
      get { return false; }
    }

    /// <summary>
    /// Steuert ob das Diagramm Legenden besitzt
    /// </summary>
    protected virtual bool HasLegend
    {
      get { return false; }
    }

    /// <summary>
    /// Steuert ob das Diagramm eine Füllung besitzt
    /// </summary>
    protected virtual bool HasFilling
    {
      get { return true; }
    }

    /// <summary>
    /// Steuert ob sämtliche Datenpunkte unterschiedlich eingefärbt werden sollen
    /// </summary>
    protected virtual bool UseColorPerDataPoint
    {
      get { return false; }
    }

    #endregion //Abstract nethods

    #region Public methods

    /// <summary>
    /// The order matters. Layout creates the chart the other steps use, and series must exist
    /// before they can be coloured. FormatAxis turns on the value-axis title that SetChartHeader
    /// then aligns. PlaceLegend positions the legend relative to the title that SetChartHeader
    /// places.
    /// </summary>
    public virtual void CreateChart()
    {
      // Diagrammobjekt wird in gewünschter Größe in den der Tabelle angelegt
      // und angeordnet.
      CreateAndLayoutChart();

      // Hook for subclasses before any series exist; the base does nothing.
      PreInitializeChart();

      // Objekte für die Datenreihen werden angelegt
      CreateChartSeriesObjects();

      // Datenpunkte erhalten ihre Farben
      SetDataPointColors();

      // Achsenanzeige konfigurieren
      FormatAxis();

      // Titel wird grafisch angezeigt
      SetChartHeader();

      // Hook for subclasses after series, colours, axes and title are set, before the legend is
      // placed.
      PostInitializeChart();

      // Legende anklemmen
      PlaceLegend();
    }

    /// <summary>
    /// Erstellung des Excel-Charts an der Position der letzten Zeile + 5 und Spalte 2 + dann gelayoutet
    /// </summary>
    protected virtual void CreateAndLayoutChart()
    {
      // linke obere Ecke
      PointF topLeft = Utility.GetTopLeftFromCell(this.m_Worksheet, this.DataTableAccess.LastDataTableRow + 5, 2);

      // auf das Element Chart in der Beschreibung des Diagramms zugreifen
      XmlElement chartElement = ((XmlElement)m_ChartDescription.SelectSingleNode("//Chart"));
      // Width and height are parsed with the invariant culture, so "400.5" means four hundred and
      // a half. A missing attribute gives an empty string and Convert.ToSingle throws; a missing
      // Chart element fails one line earlier.
      Single width = Convert.ToSingle(chartElement.GetAttribute("width"), CultureInfo.InvariantCulture);
      Single height = Convert.ToSingle(chartElement.GetAttribute("height"), CultureInfo.InvariantCulture);

      // Type.Missing asks for the whole ChartObjects collection of the sheet rather than a single
      // item.
      Excel.ChartObjects chartObjects = (Excel.ChartObjects)m_Worksheet.ChartObjects(Type.Missing);
      this.m_GlobalComObjectReleaser.Add(chartObjects);

      // A factor of 1.0 leaves the size unchanged. Convert.ToInt32 rounds half to even, so a width
      // of 400.5 becomes 400 and 401.5 becomes 402.
      float zoomFaktor = 1.0f;
      m_ChartObject = chartObjects.Add(topLeft.X, topLeft.Y, Convert.ToInt32(width * zoomFaktor), Convert.ToInt32(height * zoomFaktor));
      this.m_GlobalComObjectReleaser.Add(m_ChartObject);

      m_Chart = m_ChartObject.Chart;
      this.m_GlobalComObjectReleaser.Add(m_Chart);

      // Fixed name given to the embedded chart object on the sheet.
      m_ChartObject.Name = "TorderelChart";

      Excel.ChartArea chartArea = m_Chart.ChartArea;
      this.m_GlobalComObjectReleaser.Add(chartArea);

      // xlMove lets the chart move with the cells under it without being resized by them.
      chartArea.Shadow = true;
      m_ChartObject.Placement = Excel.XlPlacement.xlMove;

      // Keeps the chart embedded as an object on the same worksheet, by sheet name.
      m_Chart.Location(Excel.XlChartLocation.xlLocationAsObject, m_Worksheet.Name);
    }

    /// <summary>
    /// Anstoß für die Neuzeichnung
    /// </summary>
    internal void Refresh()
    {
      // Needs CreateAndLayoutChart to have run, because m_Chart is only set there.
      m_Chart.Refresh();
    }

    /// <summary>
    /// Benannten Bereich für das Diagramm anlegen und als Druckbereich eintragen.
    /// </summary>
    internal void SetPageSetup()
    {
      // The range runs from the chart's top-left anchor cell (LastDataTableRow + 5, column 2, the
      // same anchor used in layout) to the cell under the chart's bottom-right corner. It is named
      // and then used as the print area by that name.
      String cellArea = "ChartCellArea";
      Excel.Range bottomRightCell = this.m_ChartObject.BottomRightCell;
      Excel.Range hintergrund = GetRangeByCells(this.DataTableAccess.LastDataTableRow + 5, 2, bottomRightCell.Row, bottomRightCell.Column);
      hintergrund.Name = cellArea;
      Excel.PageSetup pageSetup = m_Worksheet.PageSetup;
      pageSetup.PrintArea = cellArea;
      pageSetup.Orientation = Excel.XlPageOrientation.xlLandscape;

      // Auf eine Seite einpassen
      pageSetup.Zoom = false;
      pageSetup.FitToPagesTall = 1;
      pageSetup.FitToPagesWide = 1;

      // PrintArea is set by name, so these objects are not needed after the assignments and are
      // released here.
      Marshal.FinalReleaseComObject(bottomRightCell);
      Marshal.FinalReleaseComObject(hintergrund);
      Marshal.FinalReleaseComObject(pageSetup);
    }

    /// <summary>
    /// Erstellt einen Formelausdruck für die Beschriftung einer Datenreihe.
    /// </summary>
    protected virtual String GetDataLabelString(Excel.Range value, Excel.Range sumRange,
                                                String numberFormat, String valueLabelStyle, String separator, Boolean usePercentFromMax)
    {
      // The result is a formula body without a leading "="; SetDataLabelFormular adds it.
      // "PercentOnly" suppresses the value part, "ValueOnly" suppresses the percent part, and any
      // other style produces both.
      String valueString = null;
      String percentString = null;

      if (valueLabelStyle != "PercentOnly")
      {
        // With text rows, the label shows the cell directly below the value instead of a formatted
        // number.
        if (this.DataTableAccess.HasTextRows)
        {
          Excel.Range textRange = GetCell(value.Row + 1, value.Column);
          valueString = GetExternalReference(textRange);
          Marshal.FinalReleaseComObject(textRange);
        }
        else
        {
          Boolean thousandSep;
          Int32 decimalsCount;
          String additionalString;
          // Derives decimal count, thousands-separator use and any literal suffix from the number
          // format, so the label matches the cell display.
          Utility.AnalyseNumberFormat(numberFormat, out thousandSep, out decimalsCount, out additionalString);

          // FIXED's third argument means "no commas", hence the inversion: 2 decimals with
          // separators gives FIXED(ref, 2, FALSE).
          valueString = "FIXED(" + GetExternalReference(value) + ", " + 
            decimalsCount.ToString(CultureInfo.InvariantCulture) + ", " +
            (thousandSep ? "FALSE" : "TRUE") + ")";
          
          // The suffix is appended as a quoted literal, so the value and its unit text appear
          // together in the label.
          if (!String.IsNullOrEmpty(additionalString))
          {
            valueString += " & \"" + additionalString + "\"";
          }
        }
      }

      if (valueLabelStyle != "ValueOnly")
      {
        if (this.DataTableAccess.HasSubtextRows)
        {
          // With subtext rows, the percent part shows the cell two rows below the value instead of
          // a computed share.
          Excel.Range textRange = GetCell(value.Row + 2, value.Column);
          percentString = GetExternalReference(textRange);
          Marshal.FinalReleaseComObject(textRange);
        }
        else
        {
          // For a value of 30 in the range {30, 50, 20}, MAX yields 30/50*100 = "60%" and SUM
          // yields 30/100*100 = "30%"; the "###0" format rounds to whole numbers.
          if (usePercentFromMax)
          {
            percentString = "TEXT(" + GetExternalReference(value) + "/MAX(" + 
              GetExternalReference(sumRange) + ") * 100, \"###0\") & \"%\"";
          }
          else
          {
            percentString = "TEXT(" + GetExternalReference(value) + "/SUM(" + 
              GetExternalReference(sumRange) + ") * 100, \"###0\") & \"%\"";
          }
        }

        if (valueLabelStyle == "ValueAndPercent")
        {
          // Parentheses are added only for "ValueAndPercent", so the result reads like "12.5
          // (30%)".
          percentString = "\"(\" & " + percentString + " & \")\"";
        }
      }

      // At least one part is always non-null, because each style value leaves one branch above
      // running.
      String dataLabelString = (valueString != null) ? valueString : percentString;

      if ((valueString != null) && (percentString != null))
      {
        // The separator goes in as a string literal between the parts, for example FIXED(...) & "
        // " & "(" & TEXT(...) & ")".
        dataLabelString += " & \"" + separator + "\" & " + percentString;
      }

      return dataLabelString;
    }

    /// <summary>
    /// Setzt die Formatierung der Datenreihenbeschriftung
    /// </summary>
    /// <param name="dataLabel">Beschriftungsobjekt</param>
    protected virtual void SetDataLabelFont(Excel.DataLabel dataLabel)
    {
      // The font is released in finally, so the COM reference is freed even if setting a property
      // throws.
      Excel.Font font = dataLabel.Font;
      try
      {
        font.Name = "Arial";
        font.Size = 8;
        font.Bold = false;
      }
      finally
      {
        Marshal.FinalReleaseComObject(font);
      }
    }

    /// <summary>
    /// Methode, die gerufen wird, bevor Diagrammobjekte angelegt werden
    /// </summary>
    protected virtual void PreInitializeChart()
    {
    }

    /// <summary>
    /// Methode, die gerufen wird, nachdem Diagrammobjekte angelegt wurden
    /// </summary>
    protected virtual void PostInitializeChart()
    {
    }

    /// <summary>
    /// Datenpunkte einfärben
    /// </summary>
    protected virtual void SetDataPointColors()
    {
      // This local releaser frees every COM object fetched in this method when the using block
      // ends.
      using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
      {
        // Hintegrund einfärben
        Excel.PlotArea plotArea = m_Chart.PlotArea;
        comObjectReleaser.Add(plotArea);

        Excel.Interior plotAreaInterior = plotArea.Interior;
        comObjectReleaser.Add(plotAreaInterior);

        Excel.Border plotAreaBorder = plotArea.Border;
        comObjectReleaser.Add(plotAreaBorder);

        Excel.ChartArea chartArea = m_Chart.ChartArea;
        comObjectReleaser.Add(chartArea);

        Excel.Interior chartInterior = chartArea.Interior;
        comObjectReleaser.Add(chartInterior);

        // The plot area fill and border take the chart area's fill colour, so the plot background
        // blends with the chart.
        plotAreaInterior.Color = chartInterior.Color;
        plotAreaBorder.Color = chartInterior.Color;

        // Datenpunkte einfärben
        List<FillStyle> fillStyles = new List<FillStyle>();
        // Points and series use palette indices counting from 17, while ItemColor entries are
        // written starting at the cursor. The two line up when the cursor is still 17 on entry, as
        // it is after construction unless a hook moved it.
        int colorIndex = 17;
        foreach (XmlElement itemColorElement in m_ChartDescription.SelectNodes("//ItemColor"))
        {
          // FromHtml accepts forms such as "#RRGGBB" or named colours; an unparseable text throws.
          Color color = ColorTranslator.FromHtml(itemColorElement.InnerText);
          if (itemColorElement.HasAttribute("Hatch"))
          {
            // An unknown Hatch name makes Enum.Parse throw. Each ItemColor that parses adds
            // exactly one style, keeping fillStyles in ItemColor order.
            object obj = Enum.Parse(typeof(FillStyle), itemColorElement.Attributes["Hatch"].InnerText);
            if (obj is FillStyle)
            {
              fillStyles.Add((FillStyle)obj);
            }
          }
          else
          {
            fillStyles.Add(FillStyle.Solid);
          }
          // Each ItemColor overwrites one palette slot and advances the cursor with wrap. A 41st
          // colour would overwrite slot 17 again.
          m_Workbook.Colors[m_NextFreeColorIndex] = Utility.GetRGBValueFromColor(color);
          this.m_NextFreeColorIndex++;
          if (this.m_NextFreeColorIndex >= 57)
          {
            this.m_NextFreeColorIndex = 17;
          }
        }

        // With this flag, only the first series is coloured, point by point. Otherwise each series
        // gets one colour.
        if (UseColorPerDataPoint)
        {
          // In Datenreihen mit einem einzigen Wert
          // wird jeder Datenpunkt unterschiedlich eingefärbt.
          // Bei grafischer Darstellung werden alle Datenpunkte eingefärbt.
          Excel.Series series = (Excel.Series)m_Chart.SeriesCollection(1);
          comObjectReleaser.Add(series);

          IEnumerable points = (IEnumerable)series.Points(Type.Missing);
          comObjectReleaser.Add(points);

          int i = 0;
          foreach (Excel.Point point in points)
          {
            comObjectReleaser.Add(point);

            Excel.Interior pointInterior = point.Interior;
            comObjectReleaser.Add(pointInterior);

            Excel.Border pointBorder = point.Border;
            comObjectReleaser.Add(pointBorder);

            // Styles repeat cyclically. With 3 styles, the fourth point (i = 3) uses style 0. The
            // Count check avoids a modulo by zero when no ItemColor exists.
            if (fillStyles.Count > 0 && fillStyles[i % fillStyles.Count] != FillStyle.Solid)
            {
              point.Fill.Patterned(FillStyleToMsoPatternConverter.ConvertToMsoPattern(fillStyles[i % fillStyles.Count]));
            }

            // Fill and border share the palette index, which runs 17, 18, ... 56 and then restarts
            // at 17.
            pointInterior.ColorIndex = colorIndex;
            pointBorder.ColorIndex = colorIndex;

            colorIndex++;
            if (colorIndex >= 57)
            {
              colorIndex = 17;
            }

            i++;
          }
        }
        else
        {
          // In der Datenreihe mit mehreren Werten bekommt jede Datenreihe
          // eine individuelle Farbe.
          IEnumerable seriesCollection = (IEnumerable)m_Chart.SeriesCollection();
          comObjectReleaser.Add(seriesCollection);

          int i = 0;
          foreach (Excel.Series series in seriesCollection)
          {
            comObjectReleaser.Add(series);

            // When HasFilling is false, only the border gets the series colour, and no fill or
            // pattern is applied.
            if (HasFilling)
            {
              Excel.Interior serieInterior = series.Interior;
              comObjectReleaser.Add(serieInterior);

              if (fillStyles.Count > 0 && fillStyles[i % fillStyles.Count] != FillStyle.Solid)
              {
                series.Fill.Patterned(FillStyleToMsoPatternConverter.ConvertToMsoPattern(fillStyles[i % fillStyles.Count]));
              }

              serieInterior.ColorIndex = colorIndex;
            }

            Excel.Border serieBorder = series.Border;
            comObjectReleaser.Add(serieBorder);
            serieBorder.ColorIndex = colorIndex;

            colorIndex++;
            if (colorIndex >= 57)
            {
              colorIndex = 17;
            }

            i++;
          }
        }

        // Palette slots used by points or series are not handed out again for other colours.
        if (colorIndex > this.m_NextFreeColorIndex)
        {
          // For example, three ItemColors move the cursor from 17 to 20, and five series leave
          // colorIndex at 22, so the cursor is raised to 22. If colorIndex wrapped past 56 and is
          // now lower, the cursor stays.
          this.m_NextFreeColorIndex = colorIndex;
        }
      }
    }

    /// <summary>
    /// Extrahiert eine externe Referenz.
    /// </summary>
    protected string GetExternalReference(Excel.Range range)
    {
      // The external form includes workbook and sheet. The style must match the formula property
      // chosen in SetDataLabelFormular: A1 from version 12, R1C1 below.
      if (m_ExcelVersion >= 12)
      {
        return range.get_Address(true, true, Excel.XlReferenceStyle.xlA1, true);
      }
      else
      {
        return range.get_Address(true, true, Excel.XlReferenceStyle.xlR1C1, true);
      }
    }

    /// <summary>
    /// Get external reference from row/column positions.
    /// </summary>
    protected string GetExternalReference(int row, int column)
    {
      // The temporary cell is released in finally, so its reference is freed even if reading the
      // address throws.
      Excel.Range range = GetCell(row, column);
      try
      {
        return GetExternalReference(range);
      }
      finally
      {
        Marshal.FinalReleaseComObject(range);
      }
    }

    /// <summary>
    /// Die Funktion setzt die Datenreihenbeschriftungsformel zum Range
    /// Abhängig von der Excelversion wird R1C1 oder xlA1 verwendet
    /// </summary>
    /// <param name="dataLabelRange"></param>
    /// <param name="strFormular"></param>
    protected void SetDataLabelFormular(Excel.Range dataLabelRange, string strFormular)
    {
      // Formula takes A1 references and FormulaR1C1 takes R1C1, matching the style
      // GetExternalReference produced for the same version.
      if (m_ExcelVersion >= 12)
      {
        dataLabelRange.Formula = "=" + strFormular;
      }
      else
      {
        dataLabelRange.FormulaR1C1 = "=" + strFormular;
      }
    }

    /// <summary>
    /// Legende anordnen und gegebenenfalls löschen.
    /// </summary>
    protected void PlaceLegend()
    {
      // The legend is fetched only if one already exists; otherwise it is fetched after HasLegend
      // is switched on below.
      Excel.Legend lgnd = null;
      if (this.Chart.HasLegend)
      {
        lgnd = this.Chart.Legend;
      }
      try
      {
        if (this.HasLegend)
        {
          // The legend must be switched on before Legend is read when none existed.
          this.Chart.HasLegend = true;
          if (lgnd == null)
          {
            lgnd = this.Chart.Legend;
          }

          // Den Rahmen der Legende ausblenden
          Excel.Border border = lgnd.Border;
          border.LineStyle = Excel.XlLineStyle.xlLineStyleNone;
          Marshal.FinalReleaseComObject(border);

          // Automatische Größenanpassung der Legendentextschrift aufheben
          lgnd.AutoScaleFont = false;

          // Die Legende wird unterhalb des Titels angeordnet.
          Excel.ChartTitle title = this.Chart.ChartTitle;
          // SetChartHeader sets the title top to 10, so the legend ends up at 50 points when both
          // run in CreateChart order.
          lgnd.Top = title.Top + 40;
          Marshal.FinalReleaseComObject(title);
        }
        else
        {
          // lgnd is non-null here, because it was fetched above under the same HasLegend
          // condition.
          if (this.Chart.HasLegend)
          {
            lgnd.Delete();
          }
        }
      }
      finally
      {
        // lgnd is released on both branches, including after Delete.
        if (lgnd != null)
        {
          Marshal.FinalReleaseComObject(lgnd);
        }
      }
    }

    /// <summary>
    /// Titel und Erläuterungstext formatieren und den Text von der XML-Diagrammbeschreibung übernehmen.
    /// </summary>
    protected virtual void SetChartHeader()
    {
      // GetAttribute returns an empty string for a missing attribute, so a missing title or
      // message only leaves that line empty.
      XmlElement chartElem = ((XmlElement)m_ChartDescription.SelectSingleNode("//Chart"));
      String titleText = chartElem.GetAttribute("titleText");
      String messageText = chartElem.GetAttribute("messageText");

      XmlElement commonAppearanceElem = ((XmlElement)m_ChartDescription.SelectSingleNode("//CommonAppearance"));
      Color titleColor = ColorTranslator.FromHtml(commonAppearanceElem.SelectSingleNode("TitleColor").InnerText);
      Color messageColor = ColorTranslator.FromHtml(commonAppearanceElem.SelectSingleNode("MessageColor").InnerText);
      // Two palette slots are reserved, one for the title colour and one for the message colour.
      // The wrap check before each write keeps indices in 17..56, and the cursor may be left at 57
      // for the next user to wrap.
      if (this.m_NextFreeColorIndex >= 57)
      {
        this.m_NextFreeColorIndex = 17;
      }
      Workbook.Colors[m_NextFreeColorIndex] = Utility.GetRGBValueFromColor(titleColor);
      this.m_NextFreeColorIndex++;
      if (this.m_NextFreeColorIndex >= 57)
      {
        this.m_NextFreeColorIndex = 17;
      }
      Workbook.Colors[m_NextFreeColorIndex] = Utility.GetRGBValueFromColor(messageColor);
      this.m_NextFreeColorIndex++;

      using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
      {
        // Titel einschalten
        this.m_Chart.HasTitle = true;

        Excel.ChartTitle title = this.m_Chart.ChartTitle;
        comObjectReleaser.Add(title);

        title.AutoScaleFont = false;
        title.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;

        // neuen Text setzen
        title.Text = titleText + "\n" + messageText;

        // Formatierung der einzelnen Textbereiche setzen
        Excel.Font font = title.Font;
        comObjectReleaser.Add(font);
        Double titleFontSize = (Double)font.Size;
        Excel.Characters ch1 = title.get_Characters(0, titleText.Length);
        comObjectReleaser.Add(ch1);
        Excel.Font font1 = ch1.Font;
        comObjectReleaser.Add(font1);
        font1.Size = titleFontSize * 1.3f;
        font1.Color = Utility.GetRGBValueFromColor(titleColor);
        // The message range starts at titleText.Length + 1, past the title and the line break, and
        // spans messageText.Length + 1 characters.
        Excel.Characters ch2 = title.get_Characters(titleText.Length + 1, messageText.Length + 1);
        comObjectReleaser.Add(ch2);
        Excel.Font font2 = ch2.Font;
        comObjectReleaser.Add(font2);
        font2.Color = Utility.GetRGBValueFromColor(messageColor);
        font2.Size = titleFontSize * 0.7f;

        // linken und oberen Rand fest einstellen
        title.Left = 10;
        title.Top = 10;

        // Achsentitel der Werteachse am oberen Ende ausrichten (sofern vorhanden)
        if (this.Chart.ChartType != Microsoft.Office.Interop.Excel.XlChartType.xlPie)
        {
          Excel.Axis valueAxis = (Excel.Axis)this.Chart.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
          comObjectReleaser.Add(valueAxis);
          if (valueAxis.HasTitle)
          {
            Excel.AxisTitle axisTitleTop = valueAxis.AxisTitle;
            comObjectReleaser.Add(axisTitleTop);
            // Repeats the alignment FormatAxis applies, because the title change above can move
            // the layout. HasTitle is only true if FormatAxis turned it on.
            axisTitleTop.Top = valueAxis.Top;
          }
        }
      }
    }

    /// <summary>
    /// Legt die Datenreihen des Diagramms an.
    /// </summary>
    protected virtual void CreateChartSeriesObjects()
    {
      // The thread culture is en-US while series are created and is restored in finally, even if a
      // COM call throws.
      CultureInfo culture = CultureInfo.CurrentCulture;
      Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
      try
      {
        using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
        {
          // The header row cells between the start and end value columns become the category
          // labels shared by every series.
          Excel.Range valueRange1 = GetRangeByCells(this.m_DataTableAccess.HeaderRow, this.m_DataTableAccess.StartValueColumn,
            this.m_DataTableAccess.HeaderRow, this.m_DataTableAccess.EndValueColumn);
          comObjectReleaser.Add(valueRange1);

          Excel.SeriesCollection seriesCol = (Excel.SeriesCollection)m_Chart.SeriesCollection(Type.Missing);
          comObjectReleaser.Add(seriesCol);

          // One series per value row; GetValueRow maps the index to the sheet row.
          for (int i = 0; i < this.m_DataTableAccess.ValueRowCount; i++)
          {
            int row = this.m_DataTableAccess.GetValueRow(i);

            Excel.Range valueRange2 = GetRangeByCells(row, this.m_DataTableAccess.StartValueColumn,
              row, this.m_DataTableAccess.EndValueColumn);
            comObjectReleaser.Add(valueRange2);

            Excel.Series series = seriesCol.NewSeries();
            comObjectReleaser.Add(series);

            series.Values = valueRange2;
            series.XValues = valueRange1;

            if (this.ShowSeriesName)
            {
              Excel.Range seriesNameRange = GetCell(row, this.m_DataTableAccess.SeriesNameColumn);
              // The name is a formula pointing to the sheet cell, so the series name follows that
              // cell's content.
              series.Name = "=" + GetExternalReference(seriesNameRange);
              Marshal.FinalReleaseComObject(seriesNameRange);
            }
            else
            {
              // Without series names, the name is cleared.
              series.Name = null;
            }
          }
        }
      }
      finally
      {
        Thread.CurrentThread.CurrentCulture = culture;
      }
    }

    /// <summary>
    /// Gibt eine Referenz auf eine einzelne Zelle innerhalb einer Tabelle zurück.
    /// </summary>
    protected Excel.Range GetCell(int row, int column)
    {
      // A 1x1 range at the given row and column of this worksheet.
      return SharedUtility.GetRangeByTopLeft(this.m_Worksheet, row, column, 1, 1);
    }

    /// <summary>
    /// Gibt eine Referenz auf einen Bereich innerhalb einer Tabelle zurück.
    /// </summary>
    /// <param name="row">Zeile des linken oberen Rechtecks</param>
    /// <param name="column">Spalte des linken oberen Rechtecks</param>
    ///<param name="rowCount">Anzahl der Zeilen (abwärts)</param>
    ///<param name="columnCount">Anzahl der Spalten (nach rechts)</param>
    protected Excel.Range GetRangeByTopLeft(int row, int column, int rowCount, int columnCount)
    {
      return SharedUtility.GetRangeByTopLeft(this.m_Worksheet, row, column, rowCount, columnCount);
    }

    /// <summary>
    /// Gibt eine Referenz auf einen Bereich innerhalb einer Tabelle zurück.
    /// </summary>
    /// <param name="rowCell1">Zeile der ersten Zelle</param>
    /// <param name="columnCell1">Spalte der ersten Zelle</param>
    ///<param name="rowCell2">Zeile der zweiten Zelle</param>
    ///<param name="columnCell2">Spalte der zweiten Zelle</param>
    protected Excel.Range GetRangeByCells(int rowCell1, int columnCell1, int rowCell2, int columnCell2)
    {
      return SharedUtility.GetRangeByCells(this.m_Worksheet, rowCell1, columnCell1, rowCell2, columnCell2);
    }

    /// <summary>
    /// Not virtual, so subclasses cannot replace it. It does nothing when the description has no
    /// NumericAxisAppearance element.
    /// </summary>
    private void FormatAxis()
    {
      XmlElement numAxisAppElem = ((XmlElement)ChartDescription.SelectSingleNode("//NumericAxisAppearance"));
      if (numAxisAppElem != null)
      {
        double minValue = Convert.ToDouble(Utility.GetValueOfElement(numAxisAppElem, "MinValue"), CultureInfo.InvariantCulture);
        double maxValue = Convert.ToDouble(Utility.GetValueOfElement(numAxisAppElem, "MaxValue"), CultureInfo.InvariantCulture);
        double interval = Convert.ToDouble(Utility.GetValueOfElement(numAxisAppElem, "Interval"), CultureInfo.InvariantCulture);
        String axisText = Utility.GetValueOfElement(numAxisAppElem, "AxisText");

        // Both bounds are forced to include zero and rounded outward to a multiple of the
        // interval. With interval 10, a minimum of -23 gives -1 * ceil(2.3) * 10 = -30 and a
        // maximum of 47 gives 50. A positive minimum becomes 0, and a negative maximum becomes 0.
        if (minValue > 0)
        {
          minValue = 0;
        }
        else
        {
          minValue = Math.Sign(minValue) * Math.Ceiling((Math.Abs(minValue) / interval)) * interval;
        }

        if (maxValue < 0)
        {
          maxValue = 0;
        }
        else
        {
          maxValue = Math.Ceiling((maxValue / interval)) * interval;
        }

        using (ComObjectReleaser comObjectReleaser = new ComObjectReleaser())
        {
          // Werte der Ordinatenachse bestimmen
          Excel.Axis valueAxis = (Excel.Axis)this.Chart.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
          comObjectReleaser.Add(valueAxis);
          // Each IsAuto flag is turned off so the fixed bounds and step computed above are kept.
          valueAxis.MinimumScaleIsAuto = false;
          valueAxis.MinimumScale = minValue;
          valueAxis.MaximumScaleIsAuto = false;
          valueAxis.MaximumScale = maxValue;
          valueAxis.MajorUnitIsAuto = false;
          valueAxis.MajorUnit = interval;

          // Ordinatenachsenanzeige konfigurieren
          valueAxis.HasTitle = true;
          valueAxis.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionLow;

          // Konfiguration der Ordinatenachsenbeschriftung
          valueAxis.ScaleType = Excel.XlScaleType.xlScaleLinear;
          valueAxis.HasDisplayUnitLabel = true;

          Excel.AxisTitle axisTitle = valueAxis.AxisTitle;
          comObjectReleaser.Add(axisTitle);

          Excel.Font font = axisTitle.Font;
          comObjectReleaser.Add(font);

          Excel.Border border = valueAxis.Border;
          comObjectReleaser.Add(border);

          Excel.TickLabels valueTickLabel = valueAxis.TickLabels;
          comObjectReleaser.Add(valueTickLabel);

          // The caption comes from the AxisText element, passed through GetVbaString.
          axisTitle.Caption = SharedUtility.GetVbaString(axisText);
          axisTitle.Orientation = Excel.XlOrientation.xlHorizontal;
          font.Bold = false;

          // Ordinatenachsenbeschriftung am oberen Ende
          axisTitle.Top = valueAxis.Top;

          // die Linie der Achse
          border.Color = Utility.GetHairlineColor();

          // die Strichelchen an der Ordinatenachse 
          // aus schalten
          valueTickLabel.AutoScaleFont = false;
          axisTitle.AutoScaleFont = false;
          valueAxis.MinorTickMark = Excel.XlTickMark.xlTickMarkNone;
          valueAxis.MajorTickMark = Excel.XlTickMark.xlTickMarkNone;

          // Reserves a palette slot holding the hairline colour and advances the cursor. The
          // borders below set the same colour directly as an RGB value.
          if (this.m_NextFreeColorIndex >= 57)
          {
            this.m_NextFreeColorIndex = 17;
          }
          this.Workbook.Colors[m_NextFreeColorIndex] = Utility.GetHairlineColor();
          this.m_NextFreeColorIndex++;

          // hellgrau gesetztes Taktgitter
          Excel.Gridlines valueAxisGridlines = valueAxis.MajorGridlines;
          comObjectReleaser.Add(valueAxisGridlines);

          Excel.Border gridBorder = valueAxisGridlines.Border;
          comObjectReleaser.Add(gridBorder);

          gridBorder.Color = Utility.GetHairlineColor();

          // Kategorienachsenbeschriftung fett
          Excel.Axis categoryAxis = (Excel.Axis)this.Chart.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
          comObjectReleaser.Add(categoryAxis);

          categoryAxis.MajorTickMark = Excel.XlTickMark.xlTickMarkNone;
          categoryAxis.MinorTickMark = Excel.XlTickMark.xlTickMarkNone;

          Excel.TickLabels categoryTickLabel = categoryAxis.TickLabels;
          comObjectReleaser.Add(categoryTickLabel);

          Excel.Font categoryTickLabelFont = categoryTickLabel.Font;
          comObjectReleaser.Add(categoryTickLabelFont);

          Excel.Border categoryBorder = categoryAxis.Border;
          comObjectReleaser.Add(categoryBorder);

          categoryTickLabelFont.Bold = true;
          categoryAxis.TickLabelPosition = Excel.XlTickLabelPosition.xlTickLabelPositionLow;

          categoryBorder.Color = Utility.GetHairlineColor();

          categoryTickLabel.AutoScaleFont = false;

          // Bei Zeitreihen Datumsformat und Achsenabstände
          if (this.DataTableAccess.IsNumericTimeSeries)
          {
            XmlElement timeAxisAppElem = ((XmlElement)ChartDescription.SelectSingleNode("//TimeAxisAppearance"));
            if (timeAxisAppElem != null)
            {
              String intervalStr = Utility.GetValueOfElement(timeAxisAppElem, "TickIntervalDays");

              //Achsenabstände
              categoryAxis.MajorUnit = Convert.ToInt32(intervalStr, CultureInfo.CurrentCulture);

              categoryTickLabel.NumberFormat = "m/d/yyyy";

            }
          }
        }
      }
    }

    #endregion //Public methods

  }
}
