/*
 * A data contract that carries a workflow's activity tree as one business object, together with
 * its token, user and system, all four of them serialized.
 */
namespace Torderel.Irw.Workflow
{
    using System.Runtime.Serialization;
    using Torderel.Framework.ServiceBus;
    using ActivityModel;

    [DataContract]
    public class WorkflowContainer : BusinessObject
    {
        [DataMember]
        public Activity Workflow { get; set; }

        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string System { get; set; }
    }
}
