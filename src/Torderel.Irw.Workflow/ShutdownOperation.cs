using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Operation for initiating an orderly shutdown of the workflow system.
    /// </summary>
    [DataContract]
    public class ShutdownOperation : Torderel.Framework.ServiceBus.Crosscut.Operation
    {   
    }
}
