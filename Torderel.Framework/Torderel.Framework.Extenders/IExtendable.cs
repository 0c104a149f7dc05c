using System.Collections.Generic;

namespace Torderel.Framework.Extenders
{
    /// <summary>
    /// An object that extenders can extend; it is asked only for its active ones.
    /// </summary>
    public interface IExtendable
    {
        /// <summary>Gets the extenders.</summary>
        ICollection<IExtender> Extenders { get; }

        /// <summary>Adds an extender.</summary>
        void AddExtender(IExtender extender);

        /// <summary>Removes an extender.</summary>
        void RemoveExtender(IExtender extender);

        /// <summary>Removes every extender.</summary>
        void RemoveAllExtenders();

        /// <summary>Gets the active extenders of the type.</summary>
        IEnumerable<TExtender> GetActiveExtenders<TExtender>()
            where TExtender : class, IExtender;
    }
}
