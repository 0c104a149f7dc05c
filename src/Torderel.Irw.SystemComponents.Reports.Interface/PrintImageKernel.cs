namespace Torderel.Irw.SystemComponents.Reports.Interface
{
#region _internals
#pragma warning disable 169 // var/method not used, don't want to add to class for code cleanliness
#pragma warning disable 108 // missing "new" keyword when hiding members
#pragma warning disable 429 // unreachable code
#pragma warning disable 162 // unreachable code

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

    /// <summary>
    /// Provides constants for type PrintImage
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public struct PrintImageConstants
    {
        public const string TypeName = "PrintImage";

        /// <summary>
        /// Property constants without type parameters
        /// </summary>
        public struct Properties
        {
            public const string ImageKey = "ImageKey";
            public const string ImageValue = "ImageValue";
            public const string ImageWidth = "ImageWidth";
            public const string ImageHeight = "ImageHeight";
        }
        /// <summary>
        /// Property constants as int
        /// </summary>
        public struct PropertiesInt
        {
            public const int ImageKey = 0;
            public const int ImageValue = 1;
            public const int ImageWidth = 2;
            public const int ImageHeight = 3;
        }
        /// <summary>
        /// Property constants as enums
        /// </summary>
        public enum PropertiesEnum
        {
            ImageKey,
            ImageValue,
            ImageWidth,
            ImageHeight
        }

        static public string NameFromIndex(int propertyIndex)
        {
            switch (propertyIndex)
            {
                case 0: return "ImageKey";
                case 1: return "ImageValue";
                case 2: return "ImageWidth";
                case 3: return "ImageHeight";
                default: return null;
            }
        }

        static public int IndexFromName(string propertyName)
        {
            switch (propertyName)
            {
                case "ImageKey": return 0;
                case "ImageValue": return 1;
                case "ImageWidth": return 2;
                case "ImageHeight": return 3;
                default: return -1;
            }
        }
    }
#endregion

#region _class

    /// <summary>
    /// Default data object for PrintImage.
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    [IDataObjectImplementation(typeof(IPrintImage))]
    [DbInfo(Alias="PrintImage")]
    [Serializable]
    public sealed class PrintImage : MappedDataObjectBase, IPrintImage, IBaseObject
    {
        #region _constructors

        public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

        [DataObjectCreator]
        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName,
            IDataObjectsContext context)
        {
            return new PrintImage(dataContainer, typeName, context != null ? context : SpecificDataObjectsContext);
        }

        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName)
        {
            return new PrintImage(dataContainer, typeName);
        }

        public static void RegisterCreators()
        {
            DataObjectFactory.RegisterCreator<PrintImage>(new SingleCreator<IDataObject>(Create));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrintImage()
            : this(true, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Always provide the context in the default constructor.
        /// </summary>
        public PrintImage(IDataObjectsContext context)
            : this(true, context != null ? context : SpecificDataObjectsContext)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Internal constructor for clones.
        /// </summary>
        internal PrintImage(bool createFromScratch, IDataObjectsContext context)
            : base(PrintImageConstants.TypeName, context != null ? context : SpecificDataObjectsContext,
                createFromScratch)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Called from the DataObject factory.
        /// </summary>
        public PrintImage(DataRow row)
            : this(row, PrintImageConstants.TypeName, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Called from the DataObject factory.
        /// </summary>
        public PrintImage(DataRow row, string typeName)
            : base(row, typeName, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Provide the context when copying over a remote connection.
        /// </summary>
        public PrintImage(DataRow row, string typeName, IDataObjectsContext context)
            : base(row, typeName, context != null ? context : SpecificDataObjectsContext)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Advanced constructor for remote connections. Not for public use.
        /// </summary>
        internal PrintImage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region _properties

        public short ImageKey
        {
            get { return (short)GetPropertyValue(0); }
            set { SetPropertyValue(0, value); }
        }

        public object ImageValue
        {
            get { return GetPropertyValue(1); }
            set { SetPropertyValue(1, value); }
        }

        public short ImageWidth
        {
            get { return (short)GetPropertyValue(2); }
            set { SetPropertyValue(2, value); }
        }

        public short ImageHeight
        {
            get { return (short)GetPropertyValue(3); }
            set { SetPropertyValue(3, value); }
        }
        #endregion

        #region _explicitimplementations

        IPrintImage IPrintImage.Clone()
        {
            return (IPrintImage)Clone();
        }
        IPrintImage IPrintImage.Copy()
        {
            return (IPrintImage)Copy();
        }
        bool IPrintImage.Equals(IPrintImage obj)
        {
            return Equals((object)obj);
        }

        #endregion

        #region _overrides

        public override IDataObject Clone()
        {
            PrintImage clone = new PrintImage();
            clone.InitClone();
            clone.CopyAllProperties(this);
            return clone;
        }
        public override IDataObject Copy()
        {
            PrintImage copy = new PrintImage();
            copy.InitClone();
            copy.CopyAllProperties(this);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        public override string NameFromIndex(int propertyIndex)
        {
            return PrintImageConstants.NameFromIndex(propertyIndex);
        }

        public override int IndexFromName(string propertyName)
        {
            return PrintImageConstants.IndexFromName(propertyName);
        }

        public override object[] ToArray()
        {
            return new object[]{ImageKey, ImageValue, ImageWidth, ImageHeight};
        }

        StringCollection IBaseObject.GetPropertyNames()
        {
            return GetPropertyNames();
        }

        object IBaseObject.this[int c]
        {
            get { return this[c]; }
            set { this[c] = value; }
        }

        #endregion
    }
#endregion

#region _pointlist
    /// <summary>
    /// Default data list as strong typed list with data binding for PrintImage.
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public sealed class PrintImageList : ExtendedMappedDataObjectList<PrintImage>, IPrintImageList
    {
        #region _constructors

        public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

        static PrintImageList()
        {
            AddCreator<IPrintImageList>(context =>
                                            context != null
                                                ? new PrintImageList(context)
                                                : new PrintImageList());
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PrintImageList()
            : base(PrintImageConstants.TypeName, SpecificDataObjectsContext, true)
        {
        }

        /// <summary>
        /// Always provide the context in the default constructor.
        /// </summary>
        public PrintImageList(IDataObjectsContext context)
            : base(PrintImageConstants.TypeName, context != null ? context : SpecificDataObjectsContext, true)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Internal constructor for clones.
        /// </summary>
        private PrintImageList(DataTable data)
            : base(PrintImageConstants.TypeName, SpecificDataObjectsContext, data)
        {
        }
        #endregion

        #region _overrides

        protected override IDataObject CreateTypedDataObject()
        {
            return new PrintImage(false, SpecificDataObjectsContext);
        }

        protected override IDataObject CreateTypedDataObject(DataRow dataContainer, string typeName)
        {
            return PrintImage.Create(dataContainer, typeName);
        }

        #endregion

        #region _typesafemethods

        void IExtendedMappedDataObjectList<IPrintImage>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IPrintImage IExtendedMappedDataObjectList<IPrintImage>.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (PrintImage)value; }
        }

        void IExtendedMappedDataObjectList<IPrintImage>.Clear()
        {
            Clear();
        }

        int IExtendedMappedDataObjectList<IPrintImage>.Count
        {
            get { return Count; }
        }

        bool IExtendedMappedDataObjectList<IPrintImage>.IsReadOnly { get { return IsReadOnly; } }

        IPrintImage IPrintImageList.NewPrintImage()
        {
            return NewObject();
        }

        IPrintImageList IPrintImageList.Clone()
        {
            return (IPrintImageList)Clone();
        }

        IPrintImageList IPrintImageList.Copy()
        {
            return (IPrintImageList)Copy();
        }

        bool IPrintImageList.Equals(IPrintImageList obj)
        {
            return Equals((object)obj);
        }


        /// <summary>
        /// Clone all objects without changing the state.
        /// </summary>
        public override object Clone()
        {
            PrintImageList clone = new PrintImageList(CloneContainer());
            clone.CopyAllProperties(this, false);
            return clone;
        }

        /// <summary>
        /// Copy all objects into new ones in state added.
        /// </summary>
        public override IDataObjectList Copy()
        {
            PrintImageList copy = new PrintImageList(CloneContainer());
            copy.CopyAllProperties(this, true);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        int IList<IPrintImage>.IndexOf(IPrintImage item)
        {
            return IndexOf((IDataObject)item);
        }

        void IList<IPrintImage>.Insert(int index, IPrintImage item)
        {
            Insert(index, (IDataObject)item);
        }

        void IList<IPrintImage>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IPrintImage IList<IPrintImage>.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (PrintImage)value; }
        }

        void ICollection<IPrintImage>.Add(IPrintImage item)
        {
            Add((PrintImage)item);
        }

        void ICollection<IPrintImage>.Clear()
        {
            Clear();
        }

        bool ICollection<IPrintImage>.Contains(IPrintImage item)
        {
            IDataObject di = item as IDataObject;
            if (di == null)
                return false;
            else
                return Contains(di);
        }

        void ICollection<IPrintImage>.CopyTo(IPrintImage[] array, int arrayIndex)
        {
            IDataObject[] copy = new IDataObject[Count];
            CopyTo(copy, 0);
            Array.Copy(copy, 0, array, arrayIndex, copy.Length);
        }

        int ICollection<IPrintImage>.Count
        {
            get { return Count; }
        }

        bool ICollection<IPrintImage>.IsReadOnly { get { return IsReadOnly; } }

        bool ICollection<IPrintImage>.Remove(IPrintImage item)
        {
            IDataObject di = item as IDataObject;
            if (di == null)
                return false;
            int indx = IndexOf(di);
            if (indx > -1)
            {
                RemoveAt(indx);
                return true;
            }
            return false;
        }

        #endregion

        #region _enumerator

        IEnumerator<IPrintImage> IEnumerable<IPrintImage>.GetEnumerator()
        {
            for (int i = 0; i < this.Count; i++)
                yield return this[i];
        }


        #endregion

    }
#endregion


#region _pointlistvirtual

    /// <summary>
    /// Default virtual data list as strong typed list with data binding for PrintImage.
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public class PrintImageVirtualList : ExtendedVirtualListBase<PrintImage>, IPrintImageList
    {
        public PrintImageVirtualList()
        {
        }

        public PrintImageVirtualList(IDataObjectsContext context)
        {
        }

        IPrintImage IExtendedMappedDataObjectList<IPrintImage>.this[int index]
        {
            get { return this.GetValueAt(index); }
            set { throw new NotSupportedException(); }
        }

        public IPrintImageList Clone()
        {
            throw new NotSupportedException();
        }

        public IPrintImageList Copy()
        {
            throw new NotSupportedException();
        }

        public bool Equals(IPrintImageList obj)
        {
            throw new NotSupportedException();
        }

        public IPrintImage NewPrintImage()
        {
            return new PrintImage();
        }

        public int Add(IDataObject value)
        {
            return VirtualList.Add(new ExtendedMappedObject (value));
        }

        #region methods

        public DataTable DataContainer
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public int FillListFromDataReader(IDataReader reader)
        {
            throw new NotSupportedException();
        }

        public void FillMappedFromDataTable(DataTable table)
        {
            throw new NotSupportedException();
        }

        public void Remove(IDataObject value)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Properties

        public Type MappedType
        {
            get
            {
                return typeof(PrintImage);
            }
        }

        public string TypeName
        {
            get
            {
                return PrintImageConstants.TypeName;
            }
        }

        public int IndexOf(IDataObject value)
        {
            return VirtualList.IndexOf(new ExtendedMappedObject (value));
        }

        public IBaseObject NewRow()
        {
            return new PrintImage();
        }
        #endregion

        #region typesafemethods

        IBaseObject IBaseList.this[int index]
        {
            get
            {
                return GetValueAt(index);
            }
        }

        IDataObject IExtendedMappedDataObjectList.this[int index]
        {
            get
            {
                return GetValueAt(index);
            }
        }

        int IList<IPrintImage>.IndexOf(IPrintImage item)
        {
            return base.IndexOf((IBaseObject)item);
        }

        void IList<IPrintImage>.Insert(int index, IPrintImage item)
        {
            base.Insert(index, item);
        }

        void IList<IPrintImage>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IPrintImage IList<IPrintImage>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        void ICollection<IPrintImage>.Add(IPrintImage item)
        {
            base.Add((IBaseObject)item);
        }

        void ICollection<IPrintImage>.Clear()
        {
            base.Clear();
        }

        bool ICollection<IPrintImage>.Contains(IPrintImage item)
        {
            return Contains(item);
        }

        void ICollection<IPrintImage>.CopyTo(IPrintImage[] array, int arrayIndex)
        {
            base.CopyTo(array, arrayIndex);
        }

        int ICollection<IPrintImage>.Count
        {
            get
            {
                return Count;
            }
        }

        bool ICollection<IPrintImage>.IsReadOnly
        {
            get
            {
                return IsReadOnly;
            }
        }

        bool ICollection<IPrintImage>.Remove(IPrintImage item)
        {
            throw new NotSupportedException();
        }

        IEnumerator<IPrintImage> IEnumerable<IPrintImage>.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
#endregion
}
