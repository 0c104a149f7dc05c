/*
 * Provides a checkbox for one wizard option, carrying step and option keys and its
 * OptionDependency list. It owns an ErrorProvider that exists only while the item has a parent.
 * The provider shows a warning when the item is checked but disabled by a dependency.
 * DisableByDependency uses that warning as a record of an earlier check, so it can restore the
 * check on re-enable.
 */
namespace Torderel.Irw.SystemComponents.StandardUI.Presentation.Wizard.TemplateWizard
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    class CheckBoxListItem : CheckBox
    {
        private ErrorProvider errorProvider;

        private string errorText;

        private WorkItemBase workItemBase;

        public CheckBoxListItem(WorkItemBase workItemBase, IEnumerable<OptionDependency> optionDependency)
        {
            this.OptionDependency = optionDependency;
            this.workItemBase = workItemBase;

            this.Padding = new Padding(0);
            this.Margin = new Padding(0);
        }

        internal string StepKey { get; set; }

        internal string OptionKey { get; set; }

        internal IEnumerable<OptionDependency> OptionDependency { get; private set; }

        /// <summary>
        /// Expects the ErrorProvider to exist, which is only true while the item has a parent.
        /// </summary>
        internal bool HasError
        {
            get { return !string.IsNullOrEmpty(this.errorProvider.GetError(this)); }
        }

        /// <summary>
        /// ErrorProviderPanel adds this width to its preferred size so the error icon has room. The
        /// value is 0 when there is no error.
        /// </summary>
        internal int ErrorImageWidth
        {
            get
            {
                return this.HasError ? this.errorProvider.GetIconPadding(this) + this.errorProvider.Icon.Width : 0;
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            if (this.errorProvider != null)
            {
                // The error is shown only for an item that is both checked and disabled. Any other
                // combination clears it.
                this.errorProvider.SetError(this, this.Checked && !this.Enabled ? this.errorText : string.Empty);
            }

            base.OnEnabledChanged(e);
        }

        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);

            if (this.Parent != null)
            {
                // A fresh provider and icon are created on each attach. On detach, the empty using
                // blocks just dispose the icon and the provider.
                this.errorProvider = new ErrorProvider();
                this.errorProvider.Icon = this.GetIcon();
            }
            else
            {
                if (this.errorProvider != null)
                {
                    using (this.errorProvider.Icon)
                    {
                    }

                    using (this.errorProvider)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// hasError is read before Enabled changes. errorText is set first because setting Enabled
        /// runs OnEnabledChanged, which reads it. Trace: a checked item gets a dependency, so the
        /// error is set and Checked becomes false. When the dependency is null again, hasError is
        /// true, the error clears and Checked becomes true.
        /// </summary>
        internal void DisableByDependency(OptionDependency optionDependency)
        {
            bool hasError = !string.IsNullOrEmpty(this.errorProvider.GetError(this));

            this.errorText = optionDependency == null ? null : optionDependency.ErrorText;

            this.Enabled = optionDependency == null;

            if (this.Enabled)
            {
                if (hasError)
                {
                    this.Checked = true;
                }
            }
            else if (!hasError)
            {
                this.Checked = false;
            }
        }

        private Icon GetIcon()
        {
            var workItemBase = this.workItemBase.GetPresentation("Message.Warning", "Torderel.Framework.Resources.CommonResources");

            if (workItemBase.Image == null)
            {
                return null;
            }

            // The bitmap is disposed once its HICON has been turned into the returned Icon.
            using (var image = new Bitmap(workItemBase.Image))
            {
                return Icon.FromHandle(image.GetHicon());
            }
        }
    }
}
