namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Which subscribers a publication reaches, measured from the publisher's work item. Several
    /// names stand for the same scope: the callers use them interchangeably.
    /// </summary>
    public enum PublicationScope
    {
        /// <summary>Every subscriber of the topic.</summary>
        Global,

        /// <summary>Only subscribers of the publisher's own work item.</summary>
        WorkItem,

        /// <summary>Subscribers of the publisher's work item and of the work items below it.</summary>
        Descendants,

        /// <summary>Same as <see cref="WorkItem"/>.</summary>
        Local = WorkItem,

        /// <summary>Same as <see cref="Global"/>.</summary>
        Application = Global,

        /// <summary>Same as <see cref="Global"/>.</summary>
        ApplicationInstance = Global,

        /// <summary>Same as <see cref="Global"/>.</summary>
        Module = Global,

        /// <summary>Same as <see cref="Descendants"/>.</summary>
        Children = Descendants,

        /// <summary>Same as <see cref="Descendants"/>.</summary>
        Hierarchical = Descendants,

        /// <summary>Same as <see cref="Descendants"/>.</summary>
        WorkItemAndDescendants = Descendants,

        /// <summary>Same as <see cref="Descendants"/>.</summary>
        WorkItemHierarchy = Descendants,
    }
}
