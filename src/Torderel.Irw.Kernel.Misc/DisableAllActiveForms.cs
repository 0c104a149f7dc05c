using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Torderel.Irw.Kernel.Misc
{
    /// <summary>
    /// Disables every enabled open form while it lives (e.g. while a modal job runs) and enables
    /// them again when disposed.
    /// </summary>
    public sealed class DisableAllActiveForms : IDisposable
    {
        private readonly List<Form> disabledForms = new List<Form>();

        /// <summary>Disables the open forms.</summary>
        public DisableAllActiveForms()
            : this(true)
        {
        }

        /// <summary>Disables the open forms when asked to.</summary>
        /// <param name="disable">Whether the forms are disabled.</param>
        public DisableAllActiveForms(bool disable)
        {
            if (!disable)
            {
                return;
            }
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form.Enabled)
                {
                    form.Enabled = false;
                    this.disabledForms.Add(form);
                }
            }
        }

        /// <summary>Enables the disabled forms again.</summary>
        public void Dispose()
        {
            foreach (Form form in this.disabledForms)
            {
                if (!form.IsDisposed)
                {
                    form.Enabled = true;
                }
            }
            this.disabledForms.Clear();
        }
    }
}
