using System.Collections.Generic;

namespace Torderel.Irw.SystemComponents.ServiceProvider.Interface
{
    /// <summary>
    /// Von einem Objekt gelieferte COCIS und Laufzeit-Fehlerinformationen.
    /// Jedes Fehler-Objekt wird dargestellt durch ein IErrorInfo-Objekt.
    /// </summary>
    public interface IErrorInfoCollection : IEnumerable<IErrorInfo>
    {
        /// <summary>
        /// Removes every entry so the collection can be refilled.
        /// </summary>
        void Clear();
        /// <summary>
        /// Write-only; assigning replaces or adds the error entries from the given text.
        /// </summary>
        string Fill { set; }
        Torderel.Irw.SystemComponents.ServiceProvider.Interface.IErrorInfo this[int index] { get; }
        int Count { get; }
    }
}
