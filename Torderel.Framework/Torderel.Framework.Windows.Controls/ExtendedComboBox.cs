using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     The framework's combo box: a <see cref="ComboBox"/> with caption, null value text and drop-down width
    ///     fitted to its entries.
    /// </summary>
    public partial class ExtendedComboBox : MetaDataControlBase
    {
        private ExtendedComboBoxStyle dropDownStyle = ExtendedComboBoxStyle.DropDown;
        private bool readOnly;

        /// <summary>
        ///     The styles of the combo box.
        /// </summary>
        public enum ExtendedComboBoxStyle
        {
            /// <summary>The text can be typed.</summary>
            DropDown,

            /// <summary>The text can only be chosen.</summary>
            DropDownList
        }

        /// <summary>
        ///     Creates the combo box.
        /// </summary>
        public ExtendedComboBox()
        {
            this.ComboBox.SelectedIndexChanged += this.OnComboBoxSelectedIndexChanged;
            this.ComboBox.DropDown += this.OnComboBoxDropDown;
            this.ComboBox.Format += this.OnComboBoxFormat;
        }

        /// <summary>Raised when the selected item changes.</summary>
        public event EventHandler SelectedItemChanged;

        /// <summary>Gets or sets whether the text can be typed or only chosen.</summary>
        public ExtendedComboBoxStyle DropDownStyle
        {
            get
            {
                return this.dropDownStyle;
            }

            set
            {
                this.dropDownStyle = value;
                this.ComboBox.DropDownStyle = value == ExtendedComboBoxStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        /// <summary>
        ///     Gets or sets whether the text can not be typed, only chosen from the entries (the filter editor sets it on
        ///     the field of its editable rows).
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }

            set
            {
                this.readOnly = value;
                this.ComboBox.DropDownStyle = value || this.dropDownStyle == ExtendedComboBoxStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        /// <summary>Gets the entries.</summary>
        [Browsable(false)]
        public ComboBox.ObjectCollection Items
        {
            get { return this.ComboBox.Items; }
        }

        /// <summary>Gets or sets the list of entries.</summary>
        [DefaultValue(null)]
        public object DataSource
        {
            get { return this.ComboBox.DataSource; }
            set { this.ComboBox.DataSource = value; }
        }

        /// <summary>Gets or sets the property shown for an entry.</summary>
        [DefaultValue("")]
        public string DisplayMember
        {
            get { return this.ComboBox.DisplayMember; }
            set { this.ComboBox.DisplayMember = value; }
        }

        /// <summary>Gets or sets the property whose value <see cref="SelectedValue"/> holds.</summary>
        [DefaultValue("")]
        public string ValueMember
        {
            get { return this.ComboBox.ValueMember; }
            set { this.ComboBox.ValueMember = value; }
        }

        /// <summary>Gets or sets the selected entry.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedItem
        {
            get { return this.ComboBox.SelectedItem; }
            set { this.ComboBox.SelectedItem = value; }
        }

        /// <summary>Gets or sets the <see cref="ValueMember"/> value of the selected entry.</summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object SelectedValue
        {
            get { return this.ComboBox.SelectedValue; }
            set { this.ComboBox.SelectedValue = value; }
        }

        /// <summary>Gets or sets the position of the selected entry.</summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            get { return this.ComboBox.SelectedIndex; }
            set { this.ComboBox.SelectedIndex = value; }
        }

        /// <summary>Gets or sets the width of the drop-down list.</summary>
        public int DropDownWidth
        {
            get { return this.ComboBox.DropDownWidth; }
            set { this.ComboBox.DropDownWidth = value; }
        }

        /// <summary>Gets the number of selected characters of the text.</summary>
        [Browsable(false)]
        public int SelectionLength
        {
            get { return this.ComboBox.SelectionLength; }
        }

        /// <summary>Gets or sets how typed text is completed.</summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return this.ComboBox.AutoCompleteMode; }
            set { this.ComboBox.AutoCompleteMode = value; }
        }

        /// <summary>Gets or sets where completions come from.</summary>
        public AutoCompleteSource AutoCompleteSource
        {
            get { return this.ComboBox.AutoCompleteSource; }
            set { this.ComboBox.AutoCompleteSource = value; }
        }

        /// <summary>Gets or sets whether the drop-down list is as wide as its widest entry.</summary>
        public bool AutoSetDropDownWidth { get; set; }

        /// <summary>Gets or sets what is shown for a null entry.</summary>
        public NullConversionType NullConversion { get; set; }

        /// <summary>Gets or sets the text shown for a null entry.</summary>
        [DefaultValue(null)]
        public string NullValueText { get; set; }

        /// <summary>Gets the inner combo box.</summary>
        protected ComboBox ComboBox
        {
            get { return (ComboBox)this.InnerControl; }
        }

        /// <inheritdoc />
        protected override Control CreateInnerControl()
        {
            return new ComboBox();
        }

        private void OnComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.SelectedItemChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnComboBoxDropDown(object sender, EventArgs e)
        {
            if (!this.AutoSetDropDownWidth || this.ComboBox.Items.Count == 0)
            {
                return;
            }

            int widest = this.ComboBox.Items.Cast<object>()
                .Select(item => TextRenderer.MeasureText(this.ComboBox.GetItemText(item), this.ComboBox.Font).Width)
                .Max();
            this.ComboBox.DropDownWidth = Math.Max(this.ComboBox.Width, widest + SystemInformation.VerticalScrollBarWidth);
        }

        private void OnComboBoxFormat(object sender, ListControlConvertEventArgs e)
        {
            if (this.NullConversion == NullConversionType.Text && (e.ListItem == null || e.ListItem == DBNull.Value))
            {
                e.Value = this.NullValueText ?? string.Empty;
            }
        }
    }
}
