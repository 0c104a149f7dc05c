namespace Torderel.Irw.SystemComponents.Reports.Engines.Crystal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using Torderel.Framework.Dataelements;
    using Torderel.Framework.SparkLines;
    using Torderel.Framework.Windows.Controls;
    using Torderel.Irw.SystemComponents.Reports.Kernel;
    using interop.adodb.dll;

    /// <summary>
    /// Provides a fake ADO recordset to feed data into a Crystal Report.
    /// </summary>
    [ComVisible(true)]
    public class RecordsetDataObject : interop.adodb.dll.Recordset, _Recordset, Recordset21, Recordset20, Recordset15, _ADO, RecordsetEvents_Event, Fields, Fields20, Fields15, _Collection, IEnumerable
    {
        /// <summary>
        /// Hold Information about the Formating, depending on Property.
        /// </summary>
        internal class AufbInfos
        {
            #region Variables
            /// <summary>
            /// Format-String that is used to display a number.
            /// </summary>
            public string FormatString;
            /// <summary>
            /// Flag that shows if a date should be created from a int.
            /// </summary>
            public bool DateAsInt;
            #endregion
        }

        #region Private-Variables

        /// <summary>
        /// Wird im Konstruktor abhängig vom Design gesetzt und gibt an, wie viele Felder je Property geliefert werden.
        /// </summary>
        private short multiplikatorFeld;

        /// <summary>
        /// Wird vom Design bestimmt und gibt den Startindex des Feldtyps für die Felder des Recordsets an.
        /// </summary>
        private short startIndex;

        private string parDesignMode;

        private Dictionary<PropertyDescriptor, AufbInfos> m_AufbInfos;

        #endregion

        private PropertyDescriptorCollection m_PropColl = null; /// Kollektion der Spalten- bzw. Propertydaten des Dataobjektes


        private System.Drawing.Printing.PrinterSettings m_prnset9;

        private System.Drawing.Graphics m_grprinter9;

        private string m_currentPrinterName;

        #region Properties

        private BindingListCache bindingListCache;

        #endregion


        /// <summary>
        /// Constructor of the RecordsetDataObject
        /// </summary>
        /// <param name="parDesignMode">
        /// The parameter with the parameter design mode
        /// </param>
        /// <param name="bindingList"></param>
        /// <param name="currentPrinterName"></param>
        /// <param name="cultureInfo"></param>
        public RecordsetDataObject(IBindingList bindingList, string parDesignMode, string currentPrinterName, CultureInfo cultureInfo)
        {
            m_currentPrinterName = currentPrinterName;
            m_cultureInfo = cultureInfo;
            bindingListCache = new BindingListCache(bindingList);


            this.parDesignMode = parDesignMode;

            m_AufbInfos = new Dictionary<PropertyDescriptor, AufbInfos>();
            // The design mode fixes how many fields each property exposes and at which field type
            // numbering starts. Both feed the index arithmetic in the indexer and in Count. Any
            // mode not listed here gets -9 for both.
            if (this.parDesignMode == "3")
            {
                this.multiplikatorFeld = 2;
                this.startIndex = 2;
            }
            else if (this.parDesignMode == "2203" || this.parDesignMode == "2200")
            {
                this.multiplikatorFeld = 1;
                this.startIndex = 4;
            }
            else if (this.parDesignMode == "1" || this.parDesignMode == "0")
            {
                this.multiplikatorFeld = 2;
                this.startIndex = 0;
            }
            else if (this.parDesignMode == "5")
            {
                this.multiplikatorFeld = 1;
                this.startIndex = 0;
            }
            else
            {
                // A multiplier of -9 makes Count negative and turns the division and modulo in the
                // numeric indexer into nonsense field types.
                this.multiplikatorFeld = -9;
                this.startIndex = -9;
            }
        }

        #region Interface implementations

        #region Recordset
        /// <summary>
        /// Gibt die aktuelle Seite eines Recordsets an. 
        /// Wird nicht unterstützt; es wird ein Fehler gemeldet.
        /// </summary>
        public PositionEnum_Param AbsolutePage
        {
            get { Helper.ReportError(); return default(PositionEnum_Param); }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt den Ordnungsindex des aktuellen Elements im Recordset-Objekt an.
        /// Wird nicht unterstützt; es wird ein Fehler gemeldet.
        /// </summary>
        public PositionEnum_Param AbsolutePosition
        {
            get { Helper.ReportError(); return default(PositionEnum_Param); }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt den Befehl zurück, der die Erstellung des aktuellen Recordsets definiert hat
        /// </summary>
        public object ActiveCommand
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Wird für die Herstellung der Verbindung zu einer Datenquelle genutzt.
        /// 
        /// Dieses Dummy Objekt zeigt ("dummy") auf eine nicht vorhandene Datenbankverbindung. Die Daten
        /// kommen dann aus der Datenquelle. Es findet keine Datenbankabfage statt.
        /// </summary>
        public Object ActiveConnection
        {
            get { return "dummy"; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Erstellt einen Datensatz für die Bearbeitung.
        /// </summary>
        public void AddNew(Object FieldList, Object Values)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Gibt an, ob die aktuell definierte Schnittstelle BOF (das erste Element geht hier einer Liste vorraus) ist.
        /// </summary>
        public bool BOF
        {
            get
            {
                return bindingListCache.IsBOF;
            }
        }

        /// <summary>
        /// Gibt einen Datensatz eindeutig identifizieren.
        /// </summary>
        public object Bookmark
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt die Anzahl der Datensätze an, die im lokalen Cache begrenzt sind
        /// </summary>
        public int CacheSize
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Bricht die neuen Datensätze entfernen, ohne sie auf die zu Datenbanken speichern.
        /// </summary>
        public void Cancel()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Bricht einen ausstehenden Batch Aktualisierungen
        /// </summary>
        /// <param name="AffectRecords">
        /// Gibt die Datensätze an, welche Aufträge storniert werden
        /// </param>
        public void CancelBatch(AffectEnum AffectRecords)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Bricht ausstehende Updates eines vorhandenen Datensatzes.
        /// </summary>
        public void CancelUpdate()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Wird nicht unterstützt; meldet einen Fehler und liefert ein leeres Recordset.
        /// </summary>
        /// <param name="LockType"></param>
        /// <returns></returns>
        public interop.adodb.dll.Recordset Clone(LockTypeEnum LockType)
        {
            Helper.ReportError();
            interop.adodb.dll.Recordset rec = new RecordsetClass();
            return rec;
        }

        /// <summary>
        /// Schließt ein offenes Recordset und alle abhängigen Objekte.
        /// </summary>
        public void Close()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Gibt eine Bewertung der Rangreihenfolge von zwei Lesezeichen zurück.
        /// </summary>
        /// <param name="Bookmark1"></param>
        /// <param name="Bookmark2"></param>
        /// <returns></returns>
        public CompareEnum CompareBookmarks(object Bookmark1, object Bookmark2)
        {
            Helper.ReportError();
            return CompareEnum.adCompareLessThan;
        }

        /// <summary>
        /// Gibt oder legt den Ort der Cursor-Service fest.
        /// </summary>
        public CursorLocationEnum CursorLocation
        {
            get { Helper.ReportError(); return default(CursorLocationEnum); }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt die Art des Cursors für die Datensatzgruppe zurück oder festlegen.
        /// </summary>
        public CursorTypeEnum CursorType
        {
            get { Helper.ReportError(); return CursorTypeEnum.adOpenForwardOnly; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt ein Hierarchie-Recordset mit einem Element zurück oder legt es fest, interessant für das Data Binding.
        /// </summary>
        public string DataMember
        {
            get { Helper.ReportError(); return ""; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt ein Element zurück, dass die Grundlage für das aktuelle Recordset ist.
        /// Interessant beim Data binding.
        /// </summary>
        public object DataSource
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Löscht den Datensatz im Recordset-Objekt
        /// </summary>
        /// <param name="AffectRecords">
        /// Gibt die Datensätze an, welche Aufträge storniert werden
        /// </param>
        public void Delete(AffectEnum AffectRecords)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Gibt an, ob der Proxy EOF-Flag (das letzte Element liegt im Recordset).
        /// </summary>
        public bool EOF
        {
            get
            {
                // "3End" is set only by MoveNext in design mode "3". It ends the recordset after a
                // single row.
                if (parDesignMode == "3End")
                {
                    return true;
                }

                // Reaching the end releases the cached printer settings and measurement graphics.
                // The next spark line rendered after that creates them again.
                if (bindingListCache.IsEOF)
                {
                    m_prnset9 = null;
                    if (m_grprinter9 != null)
                    {
                        m_grprinter9.Dispose();
                        m_grprinter9 = null;
                    }

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gibt den aktuellen Modus zuletzt bearbeiteten des Datensatzes
        /// </summary>
        public EditModeEnum EditMode
        {
            get { Helper.ReportError(); return EditModeEnum.adEditNone; }
        }

        /// <summary>
        /// Gibt einen Proxy zum Zugriff auf alle Spalten im Recordset
        /// Dazu wird explizit das Fields-Objekt zurückgegeben. Für den CrystalReport ist der Unterschied zwischen Recordset und Fields
        /// nicht nachvollziehbar. 
        /// </summary>
        public Fields Fields
        {
            get { return this; }
        }

        /// <summary>
        /// Gibt einen Wert zurück, der Steuerelementen Menge Datensätze zugänglich hat einen Filter für.
        /// </summary>
        public object Filter
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Durchsucht ein Datensatz, der eine Bedingung erfüllt
        /// </summary>
        /// <param name="Criteria"></param>
        /// <param name="SkipRecords"></param>
        /// <param name="SearchDirection"></param>
        /// <param name="Start"></param>
        public void Find(string Criteria, int SkipRecords, SearchDirectionEnum SearchDirection, object Start)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Ruft Datensätze in ein zweidimensionales Array
        /// </summary>
        /// <param name="Rows">Anzahl der abzurufenden Datensätze </param>
        /// <param name="Start">Aktueller Cursor Ort (kann Lesezeichen sein oder enums) </param>
        /// <param name="Fields">optional das zweidimensionale Array, alle Zeilen aufnehmen, ausgewählte Reihenfolge</param>
        /// <returns>Gibt ein zweidimensionales Array mit bis Zeilen Daten abgerufen.</returns>
        public object GetRows(int Rows, object Start, object Fields)
        {
            Helper.ReportError();
            return 0;
        }

        /// <summary>
        /// Liefert den Datensatz als eine Zeichenfolge, die Methode wird von der Crystal Report Engine eigentlich nicht benötigt
        /// </summary>
        /// <param name="StringFormat">Fomat des Zeichenfolge</param>
        /// <param name="NumRows">Anzahl der abzurufenden Datensätze</param>
        /// <param name="ColumnDelimeter">Spalten-Trennzeichen</param>
        /// <param name="RowDelimeter">Datensatz Trennzeichen</param>
        /// <param name="NullExpr">Wird anstelle von Nullwerten festgelegt</param>
        /// <returns>Gibt die Datensätze im Recordset Objekt als Zeichenfolge</returns>
        public string GetString(StringFormatEnum StringFormat, int NumRows, string ColumnDelimeter, string RowDelimeter, string NullExpr)
        {
            Helper.ReportError();
            return "";
        }

        /// <summary>
        /// Gibt oder legt den Namen des Indexes des sortierten Recordsets zurück
        /// </summary>
        public string Index
        {
            get { Helper.ReportError(); return ""; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt den Typ der Sperren für die Datensätze, die beim Editieren auftreten, oder stellt sie ein.
        /// </summary>
        public LockTypeEnum LockType
        {
            get { Helper.ReportError(); return default(LockTypeEnum); }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt zurück, oder legt fest, welche Datensätze dem Server beim Aktualisieren zurückgesendet werden sollen.
        /// </summary>
        public MarshalOptionsEnum MarshalOptions
        {
            get { Helper.ReportError(); return MarshalOptionsEnum.adMarshalAll; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt die Anzahl der Datensätze, die in einer Abfrage zurückgegeben sollten zurück oder legt sie fest.
        /// </summary>
        public int MaxRecords
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Bewegt den aktuellen Eintrag ausgehend von der Stelle, wo der der Cursor steht.
        /// </summary>
        /// <param name="NumRecords">
        /// Gibt die Anzahl der Einträge an, um welche der aktuelle Eintrag verschoben werden soll (positiver Wert = vorwärts, negativer Wert = rückwärts).
        /// </param>
        /// <param name="Start">
        /// Aktueller Cursor Position (kann Lesezeichen sein oder enums)
        /// </param>
        public void Move(int NumRecords, object Start)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Bewegt zum ersten Eintrag im Recordset.
        /// </summary>
        public void MoveFirst()
        {
            bindingListCache.MoveFirst();
        }

        /// <summary>
        /// Bewegt zum letzen Eintrag im Recordset.
        /// </summary>
        public void MoveLast()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Bewegt zum nächsten Eintrag im Recordset.
        /// </summary>
        public void MoveNext()
        {
            bindingListCache.MoveNext();
            // Design mode "3" delivers exactly one row. After the first MoveNext the mode becomes
            // "3End", and EOF then reports true no matter how many rows the list holds.
            if (parDesignMode == "3")
            {
                parDesignMode = "3End";
            }
        }

        /// <summary>
        /// Bewegt zum vorhergehenden Eintrag im Recordset.
        /// </summary>
        public void MovePrevious()
        {
            bindingListCache.MovePrevious();
        }

        /// <summary>
        /// Liefert Ergebnisse aus einem stapelweise ausgeführten SQL-Befehl. IsDummyObject
        /// </summary>
        /// <param name="RecordsAffected"></param>
        /// <returns></returns>
        public interop.adodb.dll.Recordset NextRecordset(out Object RecordsAffected)
        {
            Helper.ReportError();

            interop.adodb.dll.Recordset rec = new RecordsetClass();
            RecordsAffected = 0;

            return rec;
        }

        /// <summary>
        /// Öffnet ein ein Recordset
        /// </summary>
        /// <param name="Source">IsDummyObject</param>
        /// <param name="ActiveConnection">IsDummyObject</param>
        /// <param name="CursorType">IsDummyObject</param>
        /// <param name="LockType">IsDummyObject</param>
        /// <param name="Options">IsDummyObject</param>
        public void Open(Object Source, Object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Gibt die Anzahl der Seiten des Datensatz-Objektes zurück.
        /// </summary>
        public int PageCount
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Gibt die Anzahl der Datensätze zurück, die eine Page repräsentieren.
        /// </summary>
        public int PageSize
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt die Eigenschaften der Datensatzgruppe zurück
        /// </summary>
        public Properties Properties
        {
            get { Helper.ReportError(); Properties pr = null; return pr; }
        }

        /// <summary>
        /// Gibt die Anzahl der Datensätze im Recordset zurück.
        /// </summary>
        public int RecordCount
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Erneutes Ausführung der Originalabfrage
        /// </summary>
        public void Requery(int Options)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Synchronisiert den sichtbaren Datensatz in Recordset-Objekt mit der Datenbank
        /// </summary>
        /// <param name="AffectRecords">
        /// Gibt die Datensätze an, welche Aktualisiert werden
        /// </param>
        /// <param name="ResyncValues">IsDummyObject</param>
        public void Resync(AffectEnum AffectRecords, ResyncEnum ResyncValues)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Speichert das aktuelle Recordset in einer Datei
        /// </summary>
        /// <param name="Destination">IsDummyObject</param>
        /// <param name="PersistFormat">IsDummyObject</param>
        public void Save(Object Destination, PersistFormatEnum PersistFormat)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Sucht in einem Datensatz den Eintrag, der den Anforderungen entspricht und verschiebt den aktuellen Eintrag.
        /// </summary>
        /// <param name="KeyValues">
        /// Ein Array von Werten, die genutzt werden, um den Indexschlüssel des ersten markierten Datensatzes zu identifizieren.
        /// </param>
        /// <param name="SeekOption">
        /// Gibt die Operande in der Vergleich zwischen Indexspalten und Werte im Array, die KeyValues parameter.
        /// </param>
        public void Seek(Object KeyValues, SeekEnum SeekOption)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Gibt eine String-Zeichenfolge mit Namen von einem oder mehreren Feldern in dem Recordset-Objekt zurück,
        /// welche als Hauptschlüssel für das Sortieren dienen sollen. 
        /// </summary>
        public string Sort
        {
            get { Helper.ReportError(); return ""; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Gibt die Datenquelle für das Recordset zurück oder legt sie fest.
        /// </summary>
        public object Source
        {
            get { Helper.ReportError(); return 0; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Zeigt den Stand des Recordsets an.
        /// </summary>
        public int State
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Indicates the status of a record with respect to batch updates or other bulk operations
        /// </summary>
        public int Status
        {
            get { Helper.ReportError(); return 0; }
        }

        /// <summary>
        /// Bestimmt, ob ein anderer Datensatz des Datengattung der Änderung in einem Datensatz widerspiegelt.
        /// </summary>
        public bool StayInSync
        {
            get { Helper.ReportError(); return false; }
            set { Helper.ReportError(); }
        }

        /// <summary>
        /// Ermittelt, ob das gegebene Objekt die angegebenen Cursor-Optionen unterstützt.
        /// </summary>
        public bool Supports(CursorOptionEnum CursorOptions)
        {
            Helper.ReportError();
            return false;
        }

        /// <summary>
        /// Speichert Änderungen am aktuellen Datensatz.
        /// </summary>
        /// <param name="Fields">IsDummyObject</param>
        /// <param name="Values">IsDummyObject</param>
        public void Update(object Fields, object Values)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Synchronisiert alle Puffer Änderungen an Datensätze auf sie zu Anbieter einzureichen.
        /// </summary>
        /// <param name="AffectRecords">Gibt die Datensätze an, welche Aufträge synchronisiert</param>
        public void UpdateBatch(AffectEnum AffectRecords)
        {
            Helper.ReportError();
        }

        #endregion

        #region _Recordset
        /// <summary>
        /// Erstellt den exakten Duplikat des Datensatz
        /// </summary>
        /// <returns></returns>
        public interop.adodb.dll.Recordset _xClone()
        {
            Helper.ReportError();

            interop.adodb.dll.Recordset rec = new RecordsetClass();
            return rec;
        }

        /// <summary>
        /// Aktualisiert geöffnete Recordsets vom Bodenstand der Daten
        /// </summary>
        /// <param name="AffectRecords">
        /// Gibt die Datensätze an, welche Aktualisiert werden
        /// </param>
        public void _xResync(AffectEnum AffectRecords)
        {
            Helper.ReportError();
        }


        /// <summary>
        /// Speichert das aktuelle Recordset in einer Datei.
        /// </summary>
        /// <param name="FileName">IsDummyObject</param>
        /// <param name="PersistFormat">IsDummyObject</param>
        public void _xSave(string FileName, PersistFormatEnum PersistFormat)
        {
            Helper.ReportError();
        }

        #endregion

        #region _Recordset21
        /// <summary>
        /// Gibt die user-defined list of parameter values zurück. 
        /// Liefert eine Variant, die ein schreibgeschütztes definiert werten Recordsets nach userdefined index frame
        /// </summary>
        public object get_Collect(object Index)
        {
            Helper.ReportError();
            return 0;
        }

        /// <summary>
        /// Setzt das ActiveConnection-Object einem gültigen Connection-Objekt
        /// </summary>
        public void let_ActiveConnection(object pvar)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Legt die Datenquelle für ein Recordset-Objekt fest ein.
        /// </summary>
        public void let_Source(string pvSource)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Liefert den User-defined Bookmark und legt sie dem Datensatz mit dem aktuellen Indexfeld.
        /// </summary>
        public void set_Collect(object Index, object pvar)
        {
            Helper.ReportError();
        }
        #endregion

        #region RecordsetEvents_Event
        /// <summary>
        /// Die werden ausgelöst, wenn alle Datensätze in einer aktuellen RecordsetObject gelesen werden.
        /// </summary>
        public event RecordsetEvents_EndOfRecordsetEventHandler EndOfRecordset;

        /// <summary>
        /// Die werden ausgelöst, wenn einige ausgelöst, wenn alle Datensätze in einer asynchronen Vorgang abgerufen wurden.
        /// </summary>
        public event RecordsetEvents_FetchCompleteEventHandler FetchComplete;


        /// <summary>
        /// Dies wird während eines Recordset-zu-Objekt-Vorgang nach einer asynchronen Aktion zurückgegeben ausgelöst.
        /// </summary>
        public event RecordsetEvents_FetchProgressEventHandler FetchProgress;

        /// <summary>
        /// Dies wird ausgelöst, nachdem die Werte für ein oder mehrere Felder im Recordsets geändert wird
        /// </summary>
        public event RecordsetEvents_FieldChangeCompleteEventHandler FieldChangeComplete;

        /// <summary>
        /// Die wird ausgelöst, wenn die aktuelle Position im Recordset bereit geändert wurde.
        /// </summary>
        public event RecordsetEvents_MoveCompleteEventHandler MoveComplete;


        /// <summary>
        /// Dies wird ausgelöst, nachdem sich ein oder mehrere Aufzeichnungen geändert hat.
        /// </summary>
        public event RecordsetEvents_RecordChangeCompleteEventHandler RecordChangeComplete;

        /// <summary>
        /// The wird nach einer Operation, die die Datensatzgruppe ändert ausgelöst
        /// </summary>
        public event RecordsetEvents_RecordsetChangeCompleteEventHandler RecordsetChangeComplete;

        /// <summary>
        /// Die wird aufgerufen, bevor sich ein Wert ändert auf einen aktuellen Datensatz
        /// </summary>
        public event RecordsetEvents_WillChangeFieldEventHandler WillChangeField;

        /// <summary>
        /// Dies wird ausgelöst, bevor sich ein Datensatz ändert
        /// </summary>
        public event RecordsetEvents_WillChangeRecordEventHandler WillChangeRecord;


        /// <summary>
        /// Die wird aufgerufen, bevor eine Bearbeitungsvorgang aufgetreten ist. Der Auftrag kann abgebrochen werden 
        /// (adStatusCancel), wenn die Bearbeitung bestätigt wird, wird WillChangeRecordset ausgelöst, andernfalls
        /// gibt es die Bestätigung, wenn die Datensätze gerade bestätigt werden
        /// </summary>
        public event RecordsetEvents_WillChangeRecordsetEventHandler WillChangeRecordset;

        /// <summary>
        /// Die werden ausgelöst, bevor sich die aktuelle Position im Recordset ändert
        /// </summary>
        public event RecordsetEvents_WillMoveEventHandler WillMove;


        #endregion

        #region Dummy - Überschreibungen
        /// <summary>
        /// Interface Fields - Table Methode
        /// Enthält Informationen über alle Fields Auflistung 
        /// </summary>
        public int Count
        {
            get
            {
                SetProperties();
                // With no list item type found, m_PropColl stays null and this throws. For an
                // unknown design mode the multiplier is -9, so the count comes out negative.
                return m_PropColl.Count * multiplikatorFeld;
                //m_PropColl - die Anzahl der Properties der einzelnen Datensätze - ergibt mir die Anzahl der Spalten,
                //     multipliziert mit dem Faktor des Designs, da wir für jede Spalte mehrere Parameter liefern können
            }
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// Liefert das Feld zum angegebenen Index bzw. Namen.
        /// </summary>
        public interop.adodb.dll.Field this[object Index]
        {
            get
            {
                try
                {
                    this.SetProperties(); //Properties von dem Recordset holen

                    string StringIndex = Index as string;
                    if (StringIndex != null)
                    {
                        string tempString = StringIndex;
                        int netoFormatTyp = 0;
                        // The suffix picks the field type that is added to startIndex: none = 0,
                        // _Format = 1, _DEID = 2, _DisplayName = 3. These numbers must match the
                        // typ cases in GetValue.
                        if (StringIndex.EndsWith("_Format"))
                        {
                            // Replace removes every occurrence of the suffix, not only the
                            // trailing one. A property name that itself contains "_Format" would
                            // then not be found.
                            netoFormatTyp = 1;
                            tempString = StringIndex.Replace("_Format", "");
                        }
                        else if (StringIndex.EndsWith("_DEID"))
                        {
                            netoFormatTyp = 2;
                            tempString = StringIndex.Replace("_DEID", "");
                        }
                        else if (StringIndex.EndsWith("_DisplayName"))
                        {
                            netoFormatTyp = 3;
                            tempString = StringIndex.Replace("_DisplayName", "");
                        }
                        else if (StringIndex.EndsWith("_Format_Col") && StringIndex.StartsWith("Col"))
                        {
                            netoFormatTyp = 4;
                            string i = StringIndex.Replace("_Format_Col", "");
                            tempString = i.Replace("Col", "");
                            // A non-numeric n throws here, and a position past the end of the
                            // property collection throws on the next line. The outer catch traces
                            // both and returns null.
                            int col = System.Convert.ToInt32(tempString);

                            PropertyDescriptor pp = this.m_PropColl[col];

                            FieldDataObject fldo = new FieldDataObject(pp, this.startIndex + netoFormatTyp, col, this);
                            return fldo;
                        }

                        // The position counter passed to FieldDataObject is the property's
                        // position in m_PropColl. A name that matches no property returns null.
                        int zaehler = 0;
                        foreach (PropertyDescriptor currentpd in this.m_PropColl)
                        {
                            if (currentpd.Name == tempString)
                            {
                                FieldDataObject fldo = new FieldDataObject(currentpd, this.startIndex + netoFormatTyp, zaehler, this);
                                return fldo;
                            }
                            zaehler = zaehler + 1;
                        }

                        return null;
                    }
                    else
                    {
                        // Numeric indexes map multiplikatorFeld consecutive fields onto one
                        // property. With multiplikatorFeld 2 and startIndex 0, index 5 gives
                        // property 2 and field type 1 (the _Format variant). Index 4 gives
                        // property 2 and field type 0 (the raw value).
                        PropertyDescriptor pp = this.m_PropColl[(int)Index / this.multiplikatorFeld];
                        // The third argument here is the raw field index, while the name-based
                        // paths pass the property position instead.
                        FieldDataObject fldo = new FieldDataObject(pp, (int)Index % this.multiplikatorFeld + this.startIndex, (int)Index, this);
                        return fldo;
                    }
                }
                catch (Exception ex)
                {
                    Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
                }

                return null; //Wenn es nicht funktioniert, dann null zurückgeben
            }
        }

        private void SetProperties()
        {
            // The property collection is computed once and reused for every row.
            if (m_PropColl == null)
            {
                // ITypedList wins when the list implements it. Otherwise properties come from the
                // generic argument, then from the first item, and as a last resort from a newly
                // added item.
                ITypedList typedList = bindingListCache.List as ITypedList;
                if (typedList == null)
                {
                    if (bindingListCache.List.GetType().IsGenericType)
                    {
                        Type theGenericType = bindingListCache.List.GetType().GetGenericArguments()[0];
                        this.m_PropColl = TypeDescriptor.GetProperties(theGenericType);
                    }
                    else if (bindingListCache.List.Count > 0)
                    {
                        this.m_PropColl = TypeDescriptor.GetProperties(bindingListCache.List[0]);
                    }
                    else if (bindingListCache.List.AllowNew)
                        this.m_PropColl = TypeDescriptor.GetProperties(bindingListCache.List.AddNew());
                }
                else
                {
                    this.m_PropColl = typedList.GetItemProperties(null);
                }
            }
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// </summary>
        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Interface Fields - Table Methode 
        /// </summary>
        public void Delete(object Index)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// Wird zum durchzählen verwendet: z.B. foreach
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            Helper.ReportError();
            return null;
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// </summary>
        public void Refresh()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// </summary>
        public void Resync(ResyncEnum ResyncValues)
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// </summary>
        public void Update()
        {
            Helper.ReportError();
        }

        /// <summary>
        /// Interface Fields - Table Methode
        /// </summary>
        public void _Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib)
        {
            Helper.ReportError();
        }
        #endregion

        #endregion
        /// <summary>
        /// Gibt den Value von einem ausgewählten Datenobjekt in der Liste zurück.
        /// Es findet eine Abfrage statt, ob die Format-Variablen zur Verfügung gestellt werden sollen (siehe: _Format)
        /// Ein als int gespeichertes Datum wird in ein Datum umgewandelt und formatiert.
        /// Formatierte Werte werden als String zurückgegeben.
        /// </summary>
        /// <param name="dopd">Property</param>
        /// <param name="typ">d.h. xx = 0, xx_Format = 1, xx_DEID = 2, xx_DisplayName = 3, ColN_Format_Col = 4</param>
        /// <returns>der Value als Object</returns>
        public object GetValue(PropertyDescriptor dopd, int typ)
        {
            string erg;
            object objectValue;
            try
            {
                switch (typ)
                {
                    case 1:
                    case 4:
                        erg = null;
                        // Type 1 (xx_Format) and type 4 (ColN_Format_Col) share the same
                        // formatting path.
                        objectValue = dopd.GetValue(bindingListCache.CurrentRow);

                        Type type = dopd.PropertyType;
                        // Nullable<T> is unwrapped so the converter is asked to convert to T
                        // rather than to Nullable<T>.
                        if (IsNullableDataType(type))
                        {
                            type = Nullable.GetUnderlyingType(type);
                        }

                        DataelementAttribute dea = dopd.Attributes[typeof(DataelementAttribute)] as DataelementAttribute;

                        // A null value without a data element attribute becomes an empty string.
                        // With the attribute, null still goes through the converter.
                        if (dea == null && ((objectValue == System.DBNull.Value || objectValue == null)))
                        {
                            return "";
                        }

                        ITypeDescriptorContext context = new DataelementValueTypeDescriptorContext(null, this.bindingListCache.CurrentRow, dopd);

                        // Properties with a list of standard values are converted to their display
                        // string. All others are converted to their own type, so the format string
                        // below can apply.
                        if (dopd.Converter.GetStandardValuesSupported(context))
                        {
                            if (dopd.Converter.CanConvertTo(context, typeof(string)))
                            {
                                objectValue = dopd.Converter.ConvertTo(context, m_cultureInfo, objectValue, typeof(string));
                            }
                        }
                        else
                        {
                            if (dopd.Converter.CanConvertTo(context, type))
                            {
                                objectValue = dopd.Converter.ConvertTo(context, m_cultureInfo, objectValue, type);
                            }
                            else
                            {
                                // This line throws NullReferenceException when the value is null,
                                // and the outer catch then returns an empty string.
                                type = objectValue.GetType();
                                if (dopd.Converter.CanConvertTo(context, type))
                                {
                                    objectValue = dopd.Converter.ConvertTo(context, m_cultureInfo, objectValue, type);
                                }
                            }
                        }

                        // Wenn der Wert im Crystal Designer angezeigt wird, ist der DataelementManager noch nicht vorhanden
                        if (DataelementValueTypeConverter.DefaultDataelementManager == null)
                        {
                            if (objectValue == null)
                            {
                                return "";
                            }

                            return objectValue.ToString();
                        }

                        AufbInfos ai1;
                        // Format information is cached per property. The data element is looked up
                        // only for the first row that reaches this point, and its result then
                        // applies to all later rows.
                        if (!m_AufbInfos.TryGetValue(dopd, out ai1))
                        {
                            ai1 = new AufbInfos();
                            IDataelement de = DataelementValueTypeConverter.DefaultDataelementManager.GetAssignedDataelement(this.bindingListCache.CurrentRow, dopd);
                            // A data element with ProjectDeid > 0 supplies the format string.
                            // Otherwise the format string comes from the property's .NET type.
                            if (de != null && de.ProjectDeid > 0)
                            {
                                ai1.FormatString = TypeFormatter.GetFormatString(de);
                            }
                            else if (dopd != null)
                            {
                                Type theType = dopd.PropertyType;
                                ai1.FormatString = TypeFormatter.GetFormatString(theType);
                            }
                            else
                            {
                                ai1.FormatString = null;
                            }

                            // DateAsInt is set only when an int property is bound to a DateTime
                            // data element.
                            if (de != null
                                && dopd.PropertyType == typeof(int) 
                                && de.DotNetFrameworkType == typeof(DateTime))
                            {
                                ai1.DateAsInt = true;
                            }
                            else
                            {
                                ai1.DateAsInt = false;
                            }

                            m_AufbInfos.Add(dopd, ai1);
                        }

                        if (ai1.DateAsInt)
                        {
                            // The unboxing cast needs an int. It relies on the converter having
                            // returned the value as an int.
                            int iDate = (int)objectValue;
                            // The int is read as yyyyMMdd: 20240315 gives year 2024, month 3, day
                            // 15. A value that yields month 0, day 0 or an out-of-range day makes
                            // the DateTime constructor throw, which the outer catch turns into an
                            // empty string.
                            DateTime dtDate = new DateTime((iDate / 10000) % 10000, (iDate / 100) % 100, iDate % 100);
                            objectValue = dtDate;
                        }

                        if (ai1.FormatString == null)
                        {
                            if (objectValue == null)
                            {
                                erg = string.Empty;
                            }
                            else
                            {
                                erg = objectValue.ToString();
                            }
                        }
                        else
                        {
                            // With format string "N2" this builds "{0:N2}", which is then
                            // formatted in the report's culture.
                            erg = String.Format(m_cultureInfo, "{0:" + ai1.FormatString + "}", objectValue);
                        }

                        return erg;

                    case 2:
                        // The _DEID field always yields 0.
                        return 0;
                    case 3:
                        return dopd.DisplayName;
                    default:
                        // In design mode "1", image-like properties get a red placeholder
                        // metafile, and every other property gets an empty string.
                        if (parDesignMode == "1")
                        {
                            switch (dopd.PropertyType.FullName)
                            {
                                case "System.Byte[]":
                                case "System.Drawing.Image":
                                case "System.Object":
                                    {
                                        // Im Designer wird für Grafikfelder eine Platzhaltergrafik geliefert.
                                        Size size = new Size(5, 2);

                                        PrinterSettings prnset = new PrinterSettings();
                                        using (Graphics graph = prnset.CreateMeasurementGraphics())
                                        {
                                            MemoryStream ms = new MemoryStream();
                                            using (ms)
                                            {
                                                Metafile MetaFile = new Metafile(ms, graph.GetHdc(), new Rectangle(new Point(0, 0), size), MetafileFrameUnit.Millimeter);
                                                using (Graphics grfx = Graphics.FromImage(MetaFile))
                                                {
                                                    // Millimetres are divided by 25.4 and multiplied by
                                                    // 100 to give hundredths of an inch. A 5 mm × 2 mm
                                                    // frame becomes 19 × 7 units.
                                                    Size sizeMillimeter = new Size((int)((size.Width / 25.4d) * 100), (int)((size.Height / 25.4d) * 100));
                                                    grfx.FillRectangle(System.Drawing.Brushes.Red, 0, 0, sizeMillimeter.Width, sizeMillimeter.Height);
                                                }
                                            }

                                            // GetBuffer returns the whole internal buffer, which
                                            // can be longer than the metafile bytes it holds.
                                            return ms.GetBuffer();
                                        }
                                    }
                            }

                            return "";
                        }

                        object tobj = dopd.GetValue(bindingListCache.CurrentRow);
                        if (tobj != null)
                        {
                            Type tobjType = tobj.GetType();
                            // The type is matched by its simple name, so the cast on the next line
                            // throws if another type has the same name.
                            if (tobjType.Name == "SparkLineData")
                            {
                                SparkLineData sparkLineData = (SparkLineData)tobj;

                                if (sparkLineData == null)
                                {
                                    return dopd.GetValue(bindingListCache.CurrentRow);
                                }

                                SparkLine sparkLine = new SparkLine();
                                sparkLine.SparkLineType = sparkLineData.SparkLineType;
                                sparkLine.NegativeColorSchema = sparkLineData.PrintLayout.NegativeColorSchema;
                                sparkLine.Value = sparkLineData;

                                // Printer settings and measurement graphics are created once and
                                // reused for every spark line until EOF releases them.
                                if (m_prnset9 == null)
                                {
                                    m_prnset9 = new System.Drawing.Printing.PrinterSettings();

                                    // Beim Standarddrucker bleibt der voreingestellte Drucker erhalten.
                                    if (m_currentPrinterName != "Standarddrucker")
                                    {
                                        m_prnset9.PrinterName = m_currentPrinterName;
                                    }

                                    try
                                    {
                                        m_grprinter9 = m_prnset9.CreateMeasurementGraphics();
                                    }
                                    catch
                                    {
                                        m_prnset9 = null;
                                        m_prnset9 = new System.Drawing.Printing.PrinterSettings();
                                        m_grprinter9 = m_prnset9.CreateMeasurementGraphics();
                                    }
                                }

                                SizeF sf = new SizeF();
                                // PrintLayout width and height are divided by 100 and used as
                                // millimetres for the metafile frame.
                                sf.Width = sparkLineData.PrintLayout.Width / 100f;
                                sf.Height = sparkLineData.PrintLayout.Height / 100f;

                                using (MemoryStream ms = new MemoryStream())
                                {
                                    // GetHdc locks the printer graphics until ReleaseHdc below
                                    // runs. An exception in between leaves it locked for the next
                                    // row.
                                    Metafile MetaFile = new System.Drawing.Imaging.Metafile(ms, m_grprinter9.GetHdc(), new RectangleF(new PointF(0, 0), sf), MetafileFrameUnit.Millimeter);
                                    using (Graphics grfx = Graphics.FromImage(MetaFile))
                                    {
                                        // The same millimetre to hundredths-of-an-inch scaling as
                                        // above: a frame 20 mm wide is drawn 78 units wide.
                                        Size sizeMillimeter = new Size((int)((sf.Width / 25.4d) * 100), (int)((sf.Height / 25.4d) * 100));
                                        Rectangle rectangle = new Rectangle(new Point(0, 0), sizeMillimeter);
                                        sparkLine.DrawSparkLine(grfx, rectangle);
                                    }

                                    m_grprinter9.ReleaseHdc();
                                    return ms.GetBuffer();
                                }
                            }

                            return tobj;
                        }

                        return tobj;
                }
            }
            catch (Exception ex)
            {
                Kernel.Helper.TraceError(ReportsOPCodes.EnginesCommon, ex);
                if (dopd != null)
                {
                    Kernel.Helper.TraceInfo(ReportsOPCodes.EnginesCommon, dopd.Name + "  with Exception");
                }
            }
            return "";
        }

        private System.Globalization.CultureInfo m_cultureInfo;

        public static bool IsNullableDataType(Type type)
        {
            // Only closed Nullable<T> types count. Reference types and open generics give false.
            if (type.IsGenericType && type.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
            {
                return true;
            }
            return false;
        }
    }
}
