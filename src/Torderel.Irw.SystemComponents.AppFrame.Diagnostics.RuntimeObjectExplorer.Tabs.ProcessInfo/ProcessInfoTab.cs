using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms.Design;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.ProcessInfo
{
    #region ProcessInfoTab
    /// <summary>
    /// Tab showing the running process (memory, threads, handles) instead of the selected object.
    /// </summary>
    internal class ProcessInfoTab : PropertyTab
    {
        private Bitmap bitmap;

        /// <summary>
        /// A blank placeholder image; the grid requires one for every tab.
        /// </summary>
        public override Bitmap Bitmap
        {
            get { return bitmap ?? (bitmap = new Bitmap(16, 16)); }
        }

        public override string TabName
        {
            get { return "Process info"; }
        }

        /// <summary>
        /// The properties of the current process, read afresh on every call.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(Process.GetCurrentProcess(), attributes);
        }
    }
    #endregion ProcessInfoTab
}
