/*
 * Builds a configuration form from the XML stored in a report's custom properties and exposes the
 * values the user enters as named variables. On load, each custom property whose name contains
 * "konfig" is parsed, and its root element is turned recursively into controls: Group elements
 * become collapsible panels with their own table, and TextBox, CheckBox and ComboBox elements
 * become input controls. Element attributes are applied to matching control properties by name,
 * after conversion from text. An attribute value starting with "$" binds that property to a
 * variable in a shared VariablenTypeDescriptor, which GetVariablen reads back. RangeRegEx parses
 * ComboBox item lists, and ExpectedTypeBinder limits which types a binary-serialized attribute may
 * bind to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation
{
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.Reports.Presentation;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Xml.Linq;
    using System.Xml.XPath;



    /// <summary>
    /// User control that shows one configuration row per konfig property of the report, inside a
    /// scrolling flow panel that holds the main table.
    /// </summary>
    public class ConfigurationWindow : UserControl
    {
        Dictionary<string, object> mDicVariablen = new Dictionary<string, object>();
        /// <summary>
        /// Source report; it is only read when the control loads.
        /// </summary>
        RDL.Report mReport;
        /// <summary>
        /// Single data source shared by every "$" binding, so controls bound to the same variable
        /// name share one value.
        /// </summary>
        VariablenTypeDescriptor m_VarTypDescriptor = new VariablenTypeDescriptor();
        /// <summary>
        /// Main three-column table; it stays null until Form1_Load runs.
        /// </summary>
        TableLayoutPanel mTableLayoutMain;
        FlowLayoutPanel mFlowLayoutMain;
        private IContainer components;

        public ConfigurationWindow(Torderel.Irw.SystemComponents.IrwDruck.RDL.Report report)
        {
            // Runs first so that the Load handler is wired before the report is stored.
            InitializeComponent();
            Guard.ArgumentNotNull(report, " keine Report übergeben");
            mReport = report;
        }

        /// <summary>
        /// Load handler, wired in InitializeComponent. It reloads the report as a model, creates
        /// the flow panel and the main table, then builds one entry per konfig property.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report reportModel = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report.Load(this.mReport.CreateNavigator().ReadSubtree());
            SizeChanged += Form1_SizeChanged;
            BuildMainFlowLayoutPanel();
            // All custom properties are counted, not only the konfig ones, so the table may get
            // more AutoSize rows than it uses. The +2 is for the fixed top and bottom spacer rows:
            // for example, 3 properties give RowCount 5, with rows 1 to 3 for content.
            int cnt = reportModel.Descendants<Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.CustomProperty>().Count();
            BuildMainTableLayoutPanel(cnt + 2);
            // Starts at 1 because row 0 is the 8-pixel spacer row.
            int configPos = 1;
            foreach (var cp in reportModel.Descendants<Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.CustomProperty>())
            {
                try
                {
                    // The name match is case-insensitive, and the property value must hold an XML
                    // document.
                    if (cp.GetName().ToLower().Contains("konfig"))
                    {
                        XDocument document = XDocument.Parse((string)cp.Value);
                        XPathNavigator navi = document.CreateNavigator();
                        foreach (XPathNavigator item in navi.Select("./*"))
                        {
                            BuildConfigObjekt(item, cp.GetName(), mTableLayoutMain, configPos);
                            configPos++;
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // Errors are reported per property, and the loop goes on with the next one.
                    MessageBox.Show(ex1.Message, "Fehler");
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad raises Load, so Form1_Load has already created the panels before the
            // size sync below reads them.
            base.OnLoad(e);
            Form1_SizeChanged(this, e);
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the main table at least as large as the visible flow panel, so it fills the
            // area after every resize.
            mTableLayoutMain.MinimumSize = new Size(mFlowLayoutMain.Size.Width, mFlowLayoutMain.Size.Height);
        }

        /// <summary>
        /// Recursively places one XML element into the given table at row pos. A Group becomes a
        /// collapsible panel holding its own table, and any other element becomes a single control.
        /// </summary>
        private void BuildConfigObjekt(XPathNavigator navigator, string name, TableLayoutPanel parent, int pos)
        {
            if (navigator.Name == "Group")
            {
                // The search looks only at the direct children of the parent table and matches the
                // control Name against the Group's Name attribute, so a Group whose panel is found
                // there is merged into it.
                var gb = parent.Controls.Find(navigator.GetAttribute("Name", ""), false).FirstOrDefault() as ExtendedCollapsiblePanel;
                int rowcount = 0;
                TableLayoutPanel table;
                if (gb != null)
                {
                    table = gb.Controls.Find("tableLayoutPanel1", false).FirstOrDefault() as TableLayoutPanel;
                    if (table != null)
                    {
                        // Children of a reused group are appended after its existing rows. For
                        // example, an inner table with RowCount 5 places its first new child at
                        // row 5 and RowCount becomes 6.
                        rowcount = table.RowCount;
                        table.RowCount++;
                    }
                }
                else
                {
                    // A new group's table gets the child count plus 2 spacer rows, with children
                    // at rows 1 to n. For example, 3 children give RowCount 5 and rows 1, 2 and 3.
                    rowcount = 1;
                    gb = buildCollapselPanel(navigator.GetAttribute("Name", ""), parent, pos);
                    table = BuildTableLayoutPanel(navigator.Select("./*").Count + 2, gb);
                    AssignStdProperties(gb, navigator);
                }
                foreach (XPathNavigator item in navigator.Select("./*"))
                {
                    BuildConfigObjekt(item, name, table, rowcount);
                    rowcount++;
                }
                RefreshSize(gb);
            }
            else
            {
                // The element name chooses the control type, and the Label attribute becomes part
                // of the control name.
                BuildControl(navigator.GetAttribute("Label", ""), navigator.Name, parent, pos, navigator);
            }
        }

        /// <summary>
        /// Creates the top-down, auto-scrolling host that fills this control. The main table is
        /// added to it later, in BuildMainTableLayoutPanel.
        /// </summary>
        private void BuildMainFlowLayoutPanel()
        {
            this.mFlowLayoutMain = new System.Windows.Forms.FlowLayoutPanel();
            this.mFlowLayoutMain.AutoScroll = true;
            this.mFlowLayoutMain.AutoScrollMinSize = new System.Drawing.Size(0, 50);
            this.mFlowLayoutMain.AutoSize = true;
            this.mFlowLayoutMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mFlowLayoutMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFlowLayoutMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.mFlowLayoutMain.Location = new System.Drawing.Point(3, 182);
            this.mFlowLayoutMain.MinimumSize = new System.Drawing.Size(0, 50);
            this.mFlowLayoutMain.Name = "flowLayoutPanelPanels";
            this.mFlowLayoutMain.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height);
            this.mFlowLayoutMain.TabIndex = 0;
            this.mFlowLayoutMain.SizeChanged += new System.EventHandler(this.extendedCollapsible1_SizeChanged);
            this.Controls.Add(this.mFlowLayoutMain);
        }

        /// <summary>
        /// Three columns, of which only the middle one holds content: an 8-pixel margin, a 100 %
        /// content column and a 13-pixel margin. Rows beyond countRow are added automatically
        /// through GrowStyle.AddRows.
        /// </summary>
        private void BuildMainTableLayoutPanel(int countRow)
        {
            this.mTableLayoutMain = new System.Windows.Forms.TableLayoutPanel()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ColumnCount = 3,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = SystemColors.Control,
                MinimumSize = new Size(300, 0),
                GrowStyle = TableLayoutPanelGrowStyle.AddRows,
                Dock = DockStyle.Fill
            };
            // Content is always placed in column 1, so these margin widths set the visible
            // padding.
            this.mTableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            this.mTableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.mTableLayoutMain.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 13f));

            this.mTableLayoutMain.Location = new Point(12, 12);
            this.mTableLayoutMain.Name = "tableLayoutMain";
            this.mTableLayoutMain.RowCount = countRow;
            this.mTableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 8f));
            for (int i = 0; i < countRow - 2; i++)
            {
                this.mTableLayoutMain.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            this.mTableLayoutMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 13f));
            this.mTableLayoutMain.TabIndex = 4;
            this.mFlowLayoutMain.Controls.Add(this.mTableLayoutMain);
        }

        /// <summary>
        /// Builds the inner table of a group with the same column and row layout as the main table.
        /// The fixed Name "tableLayoutPanel1" is what BuildConfigObjekt searches for when it reuses
        /// a group.
        /// </summary>
        private TableLayoutPanel BuildTableLayoutPanel(int countRow, ExtendedCollapsiblePanel extendedCollapsible)
        {
            TableLayoutPanel tableLayoutGroup = new TableLayoutPanel();
            tableLayoutGroup.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutGroup.ColumnCount = 3;
            tableLayoutGroup.AutoSize = true;
            tableLayoutGroup.AutoSizeMode = AutoSizeMode.GrowOnly;
            tableLayoutGroup.BackColor = SystemColors.Control;
            tableLayoutGroup.Dock = DockStyle.Top;
            tableLayoutGroup.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            tableLayoutGroup.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableLayoutGroup.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 13f));

            tableLayoutGroup.Location = new Point(12, 12);
            tableLayoutGroup.Margin = new System.Windows.Forms.Padding(7, 7, 7, 0);
            tableLayoutGroup.Name = "tableLayoutPanel1";
            tableLayoutGroup.RowCount = countRow;
            tableLayoutGroup.RowStyles.Add(new RowStyle(SizeType.Absolute, 8f));
            for (int i = 0; i < countRow - 2; i++)
            {
                tableLayoutGroup.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            }
            tableLayoutGroup.RowStyles.Add(new RowStyle(SizeType.Absolute, 13f));
            tableLayoutGroup.Size = new System.Drawing.Size(extendedCollapsible.Width, extendedCollapsible.Height);
            tableLayoutGroup.TabIndex = 4;
            // When the table's height changes, RefreshSize resizes the collapsible panel around
            // it.
            tableLayoutGroup.SizeChanged += extendedCollapsible1_SizeChanged;
            extendedCollapsible.Controls.Add(tableLayoutGroup);
            return tableLayoutGroup;
        }

        /// <summary>
        /// Creates an input control from the element name, compared case-insensitively. Any other
        /// name creates nothing and leaves that row empty.
        /// </summary>
        private void BuildControl(string label, string typ, TableLayoutPanel tableLayout, int pos, System.Xml.XPath.XPathNavigator navi)
        {
            Control control = null;

            if (typ.ToLower() == "textbox")
            {
                control = new TextBox();
            }
            if (typ.ToLower() == "checkbox")
            {
                control = new CheckBox();
            }
            if (typ.ToLower() == "combobox")
            {
                control = new ComboBox();
            }

            if (control != null)
            {
                control.AutoSize = false;
                // The name uses typ exactly as written in the XML. For example, element "TextBox"
                // with Label "Kunde" gives "TextBoxKunde", unless a Name attribute later overrides
                // it.
                control.Name = typ + label;
                control.Dock = DockStyle.Fill;

                // Attributes are applied before the control is added, so XML values such as Dock
                // or Size take precedence over the defaults set above.
                AssignStdProperties(control, navi);
                tableLayout.Controls.Add(control, 1, pos);
            }
        }

        /// <summary>
        /// Creates a collapsible group panel and places it in column 1 at the given row. Its width
        /// follows the parent table, and its starting height of 300 is later replaced through
        /// PanelHeight.
        /// </summary>
        private Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel buildCollapselPanel(string name, TableLayoutPanel tableLayoutPanel, int position)
        {
            var extendedCollapsiblePanel = new Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanel();
            extendedCollapsiblePanel.AccessibleDescription = "Expanded";
            extendedCollapsiblePanel.AccessibleName = name;
            extendedCollapsiblePanel.AccessibleRole = System.Windows.Forms.AccessibleRole.PageTab;
            extendedCollapsiblePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            extendedCollapsiblePanel.AutoSize = false;
            extendedCollapsiblePanel.BackColor = System.Drawing.Color.Transparent;
            extendedCollapsiblePanel.Caption = name;
            extendedCollapsiblePanel.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            extendedCollapsiblePanel.CaptionGradient.End = System.Drawing.Color.FromArgb(206, 207, 206);
            extendedCollapsiblePanel.CaptionGradient.Start = System.Drawing.Color.FromArgb(206, 207, 206);
            extendedCollapsiblePanel.CaptionUnderline = System.Drawing.Color.FromArgb(0, 255, 255, 255);
            extendedCollapsiblePanel.CurveRadius = 1;
            extendedCollapsiblePanel.Dock = System.Windows.Forms.DockStyle.Top;
            extendedCollapsiblePanel.ForeColor = System.Drawing.SystemColors.WindowText;
            extendedCollapsiblePanel.ImageItems.ExtendedImageSet = null;
            extendedCollapsiblePanel.Location = new System.Drawing.Point(3, 3);
            extendedCollapsiblePanel.MinimumSize = new Size(tableLayoutPanel.Size.Width, 0);
            extendedCollapsiblePanel.Name = "extendedCollapsiblePanel" + name;
            extendedCollapsiblePanel.PanelGradient.End = System.Drawing.Color.White;
            extendedCollapsiblePanel.PanelGradient.Start = System.Drawing.Color.White;
            extendedCollapsiblePanel.PanelStyle = Torderel.Framework.Windows.Controls.ExtendedCollapsiblePanelStyle.Default;
            extendedCollapsiblePanel.Size = new System.Drawing.Size(tableLayoutPanel.Size.Width, 300);
            extendedCollapsiblePanel.TextColors.Background = System.Drawing.SystemColors.ControlText;
            extendedCollapsiblePanel.TextColors.Foreground = System.Drawing.SystemColors.ControlText;
            extendedCollapsiblePanel.TextHighlightColors.Background = System.Drawing.Color.Gray;
            extendedCollapsiblePanel.TextHighlightColors.Foreground = System.Drawing.Color.Gray;
            extendedCollapsiblePanel.VertAlignment = System.Drawing.StringAlignment.Center;

            tableLayoutPanel.Controls.Add(extendedCollapsiblePanel, 1, position);

            return extendedCollapsiblePanel;
        }

        private void extendedCollapsible1_SizeChanged(object sender, EventArgs e)
        {
            RefreshSize(sender);
        }

        /// <summary>
        /// When the sender sits directly inside a collapsible panel, it sets that panel's
        /// PanelHeight to the sender's height plus 5. For example, a table 120 pixels high gives
        /// PanelHeight 125. PanelHeight is only assigned when the value differs.
        /// </summary>
        private static void RefreshSize(object sender)
        {
            Control control = sender as Control;
            if (control != null)
            {
                ExtendedCollapsiblePanel expandedMenu = control.Parent as ExtendedCollapsiblePanel;
                if (expandedMenu != null)
                {
                    var newHeight = control.Size.Height + 5;
                    if (expandedMenu.PanelHeight != newHeight)
                    {
                        expandedMenu.PanelHeight = newHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Matches every attribute of the element to a property of the same name through
        /// TypeDescriptor. Names with no matching property, such as Label on a TextBox, give a null
        /// descriptor and are ignored.
        /// </summary>
        private void AssignStdProperties(object instance, XPathNavigator navi)
        {
            var stdAtt = navi.Select("./@*");
            while (stdAtt.MoveNext())
            {
                var attribute = stdAtt.Current;
                var prop = TypeDescriptor.GetProperties(instance)[attribute.Name];
                AssignProperty(instance, attribute, prop);
            }
        }

        /// <summary>
        /// Chooses one of three paths: content-serialized properties (only ComboBox Items is
        /// handled), "$" values that become data bindings, and plain values that are converted with
        /// LoadValue and set.
        /// </summary>
        private void AssignProperty(object instance, XPathNavigator attr, PropertyDescriptor prop)
        {
            if (prop != null)
            {
                var isDesignerVisible = prop.Attributes.Contains(DesignerSerializationVisibilityAttribute.Content);

                if (isDesignerVisible)
                {
                    if (instance is ComboBox)
                    {
                        if (attr.Name == "Items")
                        {
                            // Only the display text of each parsed entry is added. For example,
                            // Items="1='Ja';2='Nein'" adds "Ja" and "Nein".
                            foreach (var it in RangeRegEx.CreateArray(attr.Value))
                            {
                                (instance as ComboBox).Items.Add(it.Value);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(attr.Name + " has no Property", "Fehler");
                    }
                }
                else
                {
                    // "$Kunde" binds the property to the variable "Kunde". If the instance is not
                    // a Control, nothing is assigned.
                    if (attr.Value.StartsWith("$", StringComparison.Ordinal))
                    {
                        var control = instance as Control;
                        if (control != null)
                        {
                            AddBinding(control, prop.Name, attr);
                            return;
                        }
                    }
                    else
                    {
                        // The Variable attribute is skipped here and is never assigned as a
                        // property value.
                        if (attr.Name == "Variable")
                        {
                            return;
                        };
                        object value;

                        if (LoadValue(attr, prop.Converter, prop.PropertyType, out value))
                        {
                            // Sizes read from the XML are passed through UIStdSettings.Scale
                            // before they are set.
                            if (prop.PropertyType == typeof(Size) && value is Size)
                            {
                                value = UIStdSettings.Scale((Size)value);
                            }

                            prop.SetValue(instance, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Strips the leading "$" to get the variable name. Binding errors, such as a property name
        /// that does not resolve, are shown in a message box and not thrown.
        /// </summary>
        private void AddBinding(Control control, string propertyName, XPathNavigator nav)
        {
            try
            {
                this.m_VarTypDescriptor.AddBinding(control, propertyName, nav.Value.Substring(1));
            }
            catch (Exception ex1)
            {
                MessageBox.Show(ex1.Message, "Fehler");
            }
        }
        /// <summary>
        /// Tries, in order: text conversion through the converter using the invariant culture,
        /// Base64 bytes for a converter that takes byte[], XPath ValueAs, and finally binary
        /// deserialization of Base64 data. Any exception is shown and leads to false. The method
        /// returns true only when a non-null value was produced. For example, "200, 30" with
        /// SizeConverter gives Size(200, 30).
        /// </summary>
        private static bool LoadValue(XPathNavigator attr, TypeConverter converter, Type outtype, out object value)
        {
            value = null;

            try
            {
                if (converter != null)
                {
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        value = converter.ConvertFromInvariantString(attr.Value);
                    }
                    else if (converter.CanConvertFrom(typeof(byte[])))
                    {
                        var basOne = Convert.FromBase64String(attr.Value);
                        value = converter.ConvertFrom(basOne);
                    }
                }
                if (value == null)
                {
                    try
                    {
                        value = attr.ValueAs(outtype);
                    }
                    catch (Exception)
                    {

                        throw;
                    }

                }
                // Reached only when every earlier step produced null. The binder restricts which
                // types the stream may contain.
                if (value == null && outtype.IsSerializable)
                {
                    var basOne = Convert.FromBase64String(attr.Value);

                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new ExpectedTypeBinder(outtype);
                    MemoryStream stm = new MemoryStream(basOne);
                    value = formatter.Deserialize(stm);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Fehler");
            }

            return (value != null);
        }

        /// <summary>
        /// Returns each bound variable name with its current value. Variables the user never
        /// changed return a default value: an empty string, or a new instance of the bound
        /// property's type.
        /// </summary>
        public IEnumerable<Tuple<string, object>> GetVariablen()
        {
            return m_VarTypDescriptor.GetVars();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(902, 329);
            this.Name = "ConfigurationWindow";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Accepts a serialized type only when that type, or its element type for arrays, equals the
    /// expected type or is a primitive, an enum or string. For example, int[] passes because int is
    /// primitive, and any other type throws.
    /// </summary>
    internal sealed class ExpectedTypeBinder : SerializationBinder
    {
        private readonly Type m_Expected;

        internal ExpectedTypeBinder(Type expected)
        {
            m_Expected = expected;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Passing false makes an unresolvable name return null, which then ends in the
            // exception below.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            Type element = (type != null && type.IsArray) ? type.GetElementType() : type;
            if (element != null && (element == m_Expected || element.IsPrimitive || element.IsEnum || element == typeof(string)))
            {
                return type;
            }
            throw new SerializationException("Typ nicht erlaubt: " + typeName);
        }
    }

    /// <summary>
    /// Data source whose properties are the configuration variables. WinForms binding asks it for
    /// its properties and finds each variable descriptor by name.
    /// </summary>
    public class VariablenTypeDescriptor : ICustomTypeDescriptor
    {
        private Dictionary<string, VariablenPropertyDescriptor> m_VariablenPropDes = new Dictionary<string, VariablenPropertyDescriptor>();

        /// <summary>
        /// The first binding of a name creates its descriptor and fixes its type from the control's
        /// property. Later bindings to the same name reuse it, so they share one value.
        /// </summary>
        internal void AddBinding(Control control, string propertyname, string variablenname)
        {
            VariablenPropertyDescriptor desk;
            if (!this.m_VariablenPropDes.TryGetValue(variablenname, out desk))
            {
                desk = new VariablenPropertyDescriptor(variablenname, new Attribute[] { });

                this.m_VariablenPropDes.Add(variablenname, desk);

                // Reflection on the control's actual type. GetValue uses this type to create a
                // default value.
                desk.SetPropertyType(control.GetType().GetProperty(propertyname).PropertyType);
            }

            // Formatting is off, and OnPropertyChanged writes user edits to the variable at once.
            control.DataBindings.Add(propertyname, this, variablenname, false, DataSourceUpdateMode.OnPropertyChanged);
        }

        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection(new Attribute[] { });
        }

        public string GetClassName()
        {
            return "xx";
        }

        public string GetComponentName()
        {
            return GetClassName();
        }

        private TypeConverter m_Converter;

        public TypeConverter GetConverter()
        {
            return Converter;
        }

        internal TypeConverter Converter
        {
            get { return m_Converter; }
            set { m_Converter = value; }
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return null;
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return new EventDescriptorCollection(new EventDescriptor[] { });
        }

        public EventDescriptorCollection GetEvents()
        {
            return GetEvents(null);
        }

        /// <summary>
        /// The attribute filter is ignored, and all variables are always returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(this.m_VariablenPropDes.Values.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every variable descriptor belongs to this one object, so bindings pass it as the
            // component.
            return this;
        }

        internal IEnumerable<Tuple<string, object>> GetVars()
        {
            // Passing null to GetValue works because the descriptor keeps the value itself and
            // ignores the component.
            return this.m_VariablenPropDes.Select(entry =>
                new Tuple<String, object>(entry.Key, entry.Value.GetValue(null)));
        }

        /// <summary>
        /// Property descriptor that stores the variable's value in itself rather than in a
        /// component object.
        /// </summary>
        internal class VariablenPropertyDescriptor : PropertyDescriptor
        {
            internal VariablenPropertyDescriptor(string name, Attribute[] attrs) : base(name, attrs) { }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override Type ComponentType
            {
                get { return typeof(object); }
            }

            public override TypeConverter Converter
            {
                get
                {
                    return base.Converter;
                }
            }

            private object m_Value;
            private Type m_Type;

            public override object GetValue(object component)
            {
                // The default is created on first read. Strings get "" because string has no
                // parameterless constructor, and a bool becomes false.
                if (this.m_Value == null)
                {
                    if (this.m_Type == typeof(string))
                    {
                        this.m_Value = "";
                    }
                    else
                    {
                        this.m_Value = Activator.CreateInstance(this.m_Type);
                    }
                }
                return this.m_Value;
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override Type PropertyType
            {
                get
                {
                    return this.m_Type;
                }
            }

            internal void SetPropertyType(Type typ)
            {
                this.m_Type = typ;
            }
            public override void ResetValue(object component)
            {
            }
            private EventHandler m_handler;

            /// <summary>
            /// Stores the value and raises the registered change handler, which lets bound controls
            /// refresh.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                m_Value = value;
                if (this.m_handler != null)
                {
                    this.m_handler(component, EventArgs.Empty);
                }
            }

            public override bool ShouldSerializeValue(object component)
            {
                return false;
            }
            public override void AddValueChanged(object component, EventHandler handler)
            {
                this.m_handler = handler;
            }

            public override void RemoveValueChanged(object component, EventHandler handler)
            {
                m_handler = null;
            }
        }
    }

    /// <summary>
    /// Parses ComboBox item lists into pairs of a numeric value and a display text.
    /// </summary>
    class RangeRegEx
    {
        #region sregex
        /// <summary>
        /// Matches either number='text' entries, each preceded by the start of the string or a ";"
        /// or "," separator, or a bare quoted text; both single and double quotes are accepted. For
        /// example, "1='A';2='B'" gives two entries, and "'A','B'" gives two entries without
        /// values.
        /// </summary>
        private static Regex sregex = new Regex("(?:(^|(?:\\s*[;,]\\s*))(?:(?<value>\\d+?)\\s*=\\s*['\"](?<display>.+?)['\"])|" +
                                                        "(?:[\"'](?<display>.+?)[\"']))",
                                                        RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled
                                                        | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        #endregion

        /// <summary>
        /// A null or empty range gives an empty list. An entry written without a number keeps "" as
        /// its value.
        /// </summary>
        internal static List<KeyValuePair<object, string>> CreateArray(string range)
        {
            List<KeyValuePair<object, string>> result = new List<KeyValuePair<object, string>>();
            if (!string.IsNullOrEmpty(range))
            {
                MatchCollection rawParams = sregex.Matches(range);

                foreach (Match match in rawParams)
                {
                    string value = match.Groups["value"].Value;
                    string display = match.Groups["display"].Value;
                    result.Add(new KeyValuePair<object, string>(value, display));
                }
            }

            return result;
        }
    }
}
