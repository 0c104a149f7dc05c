using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Dataelements;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
	#region SmartDataObject
	///<summary>
	///<para> DataObject-Wrapper for server based DataObject EnvironmentIrw.</para>
	///</summary>
	[Serializable]
	[GeneratedCode("Cockpit", "")]
	[TypeDescriptionProvider(typeof(SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.TypeDescriptionProvider))]
	[DataContract]
	[DbInfo(Alias = "EnvironmentIrw")]
	public sealed class EnvironmentIrwSmart : SmartDataObject, IEnvironmentIrw
	{
		[DataMember(Name="ComponentID", Order=0)] private string _ComponentID;
		[DataMember(Name="MainVersion", Order=1)] private string _MainVersion;
		[DataMember(Name="CompVersion", Order=2)] private string _CompVersion;
		[DataMember(Name="ProductVersion", Order=3)] private string _ProductVersion;
		[DataMember(Name="ProductName", Order=4)] private string _ProductName;
		[DataMember(Name="ProgPath", Order=5)] private string _ProgPath;
		[DataMember(Name="ConfigPath", Order=6)] private string _ConfigPath;
		[DataMember(Name="LogPath", Order=7)] private string _LogPath;
		[DataMember(Name="CurrentDataPath", Order=8)] private string _CurrentDataPath;
		[DataMember(Name="CurrentImportPath", Order=9)] private string _CurrentImportPath;
		[DataMember(Name="CurrentExportPath", Order=10)] private string _CurrentExportPath;
		[DataMember(Name="CurrentDataPathId", Order=11)] private System.Guid? _CurrentDataPathId;

		[Browsable(true)]
		[ReadOnly(false)]
		public string ComponentID { get { return _ComponentID; } set { if ( _ComponentID != value ) { _ComponentID = value; NotifyPropertyChanged("ComponentID"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string MainVersion { get { return _MainVersion; } set { if ( _MainVersion != value ) { _MainVersion = value; NotifyPropertyChanged("MainVersion"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string CompVersion { get { return _CompVersion; } set { if ( _CompVersion != value ) { _CompVersion = value; NotifyPropertyChanged("CompVersion"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string ProductVersion { get { return _ProductVersion; } set { if ( _ProductVersion != value ) { _ProductVersion = value; NotifyPropertyChanged("ProductVersion"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string ProductName { get { return _ProductName; } set { if ( _ProductName != value ) { _ProductName = value; NotifyPropertyChanged("ProductName"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string ProgPath { get { return _ProgPath; } set { if ( _ProgPath != value ) { _ProgPath = value; NotifyPropertyChanged("ProgPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string ConfigPath { get { return _ConfigPath; } set { if ( _ConfigPath != value ) { _ConfigPath = value; NotifyPropertyChanged("ConfigPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string LogPath { get { return _LogPath; } set { if ( _LogPath != value ) { _LogPath = value; NotifyPropertyChanged("LogPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string CurrentDataPath { get { return _CurrentDataPath; } set { if ( _CurrentDataPath != value ) { _CurrentDataPath = value; NotifyPropertyChanged("CurrentDataPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string CurrentImportPath { get { return _CurrentImportPath; } set { if ( _CurrentImportPath != value ) { _CurrentImportPath = value; NotifyPropertyChanged("CurrentImportPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public string CurrentExportPath { get { return _CurrentExportPath; } set { if ( _CurrentExportPath != value ) { _CurrentExportPath = value; NotifyPropertyChanged("CurrentExportPath"); } } }

		[Browsable(true)]
		[ReadOnly(false)]
		public System.Guid? CurrentDataPathId { get { return _CurrentDataPathId; } set { if ( _CurrentDataPathId != value ) { _CurrentDataPathId = value; NotifyPropertyChanged("CurrentDataPathId"); } } }

		#region indexer
		///<summary>
		///<para>Returns value of property with the specified name.</para>
		///</summary>
		[Browsable(false)]
		public override object this[string index]
		{
			get { return this[IndexFromName(index)]; }
			set { this[IndexFromName(index)] = value; }
		}

		///<summary>
		///<para>Returns value of property with the specified index.</para>
		///</summary>
		[Browsable(false)]
		public override object this[int index]
		{
			get { return SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.GetValue(this, index); }
			set { SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.SetValue(this, index, value); }
		}
		#endregion

		public override string NameFromIndex(int propertyIndex)
		{
			return EnvironmentIrwConstants.NameFromIndex(propertyIndex);
		}
		public int IndexFromName(string propertyName)
		{
			return EnvironmentIrwConstants.IndexFromName(propertyName);
		}
		public IEnvironmentIrw Clone()
		{
			return new EnvironmentIrwSmart();
		}
		#region copy constructor
		public IEnvironmentIrw Copy()
		{
			EnvironmentIrwSmart obj = new EnvironmentIrwSmart();
			Copy(obj, this);
			return obj;
		}

		public static void Copy(IEnvironmentIrw dest, IEnvironmentIrw src)
		{
			SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.Copy(src, dest);
		}
		#endregion
		#region FromArray
		///<summary>
		///<para>Creates new instance of the class EnvironmentIrwSmart from values contained in parameter <paramref name="values"/>.</para>
		///</summary>
		public static EnvironmentIrwSmart FromArray(object[] values)
		{
			var item = new EnvironmentIrwSmart();
			SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.Init(item, values);
			return item;
		}
		public override object[] ToArray()
		{
			return SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.ToArray(this);
		}
		#endregion
		#region Init
		public void Init(IEnvironmentIrw item)
		{
			Copy(this, item);
		}
		public override void Init(IDataReader reader)
		{
			SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.Init(this, (IDataRecord)reader);
		}

		public override void Init(IDataReader reader, int[] fieldArray)
		{
			SmartObjectExtensions<EnvironmentIrwSmart, IEnvironmentIrw>.Init(this, (IDataRecord)reader, fieldArray);
		}
		#endregion

		#region IEquatable<IEnvironmentIrw>
		public bool Equals(IEnvironmentIrw item)
		{
			return ReferenceEquals(this, item);
		}
		#endregion
	}
	#endregion
}
