namespace Torderel.Irw.SystemComponents.Reports.Interface
{
    #region Usings

    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Torderel.Framework.Data.DataObjects;
    using Torderel.Irw.Kernel;

    #endregion

    /// <summary>
    /// Returns a list of <see cref="ReportPackage"/> data objects.
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public sealed class ReportPackageList : ExtendedMappedDataObjectList<ReportPackage>, IReportPackageList
    {
        static ReportPackageList()
        {
            AddCreator<IReportPackageList>(context => context != null ? new ReportPackageList(context) : new ReportPackageList());
        }

        /// <summary>
        /// Provides a typed <see cref="IDataObjectsContext"/> which can be used to create <see cref="IDataObject"/>s from this class.
        /// </summary>
        /// <remarks>
        /// The context is set when a list is created with a context
        /// and is used for lists and objects that are created without one.
        /// </remarks>
        public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

        #region XML documentation inherited from interface
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportPackageList()
            : base("ReportPackage", SpecificDataObjectsContext, true)
        {
        }

        /// <summary>
        /// Constructor with a provided context.<br/>
        /// Use this constructor for all specific implementations of the interface if <see cref="ReportPackageList.SpecificDataObjectsContext"/>
        /// is not provided or could not be set.
        /// </summary>
        public ReportPackageList(IDataObjectsContext context)
            : base("ReportPackage", context ?? SpecificDataObjectsContext, true)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Initialises a new <see cref="ReportPackageList"/> instance.
        /// </summary>
        /// <param name="data">Container which should be used.</param>
        private ReportPackageList(System.Data.DataTable data)
            : base("ReportPackage", SpecificDataObjectsContext, data)
        {
        }

        /// <summary>
        /// Creates an typed but empty data object
        /// </summary>
        /// <returns>Empty data object</returns>
        protected override IDataObject CreateTypedDataObject()
        {
            return new ReportPackage(false, SpecificDataObjectsContext);
        }

        /// <summary>
        /// Creates a data object from a data row.
        /// </summary>
        /// <param name="dataContainer">Data row which holds the loaded data for an object.</param>
        /// <param name="typeName">Type of <see cref="IDataObject"/> which should be created from the provided <paramref name="dataContainer"/>.</param>
        /// <returns>Data object which uses the provided <paramref name="dataContainer"/>.</returns>
        protected override IDataObject CreateTypedDataObject(System.Data.DataRow dataContainer, string typeName)
        {
            return ReportPackage.Create(dataContainer, typeName);
        }
        #endregion

        #region XML documentation inherited from interface

        void IExtendedMappedDataObjectList<IReportPackage>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IReportPackage IExtendedMappedDataObjectList<IReportPackage>.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                this[index] = (ReportPackage)value;
            }
        }

        void IExtendedMappedDataObjectList<IReportPackage>.Clear()
        {
            Clear();
        }

        int IExtendedMappedDataObjectList<IReportPackage>.Count
        {
            get { return Count; }
        }

        bool IExtendedMappedDataObjectList<IReportPackage>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        #endregion

        #region [XML documentation inherited from interface]
        /// <summary>
        /// Returns a newly created <see cref="IReportPackage"/> data object which is added to the list.
        /// </summary>
        IReportPackage IReportPackageList.NewReportPackage()
        {
            return NewObject();
        }
                
        IReportPackageList IReportPackageList.Clone()
        {
            return (IReportPackageList)this.Clone();
        }

        IReportPackageList IReportPackageList.Copy()
        {
            return (IReportPackageList)this.Copy();
        }

        bool IReportPackageList.Equals(IReportPackageList obj)
        {
            return this.Equals(obj);
        }
        #endregion

        /// <summary>
        /// Creates a clone of the list without copying the data properties.
        /// </summary>
        public override object Clone()
        {
            ReportPackageList clone = new ReportPackageList(this.CloneContainer());
            clone.CopyAllProperties(this, false);
            return clone;
        }

        /// <summary>
        /// Creates a copy of the list including all data properties.
        /// </summary>
        public override IDataObjectList Copy()
        {
            ReportPackageList copy = new ReportPackageList(this.CloneContainer());
            copy.CopyAllProperties(this, true);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        #region Generic collection members

        int IList<IReportPackage>.IndexOf(IReportPackage item)
        {
            return IndexOf((IDataObject)item);
        }

        void IList<IReportPackage>.Insert(int index, IReportPackage item)
        {
            Insert(index, (IDataObject)item);
        }

        void IList<IReportPackage>.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        IReportPackage IList<IReportPackage>.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                this[index] = (ReportPackage)value;
            }
        }

        void ICollection<IReportPackage>.Add(IReportPackage item)
        {
            Add((ReportPackage)item);
        }

        void ICollection<IReportPackage>.Clear()
        {
            Clear();
        }

        bool ICollection<IReportPackage>.Contains(IReportPackage item)
        {
            IDataObject dataObject = item as IDataObject;
            if (dataObject == null)
            {
                return false;
            }

            return base.Contains(dataObject);
        }

        void ICollection<IReportPackage>.CopyTo(IReportPackage[] array, int arrayIndex)
        {
            IDataObject[] items = new IDataObject[Count];
            CopyTo(items, 0);
            Array.Copy(items, 0, array, arrayIndex, items.Length);
        }

        int ICollection<IReportPackage>.Count
        {
            get { return Count; }
        }

        bool ICollection<IReportPackage>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        bool ICollection<IReportPackage>.Remove(IReportPackage item)
        {
            IDataObject dataObject = item as IDataObject;
            if (dataObject == null)
            {
                return false;
            }

            int index = IndexOf(dataObject);
            if (index > -1)
            {
                RemoveAt(index);
                return true;
            }

            return false;
        }

        IEnumerator<IReportPackage> IEnumerable<IReportPackage>.GetEnumerator()
        {
            for (int index = 0; index < Count; index++)
            {
                yield return this[index];
            }
        }

        #endregion
    }
}
