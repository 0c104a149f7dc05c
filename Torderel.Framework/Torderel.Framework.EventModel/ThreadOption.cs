namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// The thread a subscriber is called on. Several names stand for the same option: the callers
    /// use them interchangeably.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>The thread that fires the event.</summary>
        Publisher,

        /// <summary>The user interface thread; a call from another thread is marshalled to it.</summary>
        UserInterface,

        /// <summary>A thread pool thread; the publisher does not wait.</summary>
        Background,

        /// <summary>Same as <see cref="Publisher"/>.</summary>
        PublisherThread = Publisher,

        /// <summary>Same as <see cref="Publisher"/>.</summary>
        Caller = Publisher,

        /// <summary>Same as <see cref="Publisher"/>.</summary>
        Sender = Publisher,

        /// <summary>Same as <see cref="UserInterface"/>.</summary>
        Main = UserInterface,

        /// <summary>Same as <see cref="Background"/>.</summary>
        BackgroundThread = Background,

        /// <summary>Same as <see cref="Background"/>.</summary>
        BackgroundThreadIfAvailable = Background,
    }
}
