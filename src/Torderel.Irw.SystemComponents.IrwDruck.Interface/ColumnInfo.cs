using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using static Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Style;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// Stellt Daten über eine Spalte eines zugrunde liegenden Datenfeldes dar.
    /// Wird im Adapter verwendet um die Report-Batchen zu erzeugen.
    /// </summary>
    internal class ColumnInfo
    {
        /// <value>Index der Anzeigereihenfolge</value>
        public int DisplayIndex { get; set; }

        /// <value>Name im Kontext des AX32-Grid, das auch Ersatzfelder enthalten kann<</value>
        public string NameField { get; set; }

        /// <value>Name des im DataRow.Table gefundenen Datenfeldes<</value>
        public string NameDataField { get; set; }

        /// <value>Anzuzeigender/ausgedruckter Spaltenname<</value>
        public string NameHeader { get; set; }

        /// <value>Anzuzeigender/ausgedruckter Spaltenname der Gruppenspalte<</value>
        public string NameGroupHeader { get; set; }

        /// <value>Value of a group column<</value>
        public string KeyGroupHeader { get; set; }

        /// <value>Gruppenüberschrift fett<</value>
        public bool BoldGroupHeader { get; set; }

        /// <value>Groesse der breitesten Zelle</value>
        public SizeF SizeMax { get; set; }

        /// <value>Ausrichtung des Spaltenüberschrifts-Textes (alle drei Ausrichtungs-Eigenschaften -
        /// Horizontal-, Vertikal- und TextAlignment - werden zugleich gesetzt);
        /// default = mittig<</value>
        public TextAlignEnum CaptionAlignment { get; set; }

        /// <value>Ausrichtung des Daten-Textes in der Spalte;
        /// AlignmentPreSetting.Manually: wird von vorhandenen Format "r" oder nicht gesetzt gesetzt;
        /// AlignmentPreSetting.Ever...: default = links<</value>
        public TextAlignEnum DataAlignment { get; set; }

        /// <value>Formatstring aus XML</value>
        public string FormatStringGrid { get; set; }

        /// <value>Spalte darf in horizontaler Richtung nicht geteilt und nicht auf der jeweiligen Folge-Seite wiederholt werden<</value>
        public bool FixedCol { get; set; }

        /// <value>letzte Spalte der Gruppe, auch bei ColFixed true<</value>
        public bool LastFixedCol { get; set; }

        /// <value>letzte Spalte der Darstellung<</value>
        public bool LastFieldOnPage { get; set; }

        /// <value>mindestens eine Zelle enthält einen anderen Wert als DBNull.Value<</value>
        public bool HasValues { get; set; }

        /// <value>bei mindestens einer 'Wertebereich'-behafteten Zelle ist diese Liste gefüllt<</value>
        public Dictionary<object, string> ValueList { get; set; }

        /// <value>Datentyp der Werte der Spalte<</value>
        public Type DataType { get; set; }

        /// <value> Soll die Spalte in den GroupHeadern als Berechnetes Feld angezeigt werden</value>
        public bool IsFieldCalculateInGroupHeader { get; set; }

        /// <value>Formel für die Berechnung der Spalte in der GruppenZeile</value>
        public string FormulaCalculateGroupHeader { get; set; }

        /// <value>Formatstring aus XML</value>
        public string FormatStringCalculateGroupHeader { get; set; }

        /// <value> Soll die Spalte in den GroupFooters als Berechnetes Feld angezeigt werden</value>
        public bool IsFieldCalculateInGroupFooter { get; set; }

        /// <value>Formel für die Berechnung der Spalte in den GruppenFooters</value>
        public string FormulaCalculateGroupFooter { get; set; }

        /// <value>Formatstring aus XML</value>
        public string FormatStringCalculateGroupFooter { get; set; }

        #region Ab Jahr 2014 entfallen

        /// <value>True wenn Textformatierung fett</value>
        public bool ColBold { get; set; }

        /// <value>True wenn Textformatierung kursiv</value>
        public bool ColItalic { get; set; }

        /// <value>True wenn Textformatierung unterstrichen</value>
        public bool ColUnderline { get; set; }

        /// <value>True wenn Werte in der Spalte bei nachfolgenden Zeilen unterdrückt werden, wenn sie 
        /// der Vorgänger-Wert sind. Zählt nicht für Zahlenwerte</value>
        public bool ColHideDuplicates { get; set; }

        /// <value>Borderfarbe aus XML</value>
        public string ColBorderColor { get; set; }

        /// <value>Borderstyle aus XML</value>
        public Border.StyleEnum ColBorderStyleLeft { get; set; }

        /// <value>Borderstyle aus XML</value>
        public Border.StyleEnum ColBorderStyleRight { get; set; }

        /// <summary>
        /// Background color as a string, handled like ColBorderColor.
        /// </summary>
        public string ColBackColor { get; set; }

        #endregion

        /// <value>darf mehr als einzeilig sein</value>
        public bool CanGrowData { get; set; }

        /// <value>darf mehr als einzeilig sein</value>
        public bool CanGrowHeader { get; set; }

        /// <value>optionale spezielle Spaltenformatierung für Tabellenkopf, Gruppen und Details</value>
        public SpecificColumnProperties SpecificColProp { get; set; }

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ColumnInfo()
        {
        }

        /// <summary>
        /// Liefert ein Kopie dieser ColumnInfo.
        /// </summary>
        /// <returns>geklonte Column</returns>
        public ColumnInfo Clone()
        {
            // ValueList is a dictionary and is passed by reference, so the clone and the original
            // share one list. Changes through either are seen by both.
            return new ColumnInfo()
            {
                DisplayIndex = this.DisplayIndex,
                NameField = this.NameField,
                NameDataField = this.NameDataField,
                NameHeader = this.NameHeader,
                NameGroupHeader = this.NameGroupHeader,
                KeyGroupHeader = this.KeyGroupHeader,
                BoldGroupHeader = this.BoldGroupHeader,
                SizeMax = this.SizeMax,
                CaptionAlignment = this.CaptionAlignment,
                DataAlignment = this.DataAlignment,
                FormatStringGrid = this.FormatStringGrid,
                FixedCol = this.FixedCol,
                LastFixedCol = this.LastFixedCol,
                LastFieldOnPage = this.LastFieldOnPage,
                HasValues = this.HasValues,
                ValueList = this.ValueList,
                DataType = this.DataType,
                IsFieldCalculateInGroupHeader = this.IsFieldCalculateInGroupHeader,
                FormulaCalculateGroupHeader = this.FormulaCalculateGroupHeader,
                FormatStringCalculateGroupHeader = this.FormatStringCalculateGroupHeader,
                IsFieldCalculateInGroupFooter = this.IsFieldCalculateInGroupFooter,
                FormulaCalculateGroupFooter = this.FormulaCalculateGroupFooter,
                FormatStringCalculateGroupFooter = this.FormatStringCalculateGroupFooter,
                ColBold = ColBold,
                ColItalic = ColItalic,
                ColUnderline = ColUnderline,
                ColHideDuplicates = ColHideDuplicates,
                ColBorderColor = ColBorderColor,
                ColBorderStyleLeft = ColBorderStyleLeft,
                ColBorderStyleRight = ColBorderStyleRight,
                ColBackColor = ColBackColor,
                CanGrowData = this.CanGrowData,
                CanGrowHeader = this.CanGrowHeader,
                SpecificColProp = this.SpecificColProp,
            };
        }

        /// <summary>
        /// Füllt eine ColumnInfo mit Default-Werten für Leerspalten
        /// </summary>
        /// <param name="widthColumn">Width In Twips</param>
        /// <param name="index">the DisplayIndex</param>
        public void AddSpaceColumn(double widthColumn, int index, string nameSpaceField, int indexSpaceFields)
        {
            // Only the fields set here are reset. NameGroupHeader, KeyGroupHeader,
            // BoldGroupHeader, ValueList, DataType, ColBackColor and SpecificColProp keep whatever
            // they held before.
            CaptionAlignment = TextAlignEnum.Center;
            DataAlignment = TextAlignEnum.Center;
            FormatStringGrid = null;
            FixedCol = false;
            LastFixedCol = false;
            DisplayIndex = index;
            // The index is appended to make the name distinct per blank column. nameSpaceField
            // "Space" with index 3 gives "Space3".
            NameField = nameSpaceField + indexSpaceFields.ToString();
            // Empty strings rather than null, so code reading these names gets an empty value
            // instead of null.
            NameDataField = "";
            NameHeader = "";
            // The width comes from the parameter. The height already stored is kept.
            SizeMax = new SizeF((float)widthColumn, this.SizeMax.Height);
            // A blank column is always flagged as the last field on the page.
            LastFieldOnPage = true;
            // Flagged as holding no values, since it is not bound to a data field.
            HasValues = false;

            // Calculation in group header and footer is switched off and the formulas and formats
            // are cleared together, so no stale formula stays active.
            IsFieldCalculateInGroupHeader = false;
            FormulaCalculateGroupHeader = "";
            FormatStringCalculateGroupHeader = "";

            IsFieldCalculateInGroupFooter = false;
            FormulaCalculateGroupFooter = "";
            FormatStringCalculateGroupFooter = "";

            ColBold = false;
            ColItalic = false;
            ColUnderline = false;
            ColHideDuplicates = false;
            // Side borders are removed, so the blank column shows no vertical lines of its own.
            ColBorderStyleLeft = Border.StyleEnum.None;
            ColBorderStyleRight = Border.StyleEnum.None;
            ColBorderColor = "";
            // Both data and header may grow beyond one line, unlike the other flags which are
            // cleared.
            CanGrowData = true;
            CanGrowHeader = true;
        }
    }
}
