namespace Torderel.Irw.SystemComponents.Reports.Interface
{
#region _internals
#pragma warning disable 169 // var/method not used, don't want to add to class for code cleanliness
#pragma warning disable 108 // missing "new" keyword when hiding members
#pragma warning disable 429 // unreachable code
#pragma warning disable 162 // unreachable code

using System;
using System.Collections.Specialized;
using System.Data;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using Torderel.Framework.Data.DataObjects;
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

    /// <summary>
    /// Provides constants for type ReportPackage
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    public struct ReportPackageConstants
    {
        public const string TypeName = "ReportPackage";

        /// <summary>
        /// Property constants without type parameters
        /// </summary>
        public struct Properties
        {
            public const string MdtId = "MdtId";
            public const string WJ = "WJ";
            public const string InsVersion = "InsVersion";
            public const string DelVersion = "DelVersion";
            public const string Username = "Username";
            public const string Application = "Application";
            public const string Name = "Name";
            public const string Guid = "Guid";
            public const string Version = "Version";
            public const string DateChanged = "DateChanged";
            public const string Data = "Data";
            public const string KostSystemNr = "KostSystemNr";
        }
        /// <summary>
        /// Property constants as int
        /// </summary>
        public struct PropertiesInt
        {
            public const int MdtId = 0;
            public const int WJ = 1;
            public const int InsVersion = 2;
            public const int DelVersion = 3;
            public const int Username = 4;
            public const int Application = 5;
            public const int Name = 6;
            public const int Guid = 7;
            public const int Version = 8;
            public const int DateChanged = 9;
            public const int Data = 10;
            public const int KostSystemNr = 11;
        }
        /// <summary>
        /// Property constants as enums
        /// </summary>
        public enum PropertiesEnum
        {
            MdtId,
            WJ,
            InsVersion,
            DelVersion,
            Username,
            Application,
            Name,
            Guid,
            Version,
            DateChanged,
            Data,
            KostSystemNr
        }

        static public string NameFromIndex(int propertyIndex)
        {
            switch (propertyIndex)
            {
                case 0: return "MdtId";
                case 1: return "WJ";
                case 2: return "InsVersion";
                case 3: return "DelVersion";
                case 4: return "Username";
                case 5: return "Application";
                case 6: return "Name";
                case 7: return "Guid";
                case 8: return "Version";
                case 9: return "DateChanged";
                case 10: return "Data";
                case 11: return "KostSystemNr";
                default: return null;
            }
        }

        static public int IndexFromName(string propertyName)
        {
            switch (propertyName)
            {
                case "MdtId": return 0;
                case "WJ": return 1;
                case "InsVersion": return 2;
                case "DelVersion": return 3;
                case "Username": return 4;
                case "Application": return 5;
                case "Name": return 6;
                case "Guid": return 7;
                case "Version": return 8;
                case "DateChanged": return 9;
                case "Data": return 10;
                case "KostSystemNr": return 11;
                default: return -1;
            }
        }
    }
#endregion

#region _class

    /// <summary>
    /// Default data object for ReportPackage.
    /// </summary>
    [GeneratedCode("Cockpit", "")]
    [IDataObjectImplementation(typeof(IReportPackage))]
    [DbInfo(Alias="ReportPackage")]
    [Serializable]
    public sealed class ReportPackage : MappedDataObjectBase, IReportPackage, IBaseObject
    {
        #region _constructors

        public static IDataObjectsContext SpecificDataObjectsContext { get; private set; }

        [DataObjectCreator]
        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName,
            IDataObjectsContext context)
        {
            return new ReportPackage(dataContainer, typeName, context != null ? context : SpecificDataObjectsContext);
        }

        public static IDataObject Create(System.Data.DataRow dataContainer, string typeName)
        {
            return new ReportPackage(dataContainer, typeName);
        }

        public static void RegisterCreators()
        {
            DataObjectFactory.RegisterCreator<ReportPackage>(new SingleCreator<IDataObject>(Create));
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ReportPackage()
            : this(true, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Always provide the context in the default constructor.
        /// </summary>
        public ReportPackage(IDataObjectsContext context)
            : this(true, context != null ? context : SpecificDataObjectsContext)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Internal constructor for clones.
        /// </summary>
        internal ReportPackage(bool createFromScratch, IDataObjectsContext context)
            : base(ReportPackageConstants.TypeName, context != null ? context : SpecificDataObjectsContext,
                createFromScratch)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Called from the DataObject factory.
        /// </summary>
        public ReportPackage(DataRow row)
            : this(row, ReportPackageConstants.TypeName, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Called from the DataObject factory.
        /// </summary>
        public ReportPackage(DataRow row, string typeName)
            : base(row, typeName, SpecificDataObjectsContext)
        {
        }

        /// <summary>
        /// Provide the context when copying over a remote connection.
        /// </summary>
        public ReportPackage(DataRow row, string typeName, IDataObjectsContext context)
            : base(row, typeName, context != null ? context : SpecificDataObjectsContext)
        {
            if (context != null)
                SpecificDataObjectsContext = context;
        }

        /// <summary>
        /// Advanced constructor for remote connections. Not for public use.
        /// </summary>
        internal ReportPackage(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region _properties

        public int MdtId
        {
            get { return (int)GetPropertyValue(0); }
            set { SetPropertyValue(0, value); }
        }

        public int WJ
        {
            get { return (int)GetPropertyValue(1); }
            set { SetPropertyValue(1, value); }
        }

        public int InsVersion
        {
            get { return (int)GetPropertyValue(2); }
            set { SetPropertyValue(2, value); }
        }

        public int DelVersion
        {
            get { return (int)GetPropertyValue(3); }
            set { SetPropertyValue(3, value); }
        }

        public string Username
        {
            get { return (string)GetPropertyValue(4); }
            set { SetPropertyValue(4, value); }
        }

        public string Application
        {
            get { return (string)GetPropertyValue(5); }
            set { SetPropertyValue(5, value); }
        }

        public string Name
        {
            get { return (string)GetPropertyValue(6); }
            set { SetPropertyValue(6, value); }
        }

        public Guid Guid
        {
            get { return (Guid)GetPropertyValue(7); }
            set { SetPropertyValue(7, value); }
        }

        public int Version
        {
            get { return (int)GetPropertyValue(8); }
            set { SetPropertyValue(8, value); }
        }

        public DateTime DateChanged
        {
            get { return (DateTime)GetPropertyValue(9); }
            set { SetPropertyValue(9, value); }
        }

        public string Data
        {
            get { return (string)GetPropertyValue(10); }
            set { SetPropertyValue(10, value); }
        }

        public int KostSystemNr
        {
            get { return (int)GetPropertyValue(11); }
            set { SetPropertyValue(11, value); }
        }
        #endregion

        #region _explicitimplementations

        IReportPackage IReportPackage.Clone()
        {
            return (IReportPackage)Clone();
        }
        IReportPackage IReportPackage.Copy()
        {
            return (IReportPackage)Copy();
        }
        bool IReportPackage.Equals(IReportPackage obj)
        {
            return Equals((object)obj);
        }
        #endregion
        #region _overrides

        public override IDataObject Clone()
        {
            ReportPackage clone = new ReportPackage();
            clone.InitClone();
            clone.CopyAllProperties(this);
            return clone;
        }
        public override IDataObject Copy()
        {
            ReportPackage copy = new ReportPackage();
            copy.InitClone();
            copy.CopyAllProperties(this);
            copy.CopyAllDataProperties(this);
            return copy;
        }

        public override string NameFromIndex(int propertyIndex)
        {
            return ReportPackageConstants.NameFromIndex(propertyIndex);
        }

        public override int IndexFromName(string propertyName)
        {
            return ReportPackageConstants.IndexFromName(propertyName);
        }

        public override object[] ToArray()
        {
            return new object[]{MdtId, WJ, InsVersion, DelVersion, Username, Application, Name, Guid, Version, DateChanged, Data, KostSystemNr};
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
}
