/*
 * Supplies the "Methods" tab of a property grid, listing a component's methods through
 * MethodUtils.GetMethodProperties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
{
    #region Class MethodsPropertyTab
internal class MethodsTab : PropertyTab
    {
        public override Bitmap Bitmap
        {
            // A new Bitmap is read from the embedded resource on each get.
            get { return (Bitmap)Bitmap.FromStream(GetType().Assembly.GetManifestResourceStream("Torderel.Irw.SystemComponents.AppFrame.Diagnostics.Resources.VSObject_Method.bmp")); }
        }

        public override string TabName
        {
            get { return "Methods"; }
        }

        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            // Unlike the events tab, nothing is cached here, and the attributes argument is not
            // used.
            if (component != null)
            {
                return MethodUtils.GetMethodProperties(component);
            }

            return null;
        }
    }
    #endregion Class MethodsPropertyTab
}
