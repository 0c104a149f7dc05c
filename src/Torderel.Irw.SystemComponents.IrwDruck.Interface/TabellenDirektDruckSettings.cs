/*
 * Holds the user's choices for printing a table directly, as one object that XmlSerializer writes
 * and reads as attributes of a single root element and that views bind to through
 * INotifyPropertyChanged. Almost every public property has a backing field and a setter that does
 * nothing when given an equal value; otherwise the setter sets the dirty flag, stores the value
 * and raises PropertyChanged with a name given as a string. A few setters add rules: FontSize
 * clamps its value, the two logo flags exclude each other, and two flags also announce the derived
 * SpecificPagesIsEnabled. The parameterless constructor serves deserialization and the bool
 * constructor fills in program defaults through the setters. SetInternalFields turns paper,
 * orientation, margin and logo choices into internal page and width values, which stay as they
 * were at the last call until it is called again.
 */
using Torderel.Framework.SettingsModel;
using Torderel.Irw.SystemComponents.Reports.Interface;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
    /// <summary>
    /// User settings for direct table printing, stored as XML attributes. Every public setter that
    /// stores a new value sets IsDirty and raises PropertyChanged. Setting the same value again
    /// does neither.
    /// </summary>
    // No [XmlSerializerAssembly]: it names a serializer generated into this assembly when it is built, which this
    // build does not generate, so the XmlSerializer generates it when it is first used.
    [Serializable]
    [XmlRoot("tabellenDirektDruckSettings")]
    public class TabellenDirektDruckSettings : INotifyPropertyChanged, ISettings
    {
        #region Parameterdefinition

        /// <summary>
        /// Margin default is in millimetres, matching the page sizes in SetInternalFields.
        /// </summary>
        internal const int DEFAULTMARGIN = 10;
        /// <summary>
        /// Default font family, used both as the initializer of fontFamily and by the initialising
        /// constructor, so both ways of building an instance start with the same font.
        /// </summary>
        internal const string FONTFAMILY = "Arial";
        /// <summary>
        /// Default font size. It lies inside the 4 to 24 range that the FontSize setter enforces,
        /// so assigning it stores it unchanged.
        /// </summary>
        internal const float FONTSIZE = 8.0f;
        #endregion

        #region Interne Feldwerte

        /// <summary>
        /// Not public, so XmlSerializer neither writes nor reads it. It is 0 after construction or
        /// loading until SetInternalFields runs.
        /// </summary>
        internal float PageHeight { get; set; }
        /// <summary>
        /// Page width in millimetres, from which SetInternalFields subtracts the left and right
        /// margins to get WidthReport.
        /// </summary>
        internal float PageWidth { get; set; }
        /// <summary>
        /// Margins are not checked against the page width, so very wide margins give a negative
        /// printable width. For example, portrait A4 (210 wide) with 110 mm on each side gives 210
        /// - 220 - 0.3 = -10.3.
        /// </summary>
        internal float WidthReport { get; set; }
        /// <summary>
        /// Reflects the logo flags as they were at the last SetInternalFields call, not as they are
        /// now.
        /// </summary>
        internal bool HasLogo { get; set; }
        #endregion Interne Feldwerte

        #region properties

        #region Einstellungen->Gliederung

        /// <summary>
        /// False until the initialising constructor or deserialization assigns it through the
        /// setter.
        /// </summary>
        private bool repeatFixedColumns;

        /// <summary>
        /// XmlSerializer assigns attributes through the public setters. Loading a file whose value
        /// differs from the field's starting value therefore marks the instance dirty.
        /// </summary>
        [XmlAttribute("repeatFixedColumns")]
        public bool RepeatFixedColumns
        {
            get { return repeatFixedColumns; }
            set
            {
                // This equality check is what keeps a repeated assignment from raising an event or
                // marking the settings dirty.
                if (repeatFixedColumns != value)
                {
                    // The flag is set before the field changes and before handlers run, so a
                    // handler that reads IsDirty already sees true.
                    isDirty = true;
                    repeatFixedColumns = value;
                    // The name is a plain string, so renaming the property without changing this
                    // text leaves bindings without updates.
                    NotifyPropertyChanged("RepeatFixedColumns");
                }
            }
        }
        #endregion Einstellungen->Gliederung

        #region Einstellungen->Anpassungen

        private bool calcColumnsWidth;

        /// <summary>
        /// Turning this flag on does not on its own make SpecificPagesIsEnabled true;
        /// ReduceFontSize must also be on.
        /// </summary>
        [XmlAttribute("calcColumnsWidth")]
        public bool CalcColumnsWidth
        {
            get { return calcColumnsWidth; }
            set
            {
                if (calcColumnsWidth != value)
                {
                    isDirty = true;
                    calcColumnsWidth = value;
                    NotifyPropertyChanged("CalcColumnsWidth");
                    // SpecificPagesIsEnabled depends on this flag, so bound views are told to
                    // reread it.
                    NotifyPropertyChanged("SpecificPagesIsEnabled");
                }
            }
        }

        private bool canGrowHeaderColumnWidthList;

        /// <summary>
        /// Independent of CanGrowDataColumnWidthList; neither setter touches the other flag.
        /// </summary>
        [XmlAttribute("canGrowHeaderColumnWidthList")]
        public bool CanGrowHeaderColumnWidthList
        {
            get { return canGrowHeaderColumnWidthList; }
            set
            {
                if (canGrowHeaderColumnWidthList != value)
                {
                    isDirty = true;
                    canGrowHeaderColumnWidthList = value;
                    NotifyPropertyChanged("CanGrowHeaderColumnWidthList");
                }
            }
        }

        private bool canGrowDataColumnWidthList;

        [XmlAttribute("canGrowDataColumnWidthList")]
        public bool CanGrowDataColumnWidthList
        {
            get { return canGrowDataColumnWidthList; }
            set
            {
                if (canGrowDataColumnWidthList != value)
                {
                    isDirty = true;
                    canGrowDataColumnWidthList = value;
                    NotifyPropertyChanged("CanGrowDataColumnWidthList");
                }
            }
        }

        private bool doNotPrintEmptyColumns;

        [XmlAttribute("doNotPrintEmptyColumns")]
        public bool DoNotPrintEmptyColumns
        {
            get { return doNotPrintEmptyColumns; }
            set
            {
                if (doNotPrintEmptyColumns != value)
                {
                    isDirty = true;
                    doNotPrintEmptyColumns = value;
                    NotifyPropertyChanged("DoNotPrintEmptyColumns");
                }
            }
        }

        private bool doNotPrintEmptyLists;

        [XmlAttribute("doNotPrintEmptyLists")]
        public bool DoNotPrintEmptyLists
        {
            get { return doNotPrintEmptyLists; }
            set
            {
                if (doNotPrintEmptyLists != value)
                {
                    isDirty = true;
                    doNotPrintEmptyLists = value;
                    NotifyPropertyChanged("DoNotPrintEmptyLists");
                }
            }
        }

        private bool checkHeaderTextWidth;

        [XmlAttribute("checkHeaderTextWidth")]
        public bool CheckHeaderTextWidth
        {
            get { return checkHeaderTextWidth; }
            set
            {
                if (checkHeaderTextWidth != value)
                {
                    isDirty = true;
                    checkHeaderTextWidth = value;
                    NotifyPropertyChanged("CheckHeaderTextWidth");
                }
            }
        }

        /// <summary>
        /// No range check is made, so any int, including a negative one, is stored as given. The
        /// initialising constructor uses 0.
        /// </summary>
        private int pageBreakGroup;

        [XmlAttribute("pageBreakGroup")]
        public int PageBreakGroup
        {
            get { return pageBreakGroup; }
            set
            {
                if (pageBreakGroup != value)
                {
                    isDirty = true;
                    pageBreakGroup = value;
                    NotifyPropertyChanged("PageBreakGroup");
                }
            }
        }

        private bool reduceFontSize;

        [XmlAttribute("reduceFontSize")]
        public bool ReduceFontSize
        {
            get { return reduceFontSize; }
            set
            {
                if (reduceFontSize != value)
                {
                    isDirty = true;
                    reduceFontSize = value;
                    NotifyPropertyChanged("ReduceFontSize");
                    // This flag is the other input of SpecificPagesIsEnabled. For example, with
                    // CalcColumnsWidth already true, setting this to true changes
                    // SpecificPagesIsEnabled from false to true.
                    NotifyPropertyChanged("SpecificPagesIsEnabled");
                }
            }
        }

        /// <summary>
        /// Starts at 1 here and in the initialising constructor.
        /// </summary>
        private int specificPages = 1;

        /// <summary>
        /// Stored without a range check, so 0 or negative values are kept as given.
        /// </summary>
        [XmlAttribute("specificPages")]
        public int SpecificPages
        {
            get { return specificPages; }
            set
            {
                if (specificPages != value)
                {
                    isDirty = true;
                    specificPages = value;
                    NotifyPropertyChanged("SpecificPages");
                }
            }
        }

        private bool specificPagesIsEnabled;

        /// <summary>
        /// Derived from CalcColumnsWidth and ReduceFontSize and never serialized. Both of those
        /// setters raise a notification for this name so bindings refresh.
        /// </summary>
        [XmlIgnore]
        public bool SpecificPagesIsEnabled
        {
            get
            {
                // Both flags must be true. With the constructor defaults (CalcColumnsWidth true,
                // ReduceFontSize false) this returns false.
                if (CalcColumnsWidth && ReduceFontSize)
                { return true; }
                else
                { return false; }
            }
        }

        /// <summary>
        /// This is the lower limit used when FontSize is set. It is a public field and is not
        /// marked XmlIgnore.
        /// </summary>
        public float FontSizeMin = 4;

        private bool extraSpaceField;

        [XmlAttribute("extraSpaceField")]
        public bool ExtraSpaceField
        {
            get { return extraSpaceField; }
            set
            {
                if (extraSpaceField != value)
                {
                    isDirty = true;
                    extraSpaceField = value;
                    NotifyPropertyChanged("ExtraSpaceField");
                }
            }
        }
        #endregion Einstellungen->Anpassungen

        #region Einstellungen->Seitenformat

        private bool paperFormatDINA4;

        /// <summary>
        /// When false, SetInternalFields uses 297 x 420 instead of the A4 size; no other paper size
        /// can be chosen here.
        /// </summary>
        [XmlAttribute("paperFormatDINA4")]
        public bool PaperFormatDINA4
        {
            get { return paperFormatDINA4; }
            set
            {
                if (paperFormatDINA4 != value)
                {
                    isDirty = true;
                    paperFormatDINA4 = value;
                    NotifyPropertyChanged("PaperFormatDINA4");
                }
            }
        }
        #endregion Einstellungen->Seitenformat

        #region Einstellungen->Drucken

        private string printerName;

        [XmlAttribute("printerName")]
        public string PrinterName
        {
            get
            {
                // Null or empty reads back as "Standarddrucker". The XML therefore stores that
                // text even when nothing was chosen.
                if (string.IsNullOrEmpty(printerName))
                {
                    // This is the same text the initialising constructor assigns, so a null field
                    // and the chosen default read back the same way.
                    return "Standarddrucker";
                }
                return printerName;
            }
            set
            {
                // The comparison uses the raw field, not the getter. Assigning "Standarddrucker"
                // while the field is null therefore still counts as a change and marks the
                // settings dirty.
                if (printerName != value)
                {
                    isDirty = true;
                    printerName = value;
                    NotifyPropertyChanged("PrinterName");
                }
            }
        }

        /// <summary>
        /// Starts at 1 on both construction paths; no lower bound is checked when it is set.
        /// </summary>
        private int exemplare = 1;

        [XmlAttribute("exemplare")]
        public int Exemplare
        {
            get { return exemplare; }
            set
            {
                if (exemplare != value)
                {
                    isDirty = true;
                    exemplare = value;
                    // The name raised here is lowercase and does not match the property name
                    // Exemplare, so bindings on Exemplare do not pick up this change.
                    NotifyPropertyChanged("exemplare");
                }
            }
        }
        #endregion Einstellungen->Drucken

        #region Ausrichtung->Ausrichtung

        private bool paperFormatQuer;

        /// <summary>
        /// SetInternalFields reads this flag to swap page height and width.
        /// </summary>
        [XmlAttribute("paperFormatQuer")]
        public bool PaperFormatQuer
        {
            get { return paperFormatQuer; }
            set
            {
                if (paperFormatQuer != value)
                {
                    isDirty = true;
                    paperFormatQuer = value;
                    NotifyPropertyChanged("PaperFormatQuer");
                }
            }
        }
        #endregion Ausrichtung->Ausrichtung

        #region Ausrichtung->Linien

        private bool leseLinien;

        /// <summary>
        /// One of three separate line options; none of their setters changes the other two.
        /// </summary>
        [XmlAttribute("leseLinien")]
        public bool LeseLinien
        {
            get { return leseLinien; }
            set
            {
                if (leseLinien != value)
                {
                    isDirty = true;
                    leseLinien = value;
                    NotifyPropertyChanged("LeseLinien");
                }
            }
        }

        private bool zeilentrennLinien;

        [XmlAttribute("zeilentrennLinien")]
        public bool ZeilentrennLinien
        {
            get { return zeilentrennLinien; }
            set
            {
                if (zeilentrennLinien != value)
                {
                    isDirty = true;
                    zeilentrennLinien = value;
                    NotifyPropertyChanged("ZeilentrennLinien");
                }
            }
        }

        private bool spaltentrennLinien;

        [XmlAttribute("spaltentrennLinien")]
        public bool SpaltentrennLinien
        {
            get { return spaltentrennLinien; }
            set
            {
                if (spaltentrennLinien != value)
                {
                    isDirty = true;
                    spaltentrennLinien = value;
                    NotifyPropertyChanged("SpaltentrennLinien");
                }
            }
        }
        #endregion Ausrichtung->Linien

        #region Ausrichtung->Schriftart

        /// <summary>
        /// Accepts any string, including null or empty; nothing here checks that the font exists.
        /// </summary>
        private string fontFamily = FONTFAMILY;

        [XmlAttribute("fontFamily")]
        public string FontFamily
        {
            get { return fontFamily; }
            set
            {
                // String inequality in C# is ordinal and case sensitive, so changing only the
                // case, such as to "arial", counts as a change.
                if (fontFamily != value)
                {
                    isDirty = true;
                    fontFamily = value;
                    NotifyPropertyChanged("FontFamily");
                }
            }
        }

        private float fontSize = FONTSIZE;

        [XmlAttribute("fontSize")]
        public float FontSize
        {
            get { return fontSize; }
            set
            {
                // isDirty is set before clamping, and the clamped value is stored. For example, 2
                // becomes FontSizeMin (4) and 30 becomes 24. Setting 30 again compares 24 with 30,
                // so it marks the settings dirty a second time.
                if (fontSize != value)
                {
                    isDirty = true;
                    fontSize = value;
                    // The lower limit is read from FontSizeMin each time a size is assigned.
                    // Changing FontSizeMin affects later assignments only and does not clamp a
                    // size that is already stored.
                    if (fontSize < (FontSizeMin))
                    {
                        fontSize = FontSizeMin;
                    }
                    // The upper limit is fixed in code at 24 and cannot be configured.
                    if (fontSize > 24)
                    {
                        fontSize = 24;
                    }
                    // The notification is raised once, after clamping, so handlers read the final
                    // stored value.
                    NotifyPropertyChanged("FontSize");
                }
            }
        }
        #endregion Ausrichtung->Schriftart

        #region Ausrichtung->Seitenraender

        /// <summary>
        /// Margins are whole millimetres, starting at 0 on the deserialization path. Any int is
        /// accepted, and SetInternalFields subtracts only the left and right margins.
        /// </summary>
        private int topMargin;
        [XmlAttribute("topMargin")]
        public int TopMargin
        {
            get { return topMargin; }
            set
            {
                if (topMargin != value)
                {
                    isDirty = true;
                    topMargin = value;
                    NotifyPropertyChanged("TopMargin");
                }
            }
        }
        private int bottomMargin;
        [XmlAttribute("bottomMargin")]
        public int BottomMargin
        {
            get { return bottomMargin; }
            set
            {
                if (bottomMargin != value)
                {
                    isDirty = true;
                    bottomMargin = value;
                    NotifyPropertyChanged("BottomMargin");
                }
            }
        }
        private int leftMargin;
        [XmlAttribute("leftMargin")]
        public int LeftMargin
        {
            get { return leftMargin; }
            set
            {
                if (leftMargin != value)
                {
                    isDirty = true;
                    leftMargin = value;
                    NotifyPropertyChanged("LeftMargin");
                }
            }
        }
        private int rightMargin;
        [XmlAttribute("rightMargin")]
        public int RightMargin
        {
            get { return rightMargin; }
            set
            {
                if (rightMargin != value)
                {
                    isDirty = true;
                    rightMargin = value;
                    NotifyPropertyChanged("RightMargin");
                }
            }
        }
        #endregion Ausrichtung->Seitenraender

        #region Direktdruck->Exporttyp

        private JobTypes exportJobType;

        /// <summary>
        /// The enum is written to the XML attribute by member name, so renaming a JobTypes member
        /// changes what is read from and written to saved files.
        /// </summary>
        [XmlAttribute("exportJobType")]
        public JobTypes ExportJobType
        {
            get { return exportJobType; }
            set
            {
                if (exportJobType != value)
                {
                    isDirty = true;
                    exportJobType = value;
                    NotifyPropertyChanged("ExportJobType");
                }
            }
        }
        #endregion Direktdruck->Exporttyp

        #region Kopf/Fuss->Kopf

        private bool header;

        /// <summary>
        /// The setter changes only this switch and leaves the individual header element flags below
        /// as they are.
        /// </summary>
        [XmlAttribute("header")]
        public bool Header
        {
            get { return header; }
            set
            {
                if (header != value)
                {
                    isDirty = true;
                    header = value;
                    NotifyPropertyChanged("Header");
                }
            }
        }

        private bool programName;
        [XmlAttribute("programName")]
        public bool ProgramName
        {
            get { return programName; }
            set
            {
                if (programName != value)
                {
                    isDirty = true;
                    programName = value;
                    NotifyPropertyChanged("ProgramName");
                }
            }
        }
        private bool auswertungstitel;
        [XmlAttribute("auswertungstitel")]
        public bool Auswertungstitel
        {
            get { return auswertungstitel; }
            set
            {
                if (auswertungstitel != value)
                {
                    isDirty = true;
                    auswertungstitel = value;
                    NotifyPropertyChanged("Auswertungstitel");
                }
            }
        }
        private bool torderelLogo;
        [XmlAttribute("torderelLogo")]
        public bool TorderelLogo
        {
            get { return torderelLogo; }
            set
            {
                // Turning this logo off does not turn OtherLogo on, so both can end up false.
                // HasLogo is then false after the next SetInternalFields call.
                if (torderelLogo != value)
                {
                    isDirty = true;
                    torderelLogo = value;
                    NotifyPropertyChanged("TorderelLogo");
                    // Only one logo can be on. Switching this one on clears the other logo's
                    // backing field directly, so no PropertyChanged is raised for the cleared
                    // property.
                    if (torderelLogo) otherLogo = false;
                }
            }
        }
        private bool otherLogo;
        [XmlAttribute("otherLogo")]
        public bool OtherLogo
        {
            get { return otherLogo; }
            set
            {
                if (otherLogo != value)
                {
                    isDirty = true;
                    otherLogo = value;
                    NotifyPropertyChanged("OtherLogo");
                    // Mirror of TorderelLogo: switching this on clears torderelLogo without
                    // raising a notification for it.
                    if (otherLogo) torderelLogo = false;
                }
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null, and the setter accepts null.
        /// </summary>
        private string filenameOtherLogo = "";
        [XmlAttribute("filenameOtherLogo")]
        public string FilenameOtherLogo
        {
            get { return filenameOtherLogo; }
            set
            {
                if (filenameOtherLogo != value)
                {
                    isDirty = true;
                    filenameOtherLogo = value;
                    NotifyPropertyChanged("FilenameOtherLogo");
                }
            }
        }
        private bool ordnungsbegriff;
        [XmlAttribute("ordnungsbegriff")]
        public bool Ordnungsbegriff
        {
            get { return ordnungsbegriff; }
            set
            {
                if (ordnungsbegriff != value)
                {
                    isDirty = true;
                    ordnungsbegriff = value;
                    NotifyPropertyChanged("Ordnungsbegriff");
                }
            }
        }
        private bool bereich;
        [XmlAttribute("bereich")]
        public bool Bereich
        {
            get { return bereich; }
            set
            {
                if (bereich != value)
                {
                    isDirty = true;
                    bereich = value;
                    NotifyPropertyChanged("Bereich");
                }
            }
        }
        private bool date;
        /// <summary>
        /// A bool flag, not a date value. The initialising constructor turns it on while Time stays
        /// off.
        /// </summary>
        [XmlAttribute("date")]
        public bool Date
        {
            get { return date; }
            set
            {
                if (date != value)
                {
                    isDirty = true;
                    date = value;
                    NotifyPropertyChanged("Date");
                }
            }
        }
        private bool time;
        [XmlAttribute("time")]
        public bool Time
        {
            get { return time; }
            set
            {
                if (time != value)
                {
                    isDirty = true;
                    time = value;
                    NotifyPropertyChanged("Time");
                }
            }
        }
        private bool pageCountHeader;
        /// <summary>
        /// Separate from PageCountFooter. The initialising constructor turns this one off and the
        /// footer page count on.
        /// </summary>
        [XmlAttribute("pageCountHeader")]
        public bool PageCountHeader
        {
            get { return pageCountHeader; }
            set
            {
                if (pageCountHeader != value)
                {
                    isDirty = true;
                    pageCountHeader = value;
                    NotifyPropertyChanged("PageCountHeader");
                }
            }
        }
        #endregion Kopf/Fuss->Kopf

        #region Kopf/Fuss->Fuss

        private bool footer;
        [XmlAttribute("footer")]
        public bool Footer
        {
            get { return footer; }
            set
            {
                if (footer != value)
                {
                    isDirty = true;
                    footer = value;
                    NotifyPropertyChanged("Footer");
                }
            }
        }
        private bool pageCountFooter;
        [XmlAttribute("pageCountFooter")]
        public bool PageCountFooter
        {
            get { return pageCountFooter; }
            set
            {
                if (pageCountFooter != value)
                {
                    isDirty = true;
                    pageCountFooter = value;
                    NotifyPropertyChanged("PageCountFooter");
                }
            }
        }
        private bool userName;
        /// <summary>
        /// A bool flag, not a stored name.
        /// </summary>
        [XmlAttribute("userName")]
        public bool UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    isDirty = true;
                    userName = value;
                    NotifyPropertyChanged("UserName");
                }
            }
        }
        #endregion Kopf/Fuss->Fuss

        #region Nicht verwendete Elemente

        // Nicht mehr verwendet - erforderlich fuer die Migration

        #region Einstellungen->Seitenformat

        private int pdfExportGesamtDoku;

        /// <summary>
        /// Still a serialized attribute, so its value is written and read back with the others. The
        /// initialising constructor sets it to 0.
        /// </summary>
        [XmlAttribute("pdfExportGesamtDoku")]
        public int PdfExportGesamtDoku
        {
            get { return pdfExportGesamtDoku; }
            set
            {
                if (pdfExportGesamtDoku != value)
                {
                    isDirty = true;
                    pdfExportGesamtDoku = value;
                    NotifyPropertyChanged("PdfExportGesamtDoku");
                }
            }
        }
        #endregion Einstellungen->Seitenformat

        #region Einstellungen->Drucken

        private int pdfParamSetID;

        /// <summary>
        /// Same pattern as the other settings; its value is saved and loaded but not read anywhere
        /// in this class.
        /// </summary>
        [XmlAttribute("pdfParamSetID")]
        public int PdfParamSetID
        {
            get { return pdfParamSetID; }
            set
            {
                if (pdfParamSetID != value)
                {
                    isDirty = true;
                    pdfParamSetID = value;
                    NotifyPropertyChanged("PdfParamSetID");
                }
            }
        }

        private string pdfParamSetName;

        /// <summary>
        /// Null until something assigns it. The initialising constructor sets a fixed driver name.
        /// </summary>
        [XmlAttribute("pdfParamSetName")]
        public string PdfParamSetName
        {
            get { return pdfParamSetName; }
            set
            {
                if (pdfParamSetName != value)
                {
                    isDirty = true;
                    pdfParamSetName = value;
                    NotifyPropertyChanged("PdfParamSetName");
                }
            }
        }
        #endregion Einstellungen->Drucken

        #endregion Nicht verwendete Elemente

        #endregion properties

        #region Initialisierung

        /// <summary>
        /// Used by XmlSerializer. Fields keep their declared defaults: Arial, size 8, one copy,
        /// SpecificPages 1. Margins are 0 and all flags are false.
        /// </summary>
        public TabellenDirektDruckSettings() { }

        /// <summary>
        /// The argument is not read. Defaults are assigned through the setters, so a new instance
        /// starts with IsDirty true.
        /// </summary>
        public TabellenDirektDruckSettings(bool InitPrgStandards)
        {
            #region Einstellungen->Seitenformat

            // No handler can have subscribed while a constructor runs, so these setters only store
            // values and set IsDirty. SpecificPages already starts at 1 and PageBreakGroup at 0,
            // so these two lines change nothing. PaperFormatDINA4 = true is a real change and
            // marks the settings dirty.
            SpecificPages = 1;
            PageBreakGroup = 0;
            PaperFormatDINA4 = true;
            #endregion Einstellungen->Seitenformat

            #region Einstellungen->Drucken

            PaperFormatQuer = true;
            // The field is null here, so this stores the text and marks the settings dirty, even
            // though the getter already returned the same text.
            PrinterName = "Standarddrucker";
            // Equal to the field's starting value, so this line has no effect; the same holds for
            // the two zero assignments that follow.
            Exemplare = 1;
            PdfExportGesamtDoku = 0;
            PdfParamSetID = 0;
            PdfParamSetName = "SkyPDF Pro Driver (*.pdf)";
            // This raises a SpecificPagesIsEnabled notification, which has no subscriber yet.
            // ReduceFontSize = false below equals the field's starting value and changes nothing.
            CalcColumnsWidth = true;
            CanGrowHeaderColumnWidthList = true;
            CanGrowDataColumnWidthList = true;
            // False is already the starting value, so this and the next line change nothing.
            DoNotPrintEmptyColumns = false;
            DoNotPrintEmptyLists = false;
            CheckHeaderTextWidth = true;
            ExtraSpaceField = true;
            LeseLinien = true;
            SpaltentrennLinien = false;
            ZeilentrennLinien = false;
            // Both font values equal their initializers, so these two lines neither change nor
            // clamp anything.
            FontFamily = FONTFAMILY;
            FontSize = FONTSIZE;
            RepeatFixedColumns = true;
            ReduceFontSize = false;

            // Each margin moves from 0 to 10, so each assignment is a change. Together with A4
            // landscape set above, these are the defaults SetInternalFields works from.
            TopMargin = DEFAULTMARGIN;
            BottomMargin = DEFAULTMARGIN;
            LeftMargin = DEFAULTMARGIN;
            RightMargin = DEFAULTMARGIN;

            // This is assigned to the field, so no ExportJobType notification is raised.
            exportJobType = JobTypes.DirectPrint;
            #endregion Einstellungen->Drucken

            #region Kopf/Fuss->Kopf

            // All header flags start false, so each true assignment here is a change and each
            // false one has no effect.
            Header = true;
            ProgramName = true;
            Auswertungstitel = true;
            // TorderelLogo is set before OtherLogo, and OtherLogo = false does not clear it, so
            // the Torderel logo stays on.
            TorderelLogo = true;
            OtherLogo = false;
            // Equal to the initializer, so this line has no effect.
            FilenameOtherLogo = "";
            Ordnungsbegriff = true;
            Bereich = true;
            Date = true;
            Time = false;
            PageCountHeader = false;
            #endregion

            #region Kopf/Fuss->Fuss

            // Footer, footer page count and user name all change from false to true.
            Footer = true;
            PageCountFooter = true;
            UserName = true;
            #endregion
        }
        #endregion Initialisierung

        /// <summary>
        /// Recomputes page size, printable width and the logo flag from the saved settings. It must
        /// run again after paper, orientation, margins or logo change, because none of these
        /// setters updates the derived values.
        /// </summary>
        public void SetInternalFields()
        {
            #region Pagegroesse
            // Sizes are in millimetres: DIN A4 is 210 x 297, otherwise 297 x 420. Landscape swaps
            // height and width.
            if (PaperFormatDINA4)
            {
                // For example, A4 portrait gives height 297 and width 210, and A4 landscape gives
                // height 210 and width 297.
                if (PaperFormatQuer)
                {
                    PageHeight = (float)210;
                    PageWidth = (float)297;
                }
                else
                {
                    PageHeight = (float)297;
                    PageWidth = (float)210;
                }
            }
            else
            {
                // Any setting other than A4 lands here. Landscape gives height 297 and width 420.
                if (PaperFormatQuer)
                {
                    PageHeight = (float)297;
                    PageWidth = (float)420;
                }
                else
                {
                    PageHeight = (float)420;
                    PageWidth = (float)297;
                }
            }

            #endregion

            #region Breiten
            // For example, A4 landscape with 10 mm margins gives 297 - 10 - 10 - 0.3 = 276.7.
            WidthReport = PageWidth - LeftMargin - RightMargin - (float)0.3;

            // HasLogo is true when either logo is selected, regardless of whether a logo file name
            // is set.
            if (TorderelLogo || OtherLogo)
            {
                HasLogo = true;
            }
            else
            {
                // Both branches assign HasLogo, so calling again after both logos are switched off
                // clears a value that was true before.
                HasLogo = false;
            }
            #endregion Breiten
        }

        #region ISettings
        /// <summary>
        /// Null until a handler subscribes; NotifyPropertyChanged checks for that before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, so derived classes can raise notifications with their own names. With no
        /// subscriber it does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                // Raised with this instance as sender and with the name exactly as passed; nothing
                // checks that the name matches a real property.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Cleared only through the IsDirty setter. Nothing in this class resets it after saving.
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// XmlIgnore keeps the flag out of the saved XML, so after loading it shows only whether
        /// setters changed values during loading.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty
        {
            get { return isDirty; }
            // Unlike the other setters, this one raises no PropertyChanged and does not compare
            // the old and new values.
            set { isDirty = value; }
        }

        /// <summary>
        /// Nothing has to be prepared before saving. Every value is already held in a serialized
        /// property.
        /// </summary>
        public void PrepareSaving() { }

        #endregion ISettings

    }
}
