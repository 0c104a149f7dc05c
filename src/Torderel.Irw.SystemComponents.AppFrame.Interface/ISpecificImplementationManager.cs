namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Holds the implementations that a service component (e.g. "(Irw){...}") registers for an
    /// interface, so callers get the one that belongs to their database's component.
    /// </summary>
    public interface ISpecificImplementationManager
    {
        /// <summary>Registers an instance; a second registration under the same identifier fails.</summary>
        void RegisterInstance(SpecificImplementationIdentifier identifier, object instance);

        /// <summary>Removes the instance registered under the identifier.</summary>
        void UnregisterInstance(SpecificImplementationIdentifier identifier);

        /// <summary>The instance registered under the identifier.</summary>
        object GetInstance(SpecificImplementationIdentifier identifier);

        /// <summary>Whether an instance is registered under the identifier.</summary>
        bool ExistsInstance(SpecificImplementationIdentifier identifier);
    }
}
