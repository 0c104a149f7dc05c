using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     A group of option buttons, one per item of the data source (its <see cref="DisplayMember"/> as the text);
    ///     the checked one gives the <see cref="SelectedValue"/> (its <see cref="ValueMember"/>).
    /// </summary>
    public class ExtendedOptionSet : FlowLayoutPanel
    {
        private object dataSource;
        private string displayMember = string.Empty;
        private string valueMember = string.Empty;
        private int itemSpacingVertical = 4;
        private bool rebuilding;

        /// <summary>
        ///     Creates the empty option set.
        /// </summary>
        public ExtendedOptionSet()
        {
            this.FlowDirection = FlowDirection.TopDown;
            this.WrapContents = false;
        }

        /// <summary>Raised when another option is checked.</summary>
        public event EventHandler SelectedItemChanged;

        /// <summary>Gets or sets the id of the data element the option set edits.</summary>
        [DefaultValue(0L)]
        public long DataElementId { get; set; }

        /// <summary>Gets or sets the items, a list or list source.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return this.dataSource; }
            set { this.dataSource = value; this.Rebuild(); }
        }

        /// <summary>Gets or sets the property of the items shown as the option text.</summary>
        [DefaultValue("")]
        public string DisplayMember
        {
            get { return this.displayMember; }
            set { this.displayMember = value ?? string.Empty; this.Rebuild(); }
        }

        /// <summary>Gets or sets the property of the items that gives the selected value.</summary>
        [DefaultValue("")]
        public string ValueMember
        {
            get { return this.valueMember; }
            set { this.valueMember = value ?? string.Empty; }
        }

        /// <summary>Gets or sets the vertical space between two options.</summary>
        [DefaultValue(4)]
        public int ItemSpacingVertical
        {
            get { return this.itemSpacingVertical; }
            set { this.itemSpacingVertical = value; this.Rebuild(); }
        }

        /// <summary>Gets or sets the value of the checked option (null when none is).</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedValue
        {
            get
            {
                foreach (RadioButton button in this.Controls)
                {
                    if (button.Checked)
                    {
                        return GetMember(button.Tag, this.valueMember);
                    }
                }

                return null;
            }

            set
            {
                foreach (RadioButton button in this.Controls)
                {
                    button.Checked = Equals(GetMember(button.Tag, this.valueMember), value);
                }
            }
        }

        private static object GetMember(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
            {
                return item;
            }

            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(member, true);
            return property == null ? item : property.GetValue(item);
        }

        private void Rebuild()
        {
            object selected = this.SelectedValue;
            this.rebuilding = true;
            this.SuspendLayout();
            try
            {
                while (this.Controls.Count > 0)
                {
                    Control button = this.Controls[0];
                    this.Controls.RemoveAt(0);
                    button.Dispose();
                }

                IList items = this.dataSource == null ? null : ListBindingHelper.GetList(this.dataSource) as IList;
                if (items == null)
                {
                    return;
                }

                foreach (object item in items)
                {
                    var button = new RadioButton
                    {
                        AutoSize = true,
                        Tag = item,
                        Text = Convert.ToString(GetMember(item, this.displayMember)),
                        Margin = new Padding(0, 0, 0, this.itemSpacingVertical)
                    };
                    button.CheckedChanged += this.OnButtonCheckedChanged;
                    this.Controls.Add(button);
                }
            }
            finally
            {
                this.ResumeLayout();
                this.rebuilding = false;
            }

            this.SelectedValue = selected;
        }

        private void OnButtonCheckedChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.SelectedItemChanged;
            if (!this.rebuilding && ((RadioButton)sender).Checked && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
