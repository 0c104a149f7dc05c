/*
 * Extends DataProvider with an environment object, numbered info strings and numbered objects that
 * callers fill through the properties. The Get methods answer lookups from these, and
 * DefaultClientHandler turns their true or false into the 1 or 0 result codes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DVDISTRTLib2;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// DataProvider for use with the daemon component
    /// </summary>
    public class ExtendedDataProvider : DataProvider, IExtendeddataProvider
    {
        private object environment;
        private readonly Dictionary<int, string> infos = new Dictionary<int, string>();
        private readonly Dictionary<int, object> nextObjects = new Dictionary<int, object>();

        /// <summary>
        /// Constructor (necessary if derived classes need to be instantiated)
        /// </summary>
        public ExtendedDataProvider()
        {
        }


        public object Environment
        {
            get { return environment; }
            set { environment = value; }
        }

        public Dictionary<int, object> NextObjects
        {
            get { return nextObjects; }
        }

        public Dictionary<int, string> Infos
        {
            get { return infos; }
        }


        public bool GetEnvironment(out object outEnvironment)
        {
            outEnvironment = Environment;
            return outEnvironment != null;
        }

        public bool GetInfo(int dataId, out string info)
        {
            // TryGetValue leaves info null for a missing key, so both a missing id and an id
            // stored with a null value report false.
            Infos.TryGetValue(dataId, out info);
            return info != null;
        }

        public object GetNextObject(int objectId)
        {
            object ret;
            // A missing id returns null instead of throwing.
            NextObjects.TryGetValue(objectId, out ret);
            return ret;
        }
    }
}
