/*
 * Serializable holder for one untyped value, read back as a connection string by
 * InternalInfoReader when it holds a string.
 */
using System;

namespace Torderel.Irw.SystemComponents.Data.Interface
{
    [Serializable]
    public class InternalDataAccessInfo
    {
        private object data;
        public object Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
            }
        }
    }
}
