using System;
using System.Collections.Generic;
using System.Data;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Framework.Data.DataObjects;

// --- START OF USER CODE IrwBasis.SystemComponents.Common.DataAccessDependent.Interface.Custom.PortionizedReader.UsingAdditionals

// --- END OF USER CODE

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface
{
	#region List PortionizedReaderPortion

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Cockpit", "")]
	public sealed class PortionizedReaderPortionList : Torderel.Irw.Kernel.ExtendedMappedDataObjectList<PortionizedReaderPortion>, IPortionizedReaderPortionList
	{
		public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

		public PortionizedReaderPortionList()
            : base("PortionizedReaderPortion", SpecificDataObjectsContext, true)
		{
		}

		public PortionizedReaderPortionList(IDataObjectsContext context)
            : base("PortionizedReaderPortion", context ?? SpecificDataObjectsContext, true)
		{
			PortionizedReaderPortionList.SpecificDataObjectsContext = context ?? SpecificDataObjectsContext;
		}

		private PortionizedReaderPortionList(DataTable data)
            : base("PortionizedReaderPortion", SpecificDataObjectsContext, data)
		{
		}

		protected override IDataObject CreateTypedDataObject()
		{
			return new PortionizedReaderPortion(false, SpecificDataObjectsContext);
		}

		protected override IDataObject CreateTypedDataObject(System.Data.DataRow dataContainer, string typeName)
		{
			return PortionizedReaderPortion.Create(dataContainer, typeName);
		}
        #region IList<T> Implementation

		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		IPortionizedReaderPortion Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = (PortionizedReaderPortion)value;
			}
		}

		void Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.Clear()
		{
			base.Clear();
		}

		int Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.Count
		{
			get { return base.Count; }
		}

		bool Torderel.Irw.Kernel.IExtendedMappedDataObjectList<IPortionizedReaderPortion>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}
		#endregion

		#region Implicit Conversions

		IPortionizedReaderPortion IPortionizedReaderPortionList.NewPortionizedReaderPortion()
		{
			return NewObject();
		}

		IPortionizedReaderPortionList IPortionizedReaderPortionList.Clone()
        {
            return (IPortionizedReaderPortionList)Clone();
        }

		IPortionizedReaderPortionList IPortionizedReaderPortionList.Copy()
        {
            return (IPortionizedReaderPortionList)Copy();
        }

		bool IPortionizedReaderPortionList.Equals(IPortionizedReaderPortionList obj)
		{
			return this.Equals((object)obj);
		}
		
		public override object Clone()
        {
            PortionizedReaderPortionList newObj = new PortionizedReaderPortionList(CloneContainer());
        	newObj.CopyAllProperties(this, false);
            return newObj;
        }

		public override IDataObjectList Copy()
        {
            PortionizedReaderPortionList copyObj = new PortionizedReaderPortionList(CloneContainer());
			copyObj.CopyAllProperties(this, true);
			copyObj.CopyAllDataProperties(this);
			return copyObj;
        }

		#endregion

		#region IList<TypedRow> Implementation

		int System.Collections.Generic.IList<IPortionizedReaderPortion>.IndexOf(IPortionizedReaderPortion item)
		{
            return base.IndexOf((IDataObject)item);
		}

		void System.Collections.Generic.IList<IPortionizedReaderPortion>.Insert(int index, IPortionizedReaderPortion item)
		{
            base.Insert(index, (IDataObject)item);
		}

		void System.Collections.Generic.IList<IPortionizedReaderPortion>.RemoveAt(int index)
		{
			base.RemoveAt(index);
		}
		IPortionizedReaderPortion System.Collections.Generic.IList<IPortionizedReaderPortion>.this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{ 
                base[index] = (PortionizedReaderPortion)value;
			}
		}

		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Add(IPortionizedReaderPortion item)
		{
			base.Add((PortionizedReaderPortion)item);
		}

		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Clear()
		{
			base.Clear();
		}

		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Contains(IPortionizedReaderPortion item)
		{
			IDataObject itemx = item as IDataObject;
			if (itemx == null)
			{
				return false;
			}
			return base.Contains(itemx);
		}

		void System.Collections.Generic.ICollection<IPortionizedReaderPortion>.CopyTo(IPortionizedReaderPortion[] array, int arrayIndex)
		{
			IDataObject[] arrayx = new IDataObject[Count];
			base.CopyTo(arrayx, 0);
			Array.Copy(arrayx, 0, array, arrayIndex, arrayx.Length);
		}

		int System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Count
		{
			get { return base.Count; }
		}

		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.IsReadOnly
		{
			get { return base.IsReadOnly; }
		}
		
		bool System.Collections.Generic.ICollection<IPortionizedReaderPortion>.Remove(IPortionizedReaderPortion item)
		{
			IDataObject dataObj = item as IDataObject;
			if (dataObj == null)
			{
				return false;
			}
			int idx = base.IndexOf(dataObj);
			if (idx > -1)
			{
				base.RemoveAt(idx);
				return true;
			}
			else
				return false;
		}

		System.Collections.Generic.IEnumerator<IPortionizedReaderPortion> System.Collections.Generic.IEnumerable<IPortionizedReaderPortion>.GetEnumerator()
		{
			int count = ((ICollection<IPortionizedReaderPortion>)this).Count;
			for (int i = 0; i < count; i++)
			{
				yield return this[i];
			}
		}
        #endregion

		static PortionizedReaderPortionList()
		{
            AddCreator<IPortionizedReaderPortionList>(context => context == null ? new PortionizedReaderPortionList() : new PortionizedReaderPortionList(context));
		}
	}
	#endregion
}
