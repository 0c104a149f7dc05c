using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Properties
{
    #region PropertyGridServiceProxy
    /// <summary>
    /// Service provider that the explorer's grid view asks instead of its own. It answers
    /// <see cref="IUIService"/> itself, so a failed edit or invocation shows the real exception
    /// (unwrapped from reflection) with its type and stack; every other service comes from the grid.
    /// </summary>
    internal class PropertyGridServiceProxy : IServiceProvider, IUIService
    {
        private readonly PropertyGridRuntimeObjectExplorer propertyGrid;
        private readonly Hashtable styles = new Hashtable();

        public PropertyGridServiceProxy(PropertyGridRuntimeObjectExplorer propertyGrid)
        {
            this.propertyGrid = propertyGrid;
        }

        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IUIService))
            {
                return this;
            }

            return propertyGrid.GetServiceInternal(serviceType);
        }

        #endregion

        #region IUIService

        public IDictionary Styles
        {
            get { return styles; }
        }

        public bool CanShowComponentEditor(object component)
        {
            return false;
        }

        public IWin32Window GetDialogOwnerWindow()
        {
            return propertyGrid.FindForm();
        }

        public void SetUIDirty()
        {
        }

        public bool ShowComponentEditor(object component, IWin32Window parent)
        {
            return false;
        }

        public DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog(GetDialogOwnerWindow());
        }

        public void ShowError(string message)
        {
            ShowError(null, message);
        }

        public void ShowError(Exception ex)
        {
            ShowError(ex, null);
        }

        /// <summary>
        /// The exception text is the innermost reflection cause, e.g. the exception a method threw
        /// when invoked from the methods tab.
        /// </summary>
        public void ShowError(Exception ex, string message)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }

            string text = ex == null ? message : (string.IsNullOrEmpty(message) ? string.Empty : message + Environment.NewLine + Environment.NewLine) + ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace;
            MessageBox.Show(GetDialogOwnerWindow(), text, "Runtime object explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowMessage(string message)
        {
            ShowMessage(message, null, MessageBoxButtons.OK);
        }

        public void ShowMessage(string message, string caption)
        {
            ShowMessage(message, caption, MessageBoxButtons.OK);
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(GetDialogOwnerWindow(), message, caption, buttons);
        }

        public bool ShowToolWindow(Guid toolWindow)
        {
            return false;
        }

        #endregion
    }
    #endregion PropertyGridServiceProxy
}
