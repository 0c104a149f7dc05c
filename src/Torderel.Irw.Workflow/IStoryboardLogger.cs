using Torderel.Framework.ServiceBus.Crosscut;
using Torderel.Irw.Workflow.ActivityModel;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Provides an interface to log topic messages and to fail the storyboard.
    /// </summary>
    public interface IStoryboardLogger
    {
        /// <summary>
        /// Adds an error message to the storyboard topic. The storyboard will be flagged with warning status.
        /// </summary>
        /// <param name="msg">Log message.</param>
        void Error(string msg);

        /// <summary>
        /// Adds a message to the storyboard topic and changes the storyboard's activity's status. The storyboard will be flagged with failed state.
        /// </summary>
        /// <param name="msg">Log message.</param>
        void Fail(string msg);

        /// <summary>
        /// Adds an information message to the storyboard topic.
        /// </summary>
        /// <param name="msg">Log message.</param>
        void Infomation(string msg);
        
        /// <summary>
        /// Adds a warning message to the storyboard topic and changes the storyboard's activity's status. The storyboard will be flagged with warning state.
        /// </summary>
        /// <param name="msg">Log message.</param>
        void Warning(string msg);

        /// <summary>
        /// Topic with the same workflow token and key as this script.
        /// </summary>
        /// <param name="key">Topics's key.</param>
        /// <returns>Returns an <see cref="ActivityTopic"/> topic.</returns>
        ActivityTopic CreateOrGetTopic(string key);
    }
}
