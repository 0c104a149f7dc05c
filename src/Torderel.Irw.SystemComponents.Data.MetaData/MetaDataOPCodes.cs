/*
 * Declares trace operation codes for the metadata component. Create combines the domain Irw, the
 * second argument 2, the component MetaData, a module from the private Module enum and a
 * per-module number. Numbering restarts at 1 in each module, so a code is identified by its module
 * and number together. The sealed class with a private constructor is never instantiated, and the
 * codes are static readonly fields set at type initialization.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.MetaData
{
    internal sealed class MetaDataOPCodes : SystemComponentsApplication
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "COMPONENT")]
        private const Component COMPONENT = Component.MetaData;

        private MetaDataOPCodes()
        {
        }

        /// <summary>
        /// Each value is cast to int as the module number of an OPCode, so renumbering a member
        /// changes every code in that module.
        /// </summary>
        private enum Module
        {
            None = 0,
            Object = 1,
            Init = 2,
            PropertyAccess = 3,
            TableData = 4,
            DataElement = 5,
            CreateTableColumns = 6
        }

        /// <summary>
        /// Unlike the data component's helper, it takes the module as an argument, so one class
        /// holds codes from several modules.
        /// </summary>
        private static OPCode Create(Module module, int code)
        {
            return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)module, code, OPCodeTags.None);
        }

        public static readonly OPCode Service = Create(Module.Object, 1);
        public static readonly OPCode Init = Create(Module.Init, 1);
        public static readonly OPCode InitDatapath = Create(Module.Init, 2);
        public static readonly OPCode CreateDOContext = Create(Module.Init, 3);
        public static readonly OPCode OnDemand = Create(Module.Init, 4);
        public static readonly OPCode BuildAliasTableList = Create(Module.Init, 5);
        public static readonly OPCode PrefetchTables = Create(Module.Init, 6);

        public static readonly OPCode SetProperty = Create(Module.PropertyAccess, 1);
        public static readonly OPCode GetProperty = Create(Module.PropertyAccess, 2);
        public static readonly OPCode SetDatapath = Create(Module.PropertyAccess, 3);
        public static readonly OPCode GetDatapath = Create(Module.PropertyAccess, 4);
        public static readonly OPCode GetTableData = Create(Module.TableData, 1);

        /// <summary>
        /// These continue the TableData numbering after GetTableData, at 2 and 3.
        /// </summary>
        public static readonly OPCode SetDBObjectMetadata = Create(Module.TableData, 2);
        public static readonly OPCode InitializeCreatorOnLoad = Create(Module.TableData, 3);

        public static readonly OPCode GetDataElement = Create(Module.DataElement, 1);
        public static readonly OPCode CreateTableColumns = Create(Module.CreateTableColumns, 1);

        /// <summary>
        /// Belongs to the CreateTableColumns module as its number 2, so it does not clash with
        /// PropertyAccess number 2.
        /// </summary>
        public static readonly OPCode SetPrimaryKey = Create(Module.CreateTableColumns, 2);
    }
}
