/*
 * Exposes permit creation to COM callers with plain ints and strings instead of a Context. One
 * form returns the permit, and the other returns an int and hands back the permit and an error
 * message through out parameters. Dispose is declared directly because the interface does not
 * extend IDisposable.
 */
using System;
using System.Runtime.InteropServices;

namespace Torderel.Irw.SystemComponents.DataAccessDependent.Interface
{
    [ComVisible(true)]
    [Guid("21CF7306-D745-487d-9CBF-D4294FA44026")]
    public interface IAccessManagerInterop
    {
        IAccessPermitInterop GetNewAccessPermit(int berNr, int mdtNr, int wjBeginn, string datenpfad,
                                                string specificServiceComponentName, string accessPermitIdentifier,
                                                string simpleAdditionalStrParam);

        /// <summary>
        /// COM has no overloading, so type library export gives this method a suffixed name.
        /// </summary>
        int GetNewAccessPermit(int berNr, int mdtNr, int wjBeginn, string datenpfad,
                               string specificServiceComponentName, string accessPermitIdentifier,
                               string simpleAdditionalStrParam, out IAccessPermitInterop accessPermit,
                               out string errorMessage);

        void Dispose();
    }
}
