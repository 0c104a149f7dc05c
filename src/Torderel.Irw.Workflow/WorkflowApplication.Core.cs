/*
 * Builds the fixed trace opcodes for the workflow engine. WorkflowApplication pins the application
 * code to Workflow. IrwWorkflowEngineTracingOpcodes then combines the Irw domain, that
 * application, the Engine component, a module and an operation into one static TraceOPCode per
 * traced action, each with no tags. Callers only read the static fields.
 */
using Torderel.Framework.Diagnostics.RealTimeTracing;
using Torderel.Irw.BusinessComponents;
using TraceOPCode = Torderel.Framework.Diagnostics.RealTimeTracing.OPCode;

namespace Torderel.Irw.Workflow
{
    public abstract class WorkflowApplication : IrwDomain
    {
        /// <summary>
        /// Cast to int this is 21, the Workflow member of the inherited Application enum.
        /// </summary>
        protected const IrwDomain.Application APPLICATION = Application.Workflow;

        #region Fields
        // ReSharper disable InconsistentNaming
        protected enum Component
        {
            None = 0,
            Common = 1,
            Client = 2,
            /// <summary>
            /// Engine, value 3, is the component stamped on every opcode in the class below.
            /// </summary>
            Engine = 3    // IrwWorkflowEngine
        }
        // ReSharper restore InconsistentNaming
        #endregion
    }

    internal sealed class IrwWorkflowEngineTracingOpcodes : WorkflowApplication
    {
        private const Component COMPONENT = Component.Engine;    // IrwWorkflowEngine
        /// <summary>
        /// Private, so the class is used only through its static fields.
        /// </summary>
        private IrwWorkflowEngineTracingOpcodes()
        {
        }

        #region Methods
        /// <summary>
        /// Turns the enum values into the numeric parts of a trace opcode. Inside this class,
        /// OPCode names the nested enum, so the framework type is reached through the TraceOPCode
        /// alias.
        /// </summary>
        private static TraceOPCode Create(Module module, OPCode code)
        {
            return new TraceOPCode(DOMAIN, (int)APPLICATION, (int)COMPONENT, (int)module, (int)code, OPCodeTags.None);
        }
        #endregion

        #region Fields
        #region IrwStoryboard
        /// <summary>
        /// Example: SbCreate becomes domain Irw, application 21, component 3, module 0 for
        /// Storyboard and code 6 for CreateStoryboard.
        /// </summary>
        public static readonly TraceOPCode SbCreate = Create(Module.Storyboard, OPCode.CreateStoryboard);
        public static readonly TraceOPCode SbUpdate = Create(Module.Storyboard, OPCode.UpdateStoryboard);
        public static readonly TraceOPCode SbStore = Create(Module.Storyboard, OPCode.StoreInRepository);
        public static readonly TraceOPCode SbGet = Create(Module.Storyboard, OPCode.GetFromRepository);
        public static readonly TraceOPCode SbLog = Create(Module.Storyboard, OPCode.Log);
        public static readonly TraceOPCode SdCreateOrGetTopic = Create(Module.Storyboard, OPCode.CreateOrGetTopic);
        #endregion

        #region WorkQueue
        /// <summary>
        /// EnqueueActivity (10) appears here under module 1 and again for Worker under module 11;
        /// the module number keeps the two apart.
        /// </summary>
        public static readonly TraceOPCode WqEnqueue = Create(Module.Workqueue, OPCode.EnqueueActivity);
        public static readonly TraceOPCode WqCreateWorker = Create(Module.Workqueue, OPCode.CreateWorker);
        #endregion

        #region KeyValueStore
        public static readonly TraceOPCode KvsPut = Create(Module.KeyValueStore, OPCode.Put);
        public static readonly TraceOPCode KvsGet = Create(Module.KeyValueStore, OPCode.Get);
        public static readonly TraceOPCode KvsRemove = Create(Module.KeyValueStore, OPCode.Remove);
        #endregion

        #region WorkflowStore
        /// <summary>
        /// Remove (5) also appears for KeyValueStore. WorkflowStore is module 2 and KeyValueStore
        /// is module 3, so the two codes stay distinct.
        /// </summary>
        public static readonly TraceOPCode WfClear = Create(Module.WorkflowStore, OPCode.Clear);
        public static readonly TraceOPCode WfRemove = Create(Module.WorkflowStore, OPCode.Remove);
        public static readonly TraceOPCode WfGet = Create(Module.WorkflowStore, OPCode.Get);
        public static readonly TraceOPCode WfGetAll = Create(Module.WorkflowStore, OPCode.GetAll);
        public static readonly TraceOPCode WfPut = Create(Module.WorkflowStore, OPCode.Put);
        #endregion

        #region Worker
        public static readonly TraceOPCode WorkerEnqueue = Create(Module.Worker, OPCode.EnqueueActivity);
        public static readonly TraceOPCode WorkerExecute = Create(Module.Worker, OPCode.Execute);
        #endregion

        #region Workflow Steps
        public static readonly TraceOPCode CommitExecute = Create(Module.CommitStep, OPCode.Execute);
        public static readonly TraceOPCode CommitWorkflow = Create(Module.CommitWorflowStep, OPCode.Execute);
        public static readonly TraceOPCode CreateSbExecute = Create(Module.CreateStoryboardStep, OPCode.Execute);
        public static readonly TraceOPCode CreateWfExecute = Create(Module.CreateWorkflowStep, OPCode.Execute);
        public static readonly TraceOPCode PrepareRepoExecute = Create(Module.PrepareRepositoryStep, OPCode.Execute);
        public static readonly TraceOPCode ValidateExecute = Create(Module.ValidateWorkflowStep, OPCode.Execute);
        /// <summary>
        /// ActivityStep uses module 51, set explicitly apart from the step modules that are
        /// numbered by position.
        /// </summary>
        public static readonly TraceOPCode ActivityStepExecute = Create(Module.ActivityStep, OPCode.Execute);
        #endregion

        #region Op code enums
        /// <summary>
        /// Members take values by position starting at 0. Inserting or reordering members shifts
        /// the number that every later opcode carries, while ActivityStep stays pinned to 51.
        /// </summary>
        private enum Module
        {
            Storyboard,
            Workqueue,
            WorkflowStore,
            KeyValueStore,
            RollbackStep,
            PrepareRepositoryStep,
            CommitStep,
            CreateWorkflowStep,
            ValidateWorkflowStep,
            CreateStoryboardStep,
            CommitWorflowStep,
            Worker,
            
            ActivityStep = 51,
        }

        /// <summary>
        /// Numbered by position starting at 1, so Execute is 1 and CreateOrGetTopic is 15.
        /// Reordering the members changes the codes emitted.
        /// </summary>
        internal enum OPCode
        {
            Execute = 1,
            Rollback,
            Put,
            Get,
            Remove,
            CreateStoryboard,
            UpdateStoryboard,
            StoreInRepository,
            GetFromRepository,
            EnqueueActivity,
            GetAll,
            CreateWorker,
            Clear,
            Log,
            CreateOrGetTopic
        }
        #endregion
        #endregion
    }
}
