/*
 * Holds one record of thirty-six typed values as a bindable, serializable object. Each public
 * property wraps a private field and calls NotifyPropertyChanged only when an assignment really
 * changes the stored value. Five integer properties carry PrimaryKey positions 1 to 5. Access by
 * position or name, copying, array conversion and loading from a database reader are all handed to
 * SmartObjectExtensions for the pair TmVerwaltungSmart and ITmVerwaltung. TmVerwaltungConstants
 * translates between property names and positions, so the string indexer and IndexFromName resolve
 * a name only as that table maps it.
 */
namespace Torderel.Irw.BusinessComponents.Telemodul.Common.Interface
{
	/// <summary>
	/// Sealed, so every behaviour here is final. Apart from the change checks in the setters and
	/// the reference comparison in Equals, the class does no work of its own: values live in the
	/// private fields below, and each bulk operation forwards to the SmartObjectExtensions helper,
	/// casting this to ITmVerwaltung first. The TypeDescriptionProvider attribute points
	/// component-model property discovery at the same helper type.
	/// </summary>
	[System.Serializable()]
	[global::System.Runtime.Serialization.DataContract()]
	[global::System.CodeDom.Compiler.GeneratedCode("Cockpit", "")]
	[System.ComponentModel.TypeDescriptionProvider(typeof(Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.TypeDescriptionProvider))]
	[Torderel.Framework.Data.DataObjects.DbInfo(Alias="TmVerwaltung")]
public sealed class TmVerwaltungSmart : Torderel.Irw.Kernel.SmartDataObject, ITmVerwaltung, Torderel.Irw.Kernel.IBaseObject
	{
		
		/// <summary>
		/// First of the five PrimaryKey properties, at key position 1. The key positions do not
		/// follow the DataMember order: DelVersion is serialized at Order 3 but sits at key
		/// position 5. Whatever builds a key from these attributes must therefore sort by the
		/// PrimaryKey argument, not by declaration or serialization order.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=0, Name="MdtId")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("MdtId")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(818, "Torderel.Irw.ProjectInventory")]
		[Torderel.Irw.Kernel.PrimaryKey(1)]
		public int MdtId
		{
			get
			{
				return _MdtId;
			}
			set
			{
				// The guard makes the setter idempotent: assigning the value already held neither
				// writes the field nor raises a notification. Every setter in this class follows
				// the same guard, store, notify sequence.
				if (_MdtId == value) return;
				_MdtId = value;
				// Notification runs only after the field is written, so a listener that reads
				// MdtId back during the callback sees the new value.
				NotifyPropertyChanged("MdtId");
			}
		}
		/// <summary>
		/// Key position 2. The setter follows the same guard as MdtId: assigning the current value
		/// does nothing.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=1, Name="WJ")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("WJ")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(11001, "Torderel.Irw.ProjectInventory")]
		[Torderel.Irw.Kernel.PrimaryKey(2)]
		public int WJ
		{
			get
			{
				return _WJ;
			}
			set
			{
				if (_WJ == value) return;
				_WJ = value;
				NotifyPropertyChanged("WJ");
			}
		}
		/// <summary>
		/// InsVersion has the same Dataelement arguments as DelVersion but no PrimaryKey attribute,
		/// so it takes no part in the key that MdtId, WJ, LfdNr, UebermittlungsZaehler and
		/// DelVersion form.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=2, Name="InsVersion")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("InsVersion")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(11005, "Torderel.Irw.ProjectInventory")]
		public int InsVersion
		{
			get
			{
				return _InsVersion;
			}
			set
			{
				if (_InsVersion == value) return;
				_InsVersion = value;
				NotifyPropertyChanged("InsVersion");
			}
		}
		/// <summary>
		/// Key position 5, the last key part, even though it is the fourth value in serialization
		/// order (Order 3).
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=3, Name="DelVersion")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("DelVersion")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(11005, "Torderel.Irw.ProjectInventory")]
		[Torderel.Irw.Kernel.PrimaryKey(5)]
		public int DelVersion
		{
			get
			{
				return _DelVersion;
			}
			set
			{
				if (_DelVersion == value) return;
				_DelVersion = value;
				NotifyPropertyChanged("DelVersion");
			}
		}
		/// <summary>
		/// Key position 3, while its DataMember order is 4, one past DelVersion.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=4, Name="LfdNr")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("LfdNr")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(481, "Torderel.Irw.ProjectInventory")]
		[Torderel.Irw.Kernel.PrimaryKey(3)]
		public int LfdNr
		{
			get
			{
				return _LfdNr;
			}
			set
			{
				if (_LfdNr == value) return;
				_LfdNr = value;
				NotifyPropertyChanged("LfdNr");
			}
		}
		/// <summary>
		/// Key position 4. Shares its Dataelement arguments with LfdNr, and both are plain ints
		/// whose default is 0 until a value is assigned.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=5, Name="UebermittlungsZaehler")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("UebermittlungsZaehler")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(481, "Torderel.Irw.ProjectInventory")]
		[Torderel.Irw.Kernel.PrimaryKey(4)]
		public int UebermittlungsZaehler
		{
			get
			{
				return _UebermittlungsZaehler;
			}
			set
			{
				if (_UebermittlungsZaehler == value) return;
				_UebermittlungsZaehler = value;
				NotifyPropertyChanged("UebermittlungsZaehler");
			}
		}
		/// <summary>
		/// First of the string properties. Its backing field starts as null, so a fresh instance
		/// reports null here, not an empty string.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=6, Name="Dateiname")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Dateiname")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(2397, "Torderel.Irw.ProjectInventory")]
		public string Dateiname
		{
			get
			{
				return _Dateiname;
			}
			set
			{
				// String == compares contents ordinally, so assigning an equal but separate string
				// instance raises no notification. Null and an empty string differ: changing null
				// to "" stores "" and notifies.
				if (_Dateiname == value) return;
				_Dateiname = value;
				NotifyPropertyChanged("Dateiname");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=7, Name="KundenInfo")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("KundenInfo")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(459, "Torderel.Irw.ProjectInventory")]
		public string KundenInfo
		{
			get
			{
				return _KundenInfo;
			}
			set
			{
				if (_KundenInfo == value) return;
				_KundenInfo = value;
				NotifyPropertyChanged("KundenInfo");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=8, Name="Berater")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Berater")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(1, "Torderel.Irw.ProjectInventory")]
		public int? Berater
		{
			get
			{
				return _Berater;
			}
			set
			{
				// A nullable is treated as unchanged only when both the value and HasValue match.
				// Example: the field is null and 0 is assigned. GetValueOrDefault gives 0 on both
				// sides, but HasValue is false against true, so the value is stored and "Berater"
				// is raised. Comparing values alone would have skipped that.
				if (_Berater.GetValueOrDefault() == value.GetValueOrDefault() && _Berater.HasValue == value.HasValue) return;
				_Berater = value;
				NotifyPropertyChanged("Berater");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=9, Name="Mandant")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Mandant")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(818, "Torderel.Irw.ProjectInventory")]
		public int? Mandant
		{
			get
			{
				return _Mandant;
			}
			set
			{
				// Same two-part check as Berater: null and 0 count as different, and two equal
				// non-null values count as the same.
				if (_Mandant.GetValueOrDefault() == value.GetValueOrDefault() && _Mandant.HasValue == value.HasValue) return;
				_Mandant = value;
				NotifyPropertyChanged("Mandant");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=10, Name="NameMandant")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("NameMandant")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(1422, "Torderel.Irw.ProjectInventory")]
		public string NameMandant
		{
			get
			{
				return _NameMandant;
			}
			set
			{
				if (_NameMandant == value) return;
				_NameMandant = value;
				NotifyPropertyChanged("NameMandant");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=11, Name="Jahr")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Jahr")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(227, "Torderel.Irw.ProjectInventory")]
		public int? Jahr
		{
			get
			{
				return _Jahr;
			}
			set
			{
				// Same nullable check: switching Jahr between null and 0 in either direction is a
				// real change and notifies.
				if (_Jahr.GetValueOrDefault() == value.GetValueOrDefault() && _Jahr.HasValue == value.HasValue) return;
				_Jahr = value;
				NotifyPropertyChanged("Jahr");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=12, Name="AnmeldungsTyp")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("AnmeldungsTyp")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(466, "Torderel.Irw.ProjectInventory")]
		public int AnmeldungsTyp
		{
			get
			{
				return _AnmeldungsTyp;
			}
			set
			{
				if (_AnmeldungsTyp == value) return;
				_AnmeldungsTyp = value;
				NotifyPropertyChanged("AnmeldungsTyp");
			}
		}
		/// <summary>
		/// Nullable byte, so the stored range is 0 to 255 or null. The setter distinguishes null
		/// from 0 in the same way as the int? properties.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=13, Name="Berichtigungskennzeichen")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Berichtigungskennzeichen")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(643, "Torderel.Irw.ProjectInventory")]
		public byte? Berichtigungskennzeichen
		{
			get
			{
				return _Berichtigungskennzeichen;
			}
			set
			{
				// Both GetValueOrDefault calls return 0 for null, which is why HasValue is
				// compared too. Without it, clearing a stored 0 to null would be silently ignored.
				if (_Berichtigungskennzeichen.GetValueOrDefault() == value.GetValueOrDefault() && _Berichtigungskennzeichen.HasValue == value.HasValue) return;
				_Berichtigungskennzeichen = value;
				NotifyPropertyChanged("Berichtigungskennzeichen");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=14, Name="Steuernummer")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Steuernummer")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(32, "Torderel.Irw.ProjectInventory")]
		public string Steuernummer
		{
			get
			{
				return _Steuernummer;
			}
			set
			{
				if (_Steuernummer == value) return;
				_Steuernummer = value;
				NotifyPropertyChanged("Steuernummer");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=15, Name="SteuernummerElster")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("SteuernummerElster")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(1827, "Torderel.Irw.ProjectInventory")]
		public string SteuernummerElster
		{
			get
			{
				return _SteuernummerElster;
			}
			set
			{
				if (_SteuernummerElster == value) return;
				_SteuernummerElster = value;
				NotifyPropertyChanged("SteuernummerElster");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=16, Name="EuLand")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("EuLand")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(828, "Torderel.Irw.ProjectInventory")]
		public string EuLand
		{
			get
			{
				return _EuLand;
			}
			set
			{
				if (_EuLand == value) return;
				_EuLand = value;
				NotifyPropertyChanged("EuLand");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=17, Name="EuId")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("EuId")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(777, "Torderel.Irw.ProjectInventory")]
		public string EuId
		{
			get
			{
				return _EuId;
			}
			set
			{
				if (_EuId == value) return;
				_EuId = value;
				NotifyPropertyChanged("EuId");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=18, Name="Erstellung")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Erstellung")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(503, "Torderel.Irw.ProjectInventory")]
		public System.DateTime Erstellung
		{
			get
			{
				return _Erstellung;
			}
			set
			{
				// DateTime equality compares ticks only and ignores Kind. Assigning the same
				// instant with a different Kind (for example Utc instead of Local) returns early,
				// and the old Kind stays stored.
				if (_Erstellung == value) return;
				_Erstellung = value;
				NotifyPropertyChanged("Erstellung");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=19, Name="ZeitraumMonat")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("ZeitraumMonat")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(694, "Torderel.Irw.ProjectInventory")]
		public int? ZeitraumMonat
		{
			get
			{
				return _ZeitraumMonat;
			}
			set
			{
				// ZeitraumMonat and ZeitraumJahr are separate nullable ints. Each raises its own
				// notification, and nothing here ties one to the other.
				if (_ZeitraumMonat.GetValueOrDefault() == value.GetValueOrDefault() && _ZeitraumMonat.HasValue == value.HasValue) return;
				_ZeitraumMonat = value;
				NotifyPropertyChanged("ZeitraumMonat");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=20, Name="ZeitraumJahr")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("ZeitraumJahr")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(227, "Torderel.Irw.ProjectInventory")]
		public int? ZeitraumJahr
		{
			get
			{
				return _ZeitraumJahr;
			}
			set
			{
				if (_ZeitraumJahr.GetValueOrDefault() == value.GetValueOrDefault() && _ZeitraumJahr.HasValue == value.HasValue) return;
				_ZeitraumJahr = value;
				NotifyPropertyChanged("ZeitraumJahr");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=21, Name="ZeitraumText")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("ZeitraumText")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(560, "Torderel.Irw.ProjectInventory")]
		public string ZeitraumText
		{
			get
			{
				return _ZeitraumText;
			}
			set
			{
				if (_ZeitraumText == value) return;
				_ZeitraumText = value;
				NotifyPropertyChanged("ZeitraumText");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=22, Name="Betrag")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Betrag")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(708, "Torderel.Irw.ProjectInventory")]
		public decimal Betrag
		{
			get
			{
				return _Betrag;
			}
			set
			{
				// Decimal == compares numeric value, not scale. Assigning 1.00m when 1.0m is
				// stored counts as equal, so the field keeps 1.0m and nothing is raised.
				if (_Betrag == value) return;
				_Betrag = value;
				NotifyPropertyChanged("Betrag");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=23, Name="Herkunft")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Herkunft")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(459, "Torderel.Irw.ProjectInventory")]
		public string Herkunft
		{
			get
			{
				return _Herkunft;
			}
			set
			{
				if (_Herkunft == value) return;
				_Herkunft = value;
				NotifyPropertyChanged("Herkunft");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=24, Name="Bearbeitet")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Bearbeitet")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(503, "Torderel.Irw.ProjectInventory")]
		public System.DateTime Bearbeitet
		{
			get
			{
				return _Bearbeitet;
			}
			set
			{
				// Non-nullable DateTime: an unset instance holds default(DateTime),
				// DateTime.MinValue, not null. The early return carries the same Kind caveat as
				// Erstellung.
				if (_Bearbeitet == value) return;
				_Bearbeitet = value;
				NotifyPropertyChanged("Bearbeitet");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=25, Name="Uebermittelt")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Uebermittelt")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(503, "Torderel.Irw.ProjectInventory")]
		public System.DateTime? Uebermittelt
		{
			get
			{
				return _Uebermittelt;
			}
			set
			{
				// Written differently from the other nullable setters but with the same outcome.
				// It returns early when both are null, or when both hold the same ticks. Null to a
				// date, or a date to null, always stores and notifies.
				if (_Uebermittelt.HasValue == value.HasValue && (!_Uebermittelt.HasValue || _Uebermittelt.GetValueOrDefault() == value.GetValueOrDefault())) return;
				_Uebermittelt = value;
				NotifyPropertyChanged("Uebermittelt");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=26, Name="Transferticket")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Transferticket")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(459, "Torderel.Irw.ProjectInventory")]
		public string Transferticket
		{
			get
			{
				return _Transferticket;
			}
			set
			{
				if (_Transferticket == value) return;
				_Transferticket = value;
				NotifyPropertyChanged("Transferticket");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=27, Name="Versandstatus")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Versandstatus")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(742, "Torderel.Irw.ProjectInventory")]
		public string Versandstatus
		{
			get
			{
				return _Versandstatus;
			}
			set
			{
				if (_Versandstatus == value) return;
				_Versandstatus = value;
				NotifyPropertyChanged("Versandstatus");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=28, Name="VersandstatusAmpel")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("VersandstatusAmpel")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(446, "Torderel.Irw.ProjectInventory")]
		public int? VersandstatusAmpel
		{
			get
			{
				return _VersandstatusAmpel;
			}
			set
			{
				if (_VersandstatusAmpel.GetValueOrDefault() == value.GetValueOrDefault() && _VersandstatusAmpel.HasValue == value.HasValue) return;
				_VersandstatusAmpel = value;
				NotifyPropertyChanged("VersandstatusAmpel");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=29, Name="Testmerker")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Testmerker")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(446, "Torderel.Irw.ProjectInventory")]
		public string Testmerker
		{
			get
			{
				return _Testmerker;
			}
			set
			{
				if (_Testmerker == value) return;
				_Testmerker = value;
				NotifyPropertyChanged("Testmerker");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=30, Name="NukoUser")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("NukoUser")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(459, "Torderel.Irw.ProjectInventory")]
		public string NukoUser
		{
			get
			{
				return _NukoUser;
			}
			set
			{
				if (_NukoUser == value) return;
				_NukoUser = value;
				NotifyPropertyChanged("NukoUser");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=31, Name="ElsterInfo")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("ElsterInfo")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(2065, "Torderel.Irw.ProjectInventory")]
		public string ElsterInfo
		{
			get
			{
				return _ElsterInfo;
			}
			set
			{
				if (_ElsterInfo == value) return;
				_ElsterInfo = value;
				NotifyPropertyChanged("ElsterInfo");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=32, Name="Erstellungszeitpunkt")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Erstellungszeitpunkt")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(459, "Torderel.Irw.ProjectInventory")]
		public string Erstellungszeitpunkt
		{
			get
			{
				return _Erstellungszeitpunkt;
			}
			set
			{
				if (_Erstellungszeitpunkt == value) return;
				_Erstellungszeitpunkt = value;
				NotifyPropertyChanged("Erstellungszeitpunkt");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=33, Name="Festschreibestatus")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Festschreibestatus")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(10193, "Torderel.Irw.ProjectInventory")]
		public char Festschreibestatus
		{
			get
			{
				return _Festschreibestatus;
			}
			set
			{
				// A plain char. The field defaults to '\0' until assigned. Equality is by UTF-16
				// code unit, so 'a' and 'A' are different values.
				if (_Festschreibestatus == value) return;
				_Festschreibestatus = value;
				NotifyPropertyChanged("Festschreibestatus");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=34, Name="Datenuebermittlungsart")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("Datenuebermittlungsart")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(10094, "Torderel.Irw.ProjectInventory")]
		public char? Datenuebermittlungsart
		{
			get
			{
				return _Datenuebermittlungsart;
			}
			set
			{
				// Nullable char: null and '\0' count as different because HasValue is compared
				// along with the value.
				if (_Datenuebermittlungsart.GetValueOrDefault() == value.GetValueOrDefault() && _Datenuebermittlungsart.HasValue == value.HasValue) return;
				_Datenuebermittlungsart = value;
				NotifyPropertyChanged("Datenuebermittlungsart");
			}
		}
		[global::System.Runtime.Serialization.DataMember(Order=35, Name="VersionProgrammtabellen")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.TypeConverter(typeof(Torderel.Framework.Dataelements.DataelementValueTypeConverter))]
		[System.ComponentModel.DisplayName("VersionProgrammtabellen")]
		[System.ComponentModel.ReadOnly(false)]
		[Torderel.Framework.Dataelements.Dataelement(1024, "Torderel.Irw.ProjectInventory")]
		public string VersionProgrammtabellen
		{
			get
			{
				return _VersionProgrammtabellen;
			}
			set
			{
				if (_VersionProgrammtabellen == value) return;
				_VersionProgrammtabellen = value;
				NotifyPropertyChanged("VersionProgrammtabellen");
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override object this[string index]
		{
			// Resolves the name to a position with IndexFromName, then goes through the int
			// indexer. Named access therefore behaves exactly like positional access, plus
			// whatever TmVerwaltungConstants does with an unknown name.
			get { return this[IndexFromName(index)]; }
			set { this[IndexFromName(index)] = value; }
		}
		[System.ComponentModel.Browsable(false)]
		public override object this[int index]
		{
			get
			{
				// Reads by position through SmartObjectExtensions.GetValue. The cast to
				// ITmVerwaltung is what the helper's signature takes; the instance itself is
				// passed, not a copy.
				return Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.GetValue((ITmVerwaltung)this, index);
			}
			set
			{
				// Writes by position through SmartObjectExtensions.SetValue. Whether that goes
				// through the property setters, and so raises notifications, is decided by the
				// helper, not here.
				Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.SetValue((ITmVerwaltung)this, index, value);
			}
		}
		
		/// <summary>
		/// Backing fields for the properties above, with matching DataMember names and orders.
		/// Reference-type fields start null, value types at their defaults (0, DateTime.MinValue,
		/// 0m, '\0'), and nullable fields at null.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=0, Name="MdtId")]
		private int _MdtId;
		
		[global::System.Runtime.Serialization.DataMember(Order=1, Name="WJ")]
		private int _WJ;
		
		[global::System.Runtime.Serialization.DataMember(Order=2, Name="InsVersion")]
		private int _InsVersion;
		
		[global::System.Runtime.Serialization.DataMember(Order=3, Name="DelVersion")]
		private int _DelVersion;
		
		[global::System.Runtime.Serialization.DataMember(Order=4, Name="LfdNr")]
		private int _LfdNr;
		
		[global::System.Runtime.Serialization.DataMember(Order=5, Name="UebermittlungsZaehler")]
		private int _UebermittlungsZaehler;
		
		[global::System.Runtime.Serialization.DataMember(Order=6, Name="Dateiname")]
		private string _Dateiname;
		
		[global::System.Runtime.Serialization.DataMember(Order=7, Name="KundenInfo")]
		private string _KundenInfo;
		
		[global::System.Runtime.Serialization.DataMember(Order=8, Name="Berater")]
		private int? _Berater;
		
		[global::System.Runtime.Serialization.DataMember(Order=9, Name="Mandant")]
		private int? _Mandant;
		
		[global::System.Runtime.Serialization.DataMember(Order=10, Name="NameMandant")]
		private string _NameMandant;
		
		[global::System.Runtime.Serialization.DataMember(Order=11, Name="Jahr")]
		private int? _Jahr;
		
		[global::System.Runtime.Serialization.DataMember(Order=12, Name="AnmeldungsTyp")]
		private int _AnmeldungsTyp;
		
		[global::System.Runtime.Serialization.DataMember(Order=13, Name="Berichtigungskennzeichen")]
		private byte? _Berichtigungskennzeichen;
		
		[global::System.Runtime.Serialization.DataMember(Order=14, Name="Steuernummer")]
		private string _Steuernummer;
		
		[global::System.Runtime.Serialization.DataMember(Order=15, Name="SteuernummerElster")]
		private string _SteuernummerElster;
		
		[global::System.Runtime.Serialization.DataMember(Order=16, Name="EuLand")]
		private string _EuLand;
		
		[global::System.Runtime.Serialization.DataMember(Order=17, Name="EuId")]
		private string _EuId;
		
		[global::System.Runtime.Serialization.DataMember(Order=18, Name="Erstellung")]
		private System.DateTime _Erstellung;
		
		[global::System.Runtime.Serialization.DataMember(Order=19, Name="ZeitraumMonat")]
		private int? _ZeitraumMonat;
		
		[global::System.Runtime.Serialization.DataMember(Order=20, Name="ZeitraumJahr")]
		private int? _ZeitraumJahr;
		
		[global::System.Runtime.Serialization.DataMember(Order=21, Name="ZeitraumText")]
		private string _ZeitraumText;
		
		[global::System.Runtime.Serialization.DataMember(Order=22, Name="Betrag")]
		private decimal _Betrag;
		
		[global::System.Runtime.Serialization.DataMember(Order=23, Name="Herkunft")]
		private string _Herkunft;
		
		[global::System.Runtime.Serialization.DataMember(Order=24, Name="Bearbeitet")]
		private global::System.DateTime _Bearbeitet;
		
		[global::System.Runtime.Serialization.DataMember(Order=25, Name="Uebermittelt")]
		private System.DateTime? _Uebermittelt;
		
		[global::System.Runtime.Serialization.DataMember(Order=26, Name="Transferticket")]
		private string _Transferticket;
		
		[global::System.Runtime.Serialization.DataMember(Order=27, Name="Versandstatus")]
		private string _Versandstatus;
		
		[global::System.Runtime.Serialization.DataMember(Order=28, Name="VersandstatusAmpel")]
		private int? _VersandstatusAmpel;
		
		[global::System.Runtime.Serialization.DataMember(Order=29, Name="Testmerker")]
		private string _Testmerker;
		
		[global::System.Runtime.Serialization.DataMember(Order=30, Name="NukoUser")]
		private string _NukoUser;
		
		[global::System.Runtime.Serialization.DataMember(Order=31, Name="ElsterInfo")]
		private string _ElsterInfo;
		
		[global::System.Runtime.Serialization.DataMember(Order=32, Name="Erstellungszeitpunkt")]
		private string _Erstellungszeitpunkt;
		
		/// <summary>
		/// Default '\0' until assigned, since char is a value type with no null state.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember(Order=33, Name="Festschreibestatus")]
		private char _Festschreibestatus;
		
		[global::System.Runtime.Serialization.DataMember(Order=34, Name="Datenuebermittlungsart")]
		private char? _Datenuebermittlungsart;
		
		[global::System.Runtime.Serialization.DataMember(Order=35, Name="VersionProgrammtabellen")]
		private string _VersionProgrammtabellen;
		
		public override string NameFromIndex(int propertyIndex)
		{
			// Forwards to TmVerwaltungConstants; IndexFromName below is the reverse lookup through
			// the same table.
			return TmVerwaltungConstants.NameFromIndex(propertyIndex);
		}
		
		public int IndexFromName(string propertyName)
		{
			// Not an override, unlike NameFromIndex. Both indexers depend on it, so a name it
			// cannot map cannot be read or written by name.
			return TmVerwaltungConstants.IndexFromName(propertyName);
		}
		
		public ITmVerwaltung Clone() 
		{
			// Same as Copy(): returns a new, separate instance. Because Equals compares
			// references, the clone is never Equals to its source.
			return Copy();
		}
		
		/// <summary>
		/// Kopiert ein TmVerwaltungSmart Objekt in eine neue Instanz.
		/// </summary>
		public ITmVerwaltung Copy() 
		{
			// Starts from the field defaults listed above. The static Copy then fills the new
			// instance from this.
			var t = new TmVerwaltungSmart();
			// The static Copy takes the destination first, so the new object t comes before the
			// source this.
			Copy(t, this);
			return t;
		}
		
		/// <summary>
		/// Kopiert die Werte aus einem TmVerwaltungSmart Objekt in ein anderes Objekt.
		/// </summary>
		public static void Copy(ITmVerwaltung dest, ITmVerwaltung src) 
		{
			// The argument order flips here: this method takes (dest, src), while the helper is
			// called with (src, dest). A caller of this method must still pass the destination
			// first.
			Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.Copy(src, dest);
		}
		
		/// <summary>
		/// Initiales Befüllen einer Instanz von TmVerwaltung per Array.
		/// </summary>
		public static TmVerwaltungSmart FromArray(object[] values) 
		{
			// Builds a fresh instance and fills it from values through the helper's Init. The
			// length and order the array must have are set by SmartObjectExtensions, the same
			// helper that ToArray uses.
			var item = new TmVerwaltungSmart();
			Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.Init((ITmVerwaltung) item, values);
			return item;
		}
		
		/// <summary>
		/// Gibt eine Instanz von TmVerwaltung als Array zurück.
		/// </summary>
		public override object[] ToArray()
		{
			// The reverse of FromArray: the helper builds the array from this instance, so passing
			// the result to FromArray goes through the same helper on the way back.
			return Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.ToArray((ITmVerwaltung) this);
		}
		
		/// <summary>
		/// Ersetzt die Daten diese Objekts mit den Daten im angegegeben Objekt.
		/// </summary>
		public void Init(ITmVerwaltung item)
		{
			// Overwrites this object's values with those of item, using the static Copy with this
			// as the destination. The instance keeps its identity, so existing references to it
			// see the new values.
			Copy((ITmVerwaltung) this, item);
		}
		
		/// <summary>
		///  Lädt die Daten der angegebenen Datenreihe in dieses Objekt, ohne das Objekt einer DataCollection zuzuordnen. (OR-Mapping)
		/// </summary>
		public override void Init(global::System.Data.IDataReader reader)
		{
			// IDataReader derives from IDataRecord, so the cast always succeeds. Only the current
			// row is read; moving the reader is left to the caller.
			Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.Init((ITmVerwaltung) this, (global::System.Data.IDataRecord) reader);
		}
		
		/// <summary>
		///  Lädt die Daten der angegebenen Datenreihe in dieses Objekt, ohne das Objekt einer DataCollection zuzuordnen. (OR-Mapping)
		/// </summary>
		public override void Init(global::System.Data.IDataReader reader, int[] fieldArray)
		{
			// Like the overload above, but also passes fieldArray to the helper. How its entries
			// map reader columns to properties is defined there.
			Torderel.Irw.Kernel.SmartObjectExtensions<TmVerwaltungSmart, ITmVerwaltung>.Init((ITmVerwaltung) this, (global::System.Data.IDataRecord) reader, fieldArray);
		}
		
		/// <summary>
		/// Prüfung auf Gleichheit.
		/// </summary>
		public bool Equals(ITmVerwaltung item) 
		{
			// Reference identity only: two instances with identical values, including a Copy or
			// Clone, are not equal. A null item returns false. This overload does not override
			// object.Equals(object) or GetHashCode.
			return object.ReferenceEquals(this, item);
		}
	}
}
