namespace Torderel.Irw.SystemComponents.Goal.Business
{
    /// <summary>
    /// The calls of <see cref="System.Runtime.InteropServices.Marshal"/> the exports make on Excel's objects. Those
    /// are COM objects only where Excel itself runs; the stand-in for Excel (stubs/Microsoft.Office) hands out
    /// managed objects, which the release calls let go without a call (the framework's own calls refuse them).
    /// The exports' code names Marshal inside this namespace, so it reaches these members.
    /// </summary>
    internal static class Marshal
    {
        /// <summary>Whether the object is a COM object.</summary>
        internal static bool IsComObject(object o)
        {
            return o != null && System.Runtime.InteropServices.Marshal.IsComObject(o);
        }

        /// <summary>Releases one reference of a COM object; 0 for any other object.</summary>
        internal static int ReleaseComObject(object o)
        {
            return IsComObject(o) ? System.Runtime.InteropServices.Marshal.ReleaseComObject(o) : 0;
        }

        /// <summary>Releases every reference of a COM object; 0 for any other object.</summary>
        internal static int FinalReleaseComObject(object o)
        {
            return IsComObject(o) ? System.Runtime.InteropServices.Marshal.FinalReleaseComObject(o) : 0;
        }

        /// <summary>The running instance of the program with the ProgID.</summary>
        internal static object GetActiveObject(string progId)
        {
            return System.Runtime.InteropServices.Marshal.GetActiveObject(progId);
        }
    }
}
