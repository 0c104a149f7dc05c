namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Enumeration for representing the state of a storyboard.
    /// </summary>
    public enum StoryboardState
    {
        /// <summary>
        /// State is <c>null</c> and thus undefined.
        /// </summary>
        None,

        /// <summary>
        /// Storyboard has just been created.
        /// </summary>
        Created,

        /// <summary>
        /// Activity has been assigned to the queue.
        /// </summary>
        Queued,

        /// <summary>
        /// Activity is waiting for a trigger.
        /// </summary>
        Waiting,

        /// <summary>
        /// Activity is executing.
        /// </summary>
        Executing,

        /// <summary>
        /// Activity has stopped executing and will no be re-execute.
        /// </summary>
        Finished,

        /// <summary>
        /// Execution of activity encountered an error.
        /// </summary>
        Error,

        /// <summary>
        /// Execution of activity encountered a warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Activity is being retried.
        /// </summary>
        Retrying,

        /// <summary>
        /// Activity has been cancelled.
        /// </summary>
        Canceled,

        /// <summary>
        /// Activity failed by exception and will not recovery automatically.
        /// </summary>
        Faulted,

        /// <summary>
        /// Activity has been paused.
        /// </summary>
        Paused,

        /// <summary>
        /// The members have implicit values in declaration order, with None = 0, so None is the
        /// default of an unset field. Inserting or reordering members changes the numbers of every
        /// later member, including any already stored or serialized.
        /// </summary>
        Restarting,
    }
}
