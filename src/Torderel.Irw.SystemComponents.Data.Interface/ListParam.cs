/*
 * Serializable list-reading options: the list type, which starts as DataObjectList, whether delta
 * information is added, and whether the list is read forward.
 */
using System;
using System.Xml.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    [XmlSerializerAssembly]
    public class ListParam : ServiceParametersBase
    {
        private ListType listType;
        private bool addDeltaInfo;
        private bool readForward;

        public ListParam()
        {
            listType = ListType.DataObjectList;
        }

        public ListType ListType
        {
            get
            {
                return listType;
            }
            set
            {
                listType = value;
            }
        }

        public bool AddDeltaInfo
        {
            get
            {
                return addDeltaInfo;
            }
            set
            {
                addDeltaInfo = value;
            }
        }

        public bool ReadForward
        {
            get
            {
                return readForward;
            }
            set
            {
                readForward = value;
            }
        }

        /// <summary>
        /// Copies only the three properties declared here, and anything inherited from
        /// ServiceParametersBase keeps the new instance's defaults. The copy can be changed without
        /// touching the source.
        /// </summary>
        public ListParam Copy()
        {
            return new ListParam { AddDeltaInfo = AddDeltaInfo, ListType = ListType, ReadForward = ReadForward };
        }
    }
}
