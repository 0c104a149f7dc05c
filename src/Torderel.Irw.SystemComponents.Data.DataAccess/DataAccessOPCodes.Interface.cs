/*
 * Defines trace operation codes for the data component. Each nested category class builds its
 * codes through a Create helper. The helper fixes the domain Irw, the second argument 2, the
 * component Data and the module of that class, so only the per-code number varies. The Object
 * class holds the codes of the Object module, numbered 1 to 9. Private constructors keep the
 * holder classes from being instantiated, and the codes are static readonly fields set when each
 * type is initialized.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.DataAccess
{
    internal class DataAccessOPCodes : SystemComponentsApplication
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "COMPONENT")]
        private const Component COMPONENT = Component.Data;

        private DataAccessOPCodes()
        {
        }

        /// <summary>
        /// Each value is cast to int and passed as the module number of an OPCode, so renumbering a
        /// member changes every code built from it.
        /// </summary>
        private enum Module
        {
            None = 0,
            Object = 1,
            LowLevel = 2,
            RecordSet = 3,
            Event = 4,
            Service = 5,
            DbManager = 6,
            Specific = 7,
            StatementCreator = 9,
            Error = 10,
            Cache = 11,
            Internal = 12,
            TempTable = 13
        }

        /// <summary>
        /// Store all OPCodes for this component in the following categories:
        /// Object, LowLevel, [BusinessLogic, UI, Service], Event
        /// </summary>
        internal sealed class Object : DataAccessOPCodes
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MODULE")]
            private const Module MODULE = DataAccessOPCodes.Module.Object;

            private Object()
            {
            }

            /// <summary>
            /// Every field of this class goes through here, so all of them share domain, component
            /// and module and differ only in code.
            /// </summary>
            private static OPCode Create(int code)
            {
                return new OPCode(OPDomain.Irw, 2, (int)COMPONENT, (int)MODULE, code, OPCodeTags.None);
            }

            /// <summary>
            /// Numbers 1 to 9 are distinct within the Object module, so a new entry takes the next
            /// free number.
            /// </summary>
            public static readonly OPCode Connection = Create(1);
            public static readonly OPCode Transaction = Create(2);
            public static readonly OPCode DataReader = Create(3);
            public static readonly OPCode SmartListReader = Create(4);
            public static readonly OPCode AsyncResult = Create(5);
            public static readonly OPCode SmartEnumerator = Create(6);
            public static readonly OPCode TempTable = Create(7);
            public static readonly OPCode IntListReader = Create(8);
            public static readonly OPCode StringListReader = Create(9);
        }
    }
}
