// Stands in for the ADO type library interop (interop.adodb.dll): the record set and field interfaces,
// the enums and the record set event delegates that the reports' Crystal record sets implement and name; the members
// are those the Crystal stand-in reads a record set's rows with.
using System.Collections;
using System.Runtime.InteropServices;

namespace interop.adodb.dll
{
    /// <summary>The ADO object base: every ADO object offers its dynamic properties.</summary>
    public interface _ADO
    {
    }

    /// <summary>ADO 1.5 record set: the rows as the Crystal stand-in reads them.</summary>
    public interface Recordset15 : _ADO
    {
        bool EOF { get; }

        Fields Fields { get; }

        void MoveFirst();

        void MoveNext();
    }

    /// <summary>ADO 2.0 record set.</summary>
    public interface Recordset20 : Recordset15
    {
    }

    /// <summary>ADO 2.1 record set.</summary>
    public interface Recordset21 : Recordset20
    {
    }

    /// <summary>The current record set interface.</summary>
    public interface _Recordset : Recordset21
    {
    }

    /// <summary>The record set as the type library's co-class interface names it.</summary>
    public interface Recordset : _Recordset
    {
    }

    /// <summary>The record set events source.</summary>
    public interface RecordsetEvents_Event
    {
    }

    /// <summary>An ADO collection.</summary>
    public interface _Collection : IEnumerable
    {
    }

    /// <summary>ADO 1.5 field collection.</summary>
    public interface Fields15 : _Collection
    {
        int Count { get; }

        Field this[object Index] { get; }
    }

    /// <summary>ADO 2.0 field collection.</summary>
    public interface Fields20 : Fields15
    {
    }

    /// <summary>The field collection of a record set.</summary>
    public interface Fields : Fields20
    {
    }

    /// <summary>ADO 2.0 field.</summary>
    public interface Field20 : _ADO
    {
        string Name { get; }

        object Value { get; }
    }

    /// <summary>A field of a record set.</summary>
    public interface Field : Field20
    {
    }

    /// <summary>The dynamic properties of an ADO object.</summary>
    public interface Properties : IEnumerable
    {
    }

    /// <summary>
    /// The record set co-class: a new record set, not opened on any source: it has no fields and no rows, and moving in
    /// it fails as in a closed record set.
    /// </summary>
    public class RecordsetClass : Recordset, Fields
    {
        public bool EOF
        {
            get { return true; }
        }

        public Fields Fields
        {
            get { return this; }
        }

        public int Count
        {
            get { return 0; }
        }

        /// <summary>No field: ADO's "item not found in the collection".</summary>
        public Field this[object Index]
        {
            get { throw new COMException("Das Objekt ist in der Auflistung, die dem angeforderten Namen oder der Ordinalzahl entspricht, nicht vorhanden.", unchecked((int)0x800A0CC1)); }
        }

        public void MoveFirst()
        {
            throw Closed();
        }

        public void MoveNext()
        {
            throw Closed();
        }

        public IEnumerator GetEnumerator()
        {
            return new Field[0].GetEnumerator();
        }

        private static COMException Closed()
        {
            return new COMException("Der Vorgang ist für ein geschlossenes Objekt nicht zulässig.", unchecked((int)0x800A0E78));
        }
    }

    /// <summary>Absolute page or position, or one of the special positions.</summary>
    public enum PositionEnum_Param
    {
        adPosUnknown = -1,
        adPosBOF = -2,
        adPosEOF = -3
    }

    /// <summary>Which records an operation affects.</summary>
    public enum AffectEnum
    {
        adAffectCurrent = 1,
        adAffectGroup = 2,
        adAffectAll = 3,
        adAffectAllChapters = 4
    }

    /// <summary>The result of comparing two bookmarks.</summary>
    public enum CompareEnum
    {
        adCompareLessThan = 0,
        adCompareEqual = 1,
        adCompareGreaterThan = 2,
        adCompareNotEqual = 3,
        adCompareNotComparable = 4
    }

    /// <summary>Where the cursor lives.</summary>
    public enum CursorLocationEnum
    {
        adUseNone = 1,
        adUseServer = 2,
        adUseClient = 3
    }

    /// <summary>The kind of cursor.</summary>
    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3
    }

    /// <summary>The editing state of the current record.</summary>
    public enum EditModeEnum
    {
        adEditNone = 0,
        adEditInProgress = 1,
        adEditAdd = 2,
        adEditDelete = 4
    }

    /// <summary>The direction of a Find.</summary>
    public enum SearchDirectionEnum
    {
        adSearchBackward = -1,
        adSearchForward = 1
    }

    /// <summary>The format of GetString.</summary>
    public enum StringFormatEnum
    {
        adClipString = 2
    }

    /// <summary>The lock type of a record set.</summary>
    public enum LockTypeEnum
    {
        adLockUnspecified = -1,
        adLockReadOnly = 1,
        adLockPessimistic = 2,
        adLockOptimistic = 3,
        adLockBatchOptimistic = 4
    }

    /// <summary>Which records are marshalled back to the server.</summary>
    public enum MarshalOptionsEnum
    {
        adMarshalAll = 0,
        adMarshalModifiedOnly = 1
    }

    /// <summary>Whether Resync overwrites pending values.</summary>
    public enum ResyncEnum
    {
        adResyncUnderlyingValues = 1,
        adResyncAllValues = 2
    }

    /// <summary>The format a record set is saved in.</summary>
    public enum PersistFormatEnum
    {
        adPersistADTG = 0,
        adPersistXML = 1
    }

    /// <summary>The kind of index seek.</summary>
    public enum SeekEnum
    {
        adSeekFirstEQ = 1,
        adSeekLastEQ = 2,
        adSeekAfterEQ = 4,
        adSeekAfter = 8,
        adSeekBeforeEQ = 16,
        adSeekBefore = 32
    }

    /// <summary>The features a cursor supports.</summary>
    public enum CursorOptionEnum
    {
        adHoldRecords = 256,
        adMovePrevious = 512,
        adAddNew = 16778240,
        adDelete = 16779264,
        adUpdate = 16809984,
        adBookmark = 8192,
        adApproxPosition = 16384,
        adUpdateBatch = 65536,
        adResync = 131072,
        adNotify = 262144,
        adFind = 524288,
        adSeek = 4194304,
        adIndex = 8388608
    }

    /// <summary>The data type of a field.</summary>
    public enum DataTypeEnum
    {
        adEmpty = 0,
        adSmallInt = 2,
        adInteger = 3,
        adSingle = 4,
        adDouble = 5,
        adCurrency = 6,
        adDate = 7,
        adBoolean = 11,
        adDecimal = 14,
        adBigInt = 20,
        adGUID = 72,
        adChar = 129,
        adDBTimeStamp = 135,
        adLongVarBinary = 205
    }

    /// <summary>The attributes of a field.</summary>
    public enum FieldAttributeEnum
    {
        adFldUnspecified = -1,
        adFldMayDefer = 2,
        adFldUpdatable = 4,
        adFldUnknownUpdatable = 8,
        adFldFixed = 16,
        adFldIsNullable = 32,
        adFldMayBeNull = 64,
        adFldLong = 128
    }

    /// <summary>The outcome reported to a record set event.</summary>
    public enum EventStatusEnum
    {
        adStatusOK = 1,
        adStatusErrorsOccurred = 2,
        adStatusCantDeny = 3,
        adStatusCancel = 4,
        adStatusUnwantedEvent = 5
    }

    /// <summary>Why a record or record set changed.</summary>
    public enum EventReasonEnum
    {
        adRsnAddNew = 1,
        adRsnDelete = 2,
        adRsnUpdate = 3,
        adRsnUndoUpdate = 4,
        adRsnUndoAddNew = 5,
        adRsnUndoDelete = 6,
        adRsnRequery = 7,
        adRsnResynch = 8,
        adRsnClose = 9,
        adRsnMove = 10,
        adRsnFirstChange = 11,
        adRsnMoveFirst = 12,
        adRsnMoveNext = 13,
        adRsnMovePrevious = 14,
        adRsnMoveLast = 15
    }

    public delegate void RecordsetEvents_WillChangeFieldEventHandler(int cFields, object Fields, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_FieldChangeCompleteEventHandler(int cFields, object Fields, object pError, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_WillChangeRecordEventHandler(EventReasonEnum adReason, int cRecords, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_RecordChangeCompleteEventHandler(EventReasonEnum adReason, int cRecords, object pError, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_WillChangeRecordsetEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_RecordsetChangeCompleteEventHandler(EventReasonEnum adReason, object pError, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_WillMoveEventHandler(EventReasonEnum adReason, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_MoveCompleteEventHandler(EventReasonEnum adReason, object pError, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_EndOfRecordsetEventHandler(ref bool fMoreData, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_FetchProgressEventHandler(int Progress, int MaxProgress, ref EventStatusEnum adStatus, Recordset pRecordset);

    public delegate void RecordsetEvents_FetchCompleteEventHandler(object pError, ref EventStatusEnum adStatus, Recordset pRecordset);
}
