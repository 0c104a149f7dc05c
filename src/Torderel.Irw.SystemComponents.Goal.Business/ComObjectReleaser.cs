namespace Torderel.Irw.SystemComponents.Goal.Business
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Collects the COM objects an export obtains from Excel and releases them all, last obtained first, when it is
    /// disposed; objects that are no COM objects are let go without a call.
    /// </summary>
    internal sealed class ComObjectReleaser : IDisposable
    {
        private readonly Stack<object> objects = new Stack<object>();

        /// <summary>
        /// Registers an object for release; null is ignored.
        /// </summary>
        /// <param name="comObject">The object.</param>
        internal void Add(object comObject)
        {
            if (comObject != null)
            {
                this.objects.Push(comObject);
            }
        }

        /// <summary>
        /// Releases the registered objects.
        /// </summary>
        public void Dispose()
        {
            while (this.objects.Count > 0)
            {
                object comObject = this.objects.Pop();
                if (Marshal.IsComObject(comObject))
                {
                    Marshal.ReleaseComObject(comObject);
                }
            }
        }
    }
}
