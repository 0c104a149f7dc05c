namespace Torderel.Irw.SystemComponents.StandardUI.Interface
{
    using System;
    using Torderel.Framework.ActionModel;

    /// <summary>
    /// The methods a user of the list browser sets to decide the status of its actions itself;
    /// an action whose method is null gets the list browser's own status.
    /// </summary>
    public class StandardBrowsingActionStatusDelegateDefinition
    {
        /// <summary>Gets or sets the status method of "new".</summary>
        public Action<CommandStatusQueryResult> CreateNew { get; set; }

        /// <summary>Gets or sets the status method of "modify".</summary>
        public Action<CommandStatusQueryResult> Modify { get; set; }

        /// <summary>Gets or sets the status method of "delete".</summary>
        public Action<CommandStatusQueryResult> Delete { get; set; }

        /// <summary>Gets or sets the status method of "delete all rows".</summary>
        public Action<CommandStatusQueryResult> DeleteAllRows { get; set; }

        /// <summary>Gets or sets the status method of "delete selected rows".</summary>
        public Action<CommandStatusQueryResult> DeleteSelectedRows { get; set; }
    }
}
