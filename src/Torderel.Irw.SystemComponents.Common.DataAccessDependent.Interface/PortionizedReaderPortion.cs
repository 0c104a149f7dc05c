using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.Kernel;
using System;
using System.Collections.Specialized;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	/// <summary>
	/// Smart-Object Declaration for PortionizedReaderPortion
	/// </summary>
	[GeneratedCode("Cockpit", "")]
	[IDataObjectImplementation(typeof(IPortionizedReaderPortion))]
	[Serializable]
	[DbInfo(Alias = "PortionizedReaderPortion")]
	public sealed class PortionizedReaderPortion : MappedDataObjectBase, IPortionizedReaderPortion, IBaseObject
	{
		public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

		/// <summary>
		/// Static Create method required by Torderel.Framework.Data.DataObjects.IDataObjectsContext
		/// </summary>
		/// <param name="dataContainer">Initial dataContainer to be wrapped.</param>
		/// <param name="typeName">Alias of the type to be created.</param>
		/// <param name="context">The Context capable of creating the Data-Object.</param>
		[DataObjectCreator]
		public static IDataObject Create(DataRow dataContainer, string typeName, IDataObjectsContext context)
		{
			return new PortionizedReaderPortion(dataContainer, typeName, context ?? SpecificDataObjectsContext);
		}

		/// <summary>
		/// Static Create method required by Torderel.Framework.Data.DataObjects.IDataObjectsContext
		/// </summary>
		/// <param name="dataContainer">Initial dataContainer to be wrapped.</param>
		/// <param name="typeName">Alias of the type to be created.</param>
		public static IDataObject Create(DataRow dataContainer, string typeName)
		{
			return new PortionizedReaderPortion(dataContainer, typeName);
		}

		/// <summary>
		/// Registration of create method in Torderel.Framework.Data.DataObjects.DataObjectFactory
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline"),
		SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
		public new static void RegisterCreators()
		{
			MappedDataObjectBase.RegisterCreators();
			DataObjectFactory.RegisterCreator<PortionizedReaderPortion>(PortionizedReaderPortion.Create);
		}

		/// <summary>
		/// Default-Constructor without initial values
		/// </summary>
		public PortionizedReaderPortion()
			: this(true, SpecificDataObjectsContext)
		{
		}

		public PortionizedReaderPortion(IDataObjectsContext context)
			: this(true, context ?? SpecificDataObjectsContext)
		{
			SpecificDataObjectsContext = context ?? SpecificDataObjectsContext;
		}

		/// <summary>
		/// Internal Constructor. Used by DataObject wrapper
		/// </summary>
		/// <param name="createFromScratch">Must be true, doesn't make sense otherwise</param>
		internal PortionizedReaderPortion(bool createFromScratch, IDataObjectsContext context)
			: base(/*Creation*/"PortionizedReaderPortion", context ?? SpecificDataObjectsContext, createFromScratch)
		{
			if (context != null)
				SpecificDataObjectsContext = context;
		}

		/// <summary>
		/// Public Constructor with initial values
		/// </summary>
		public PortionizedReaderPortion(DataRow row)
			: this(row, /*Creation*/"PortionizedReaderPortion", SpecificDataObjectsContext)
		{
		}

		public PortionizedReaderPortion(DataRow row, string typeName)
			: base(row, typeName, SpecificDataObjectsContext)
		{
		}

		public PortionizedReaderPortion(DataRow row, string typeName, IDataObjectsContext context)
			: base(row, typeName, context ?? SpecificDataObjectsContext)
		{
			SpecificDataObjectsContext = context ?? SpecificDataObjectsContext;
		}

		/// <summary>
		/// This constructor is required for deserialization
		/// </summary>
		internal PortionizedReaderPortion(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public object ValueFrom
		{
			get { return GetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.ValueFrom); }
			set { SetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.ValueFrom, value); }
		}
		public object ValueTo
		{
			get { return GetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.ValueTo); }
			set { SetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.ValueTo, value); }
		}
		public int? CountRows
		{
			get { return (int?)GetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.CountRows); }
			set { SetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.CountRows, value); }
		}
		public short? Estimated
		{
			get { return (short?)GetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.Estimated); }
			set { SetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.Estimated, value); }
		}
		public object Data
		{
			get { return GetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.Data); }
			set { SetPropertyValue(PortionizedReaderPortionConstants.PropertiesInt.Data, value); }
		}

		IPortionizedReaderPortion IPortionizedReaderPortion.Clone()
		{
			return (IPortionizedReaderPortion)this.Clone();
		}
		IPortionizedReaderPortion IPortionizedReaderPortion.Copy()
		{
			return (IPortionizedReaderPortion)this.Copy();
		}
		bool IPortionizedReaderPortion.Equals(IPortionizedReaderPortion obj)
		{
			return Equals((object)obj);
		}

		#region Clone & Copy

		public override IDataObject Clone()
		{
			var obj = new PortionizedReaderPortion();
			obj.InitClone();
			obj.CopyAllProperties(this);

			return obj;
		}
		public override IDataObject Copy()
		{
			PortionizedReaderPortion copy = new PortionizedReaderPortion();
			copy.InitClone();
			copy.CopyAllProperties(this);
			copy.CopyAllDataProperties(this);

			return copy;
		}
		#endregion

		#region Implementation of IBaseObject

		public override string NameFromIndex(int propertyIndex)
		{
			return PortionizedReaderPortionConstants.NameFromIndex(propertyIndex);
		}

		public override int IndexFromName(string propertyName)
		{
			return PortionizedReaderPortionConstants.IndexFromName(propertyName);
		}

		public override object[] ToArray()
		{
			return new object[] { ValueFrom, ValueTo, CountRows, Estimated, Data };
		}
		#endregion

		StringCollection IBaseObject.GetPropertyNames()
		{
			return base.GetPropertyNames();
		}

		object IBaseObject.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = value;
			}
		}
	}
}
