using System;
using System.Xml.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Parameterklasse für IInterProcessWaitEventService.WaitForInterProcessEvent
    /// </summary>
    [XmlSerializerAssembly]
    [Serializable]
    public class InterProcessWaitEventParams : ServiceParametersBase
    {
        /// <summary>
        /// Read-only after construction; the parameterless constructor for serialization leaves it
        /// null.
        /// </summary>
        private string eventName;

        public InterProcessWaitEventParams() { }

        /// <summary>
        /// Create new Parameters for WaitForInterProcessEvent
        /// </summary>
        /// <param name="eventName">die verwendeten InterProcessEvents</param>
        public InterProcessWaitEventParams(string eventName)
        {
            this.eventName = eventName;
        }

        /// <summary>
        /// Liefert den Namen des Events zurück
        /// </summary>
        public string EventName
        {
            get{return eventName;}
        }
    }
}
