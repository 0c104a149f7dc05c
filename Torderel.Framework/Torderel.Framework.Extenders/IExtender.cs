namespace Torderel.Framework.Extenders
{
    /// <summary>
    /// The context an extender works in (what is being extended and by whom); extenders that need none get null.
    /// </summary>
    public interface IExtenderContext
    {
    }

    /// <summary>
    /// Adds behaviour to an object it extends; an extendable object asks only its active extenders.
    /// </summary>
    public interface IExtender
    {
        /// <summary>
        /// Gets a value indicating whether the extender takes part.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Tells whether the extender can extend an object.
        /// </summary>
        /// <param name="extendee">The object.</param>
        /// <param name="extenderContext">The context, or null.</param>
        /// <returns>True when the extender can extend the object.</returns>
        bool CanExtend(object extendee, IExtenderContext extenderContext);
    }
}
