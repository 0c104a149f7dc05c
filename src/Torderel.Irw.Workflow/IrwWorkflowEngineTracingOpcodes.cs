/*
 * Defines the engine's real-time tracing opcodes as static fields, each built by one private
 * factory that combines the domain and application inherited from the base classes, the engine
 * component, a module and an operation code. Callers only read the ready fields; the Module enum
 * is private, so a new module and operation pair is added as another field here.
 */
namespace Torderel.Irw.Workflow
{
	using Torderel.Framework.Diagnostics.RealTimeTracing;
	using TracingOPCode = Torderel.Framework.Diagnostics.RealTimeTracing.OPCode;

	internal sealed class IrwWorkflowEngineTracingOpcodes : WorkflowApplication
	{
		private const Component COMPONENT = Component.Engine;

		/// <summary>
		/// Private, so the class serves only as a holder of the static opcode fields.
		/// </summary>
		private IrwWorkflowEngineTracingOpcodes()
		{
		}

		/// <summary>
		/// Values start at 1 and count up in order, so CreateStoryboard is 6 and CreateOrGetTopic
		/// is 15; inserting or reordering a member shifts the number of every later member and so
		/// every opcode built from it.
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
			CreateOrGetTopic,
		}

		/// <summary>
		/// Implicit values start at 0 (Storyboard 0, Worker 11), while ActivityStep is pinned to 51
		/// and keeps that number whatever is added before it.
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
		/// For example SbCreate passes Storyboard (0) and CreateStoryboard (6), with the engine
		/// component (3) and no tags; the same operation under different modules, such as Put for
		/// KeyValueStore and WorkflowStore, yields distinct opcodes.
		/// </summary>
		private static TracingOPCode Create(Module module, OPCode code)
		{
			return new TracingOPCode(DOMAIN, (int)APPLICATION, (int)COMPONENT, (int)module, (int)code, default(OPCodeTags));
		}

		public static readonly TracingOPCode SbCreate = Create(Module.Storyboard, OPCode.CreateStoryboard);
		public static readonly TracingOPCode SbUpdate = Create(Module.Storyboard, OPCode.UpdateStoryboard);
		public static readonly TracingOPCode SbStore = Create(Module.Storyboard, OPCode.StoreInRepository);
		public static readonly TracingOPCode SbGet = Create(Module.Storyboard, OPCode.GetFromRepository);
		public static readonly TracingOPCode SbLog = Create(Module.Storyboard, OPCode.Log);

		public static readonly TracingOPCode WqEnqueue = Create(Module.Workqueue, OPCode.EnqueueActivity);
		public static readonly TracingOPCode WqCreateWorker = Create(Module.Workqueue, OPCode.CreateWorker);

		public static readonly TracingOPCode KvsPut = Create(Module.KeyValueStore, OPCode.Put);
		public static readonly TracingOPCode KvsGet = Create(Module.KeyValueStore, OPCode.Get);
		public static readonly TracingOPCode KvsRemove = Create(Module.KeyValueStore, OPCode.Remove);

		public static readonly TracingOPCode WfClear = Create(Module.WorkflowStore, OPCode.Clear);
		public static readonly TracingOPCode WfRemove = Create(Module.WorkflowStore, OPCode.Remove);
		public static readonly TracingOPCode WfGet = Create(Module.WorkflowStore, OPCode.Get);
		public static readonly TracingOPCode WfGetAll = Create(Module.WorkflowStore, OPCode.GetAll);
		public static readonly TracingOPCode WfPut = Create(Module.WorkflowStore, OPCode.Put);

		public static readonly TracingOPCode WorkerEnqueue = Create(Module.Worker, OPCode.EnqueueActivity);
		public static readonly TracingOPCode WorkerExecute = Create(Module.Worker, OPCode.Execute);

		public static readonly TracingOPCode CommitExecute = Create(Module.CommitStep, OPCode.Execute);
		public static readonly TracingOPCode CommitWorkflow = Create(Module.CommitWorflowStep, OPCode.Execute);
		public static readonly TracingOPCode CreateSbExecute = Create(Module.CreateStoryboardStep, OPCode.Execute);
		public static readonly TracingOPCode CreateWfExecute = Create(Module.CreateWorkflowStep, OPCode.Execute);
		public static readonly TracingOPCode PrepareRepoExecute = Create(Module.PrepareRepositoryStep, OPCode.Execute);
		public static readonly TracingOPCode ValidateExecute = Create(Module.ValidateWorkflowStep, OPCode.Execute);

		public static readonly TracingOPCode ActivityStepExecute = Create(Module.ActivityStep, OPCode.Execute);
		public static readonly TracingOPCode SdCreateOrGetTopic = Create(Module.Storyboard, OPCode.CreateOrGetTopic);
	}
}
