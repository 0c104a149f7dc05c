namespace Torderel.Irw.Workflow
{
    using System;

    /// <summary>
    /// Defines message topic templates for Workflows.
    /// </summary>
    public static class MessageTopicTemplates
    {
        /// <summary>
        /// Topic prefix for irw workflow (also use for submit message filter config)
        /// </summary>
        public const string IrwWorkflowPrefix = "WST:/Torderel/Irw/Workflow";

        /// <summary>
        /// Topic template for workflow
        /// Contract Workflow, Version 1
        /// {0} = workflow id
        /// </summary>
        public const string WorkflowTemplate = IrwWorkflowPrefix + "/{0}";                

        /// <summary>
        /// Topic template for workflow with activity
        /// Contract Workflow, Version 1
        /// {0} = workflow id
        /// {1} = activity id
        /// </summary>
        public const string WorkflowWithActivityTemplate = WorkflowTemplate + "/{1}";

        /// <summary>
        /// Topic template to subscribe to workflows
        /// </summary>
        /// <example>
        /// Only subscribable part in topic template is {0} for WorkflowId
        /// {1} for activity id is implictiy always valid by using wild card (* in topic)
        /// </example>
        public const string SubscribeToWorkflowTemplate = WorkflowTemplate + "/*";
    }
}
