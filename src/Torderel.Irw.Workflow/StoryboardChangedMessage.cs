using System.Runtime.Serialization;

namespace Torderel.Irw.Workflow
{
    /// <summary>
    /// Event invoked when a storyboards state changes.
    /// </summary>
    [DataContract]
    public class StoryboardChangedMessage
    {
        /// <summary>
        /// DataContract serialization writes and restores these private readonly fields directly,
        /// without calling either constructor.
        /// </summary>
        [DataMember]
        private readonly StoryboardState oldState;

        [DataMember]
        private readonly StoryboardState newState;

        /// <summary>
        /// Creates a new instance of <see cref="StoryboardChangedMessage"/>.
        /// </summary>
        /// <param name="newState">New state.</param>
        public StoryboardChangedMessage(StoryboardState newState)
        {
            this.newState = newState;
            // None marks a message that carries no previous state.
            this.oldState = StoryboardState.None;
        }

        /// <summary>
        /// Creates a new instance of <see cref="StoryboardChangedMessage"/>.
        /// </summary>
        /// <param name="oldState">Old state.</param>
        /// <param name="newState">New state.</param>
        public StoryboardChangedMessage(StoryboardState oldState, StoryboardState newState)
        {
            this.oldState = oldState;
            this.newState = newState;
        }

        public StoryboardState NewState { get { return newState; } }

        public StoryboardState OldState { get { return oldState; } }
    }
}
