/*
 * Holds the parameters for a delta read: the kind of version comparison, the list version to
 * compare against, and the list type, which starts as DataObjectList.
 */
using Torderel.Framework.Diagnostics;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    public class DeltaReadingParam : ServiceParametersBase
    {
        private VersionType deltaType;

        public VersionType DeltaType
        {
            get
            {
                return deltaType;
            }
            set
            {
                deltaType = value;
            }
        }

        private TemporalDataVersion versionOfList;

        public TemporalDataVersion VersionOfList
        {
            get
            {
                return versionOfList;
            }
            set
            {
                // Assigning null throws through Guard. The field itself starts null, however, so
                // the getter returns null until a value has been set.
                Guard.ArgumentNotNull(value, "VersionOfList is null. Did you forget to set the ReadParam.ListInfo.AddDeltaInfo-property when reading data?");
                versionOfList = value;
            }
        }

        public ListType ListType { get; set; }

        public DeltaReadingParam()
        {
            ListType = ListType.DataObjectList;
        }
    }
}
