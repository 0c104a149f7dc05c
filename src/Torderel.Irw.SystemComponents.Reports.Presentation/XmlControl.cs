/*
 * Builds a Windows Forms input UI at runtime from an XML description read through an XPath
 * navigator. Setting SelectedObject or any layout property rebuilds everything: CreateControls
 * clears the children and walks the element tree recursively. "Group" and "UI" elements become
 * nested containers, each holding a FlowLayoutPanel with a TableLayoutPanel. "Pages" becomes a
 * TabControl whose pages are filled only when first selected, and "Control" becomes an input
 * control with an optional label. Attributes are mapped by name onto properties of each created
 * control, either as fixed values or as data bindings, and bound values pass through Format/Parse
 * handlers that unwrap ISingleValue.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.XPath;
using System.Runtime.Serialization.Formatters.Binary;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using XPathTypeDescriptor = Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor;
using Torderel.Framework.Dataelements;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
  public class XmlControl : System.Windows.Forms.UserControl
  {
    // Zentrale Variabeln ******************************************************/
    private static bool g_useUwe = true;
    // Klassendeklarationen
    private IXPathNavigable m_Navi;
    /// <summary>
    /// When true, a label goes in the table row above its control; when false, it goes in the cell
    /// to the left, and AddToTable and the Control branch both switch layout on it.
    /// </summary>
    private bool m_LabelPositionTop = true;

    public XmlControl()
		{
      this.InitializeComponent();
		}

    // Eigenschaften ***********************************************************
    [System.ComponentModel.DefaultValue("")]
    public IXPathNavigable SelectedObject
    {
      get
      {
        return this.m_Navi;
      }
      set
      {
        // Every assignment rebuilds the whole control tree; exceptions thrown while building are
        // traced and not passed on to the caller of the setter.
        this.m_Navi = value;
        try
        {
          this.CreateControls();
        }
        catch (Exception ex)
        {
          Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOPCodes.UIPropsElements, ex);
        }
      }
    }

    public bool LabelPositionTop
    {
      get
      {
        return this.m_LabelPositionTop;
      }
      set
      {
        this.m_LabelPositionTop = value;
        // Unlike SelectedObject, this setter has no try/catch, so an exception during the rebuild
        // reaches the caller.
        this.CreateControls();
      }
    }

    /// <summary>
    /// Decides where AddToTable puts the next label/control pair inside a group's table.
    /// </summary>
    FlowDirection m_PropertyFlowDirection = FlowDirection.TopDown;
    public FlowDirection PropertyFlowDirection
    {
      get
      {
        return m_PropertyFlowDirection;
      }
      set
      {
        m_PropertyFlowDirection = value;
        this.CreateControls();
      }
    }

    /// <summary>
    /// Applied to every FlowLayoutPanel created for a Group or UI element.
    /// </summary>
    FlowDirection m_FlowDirection = FlowDirection.TopDown;
    public FlowDirection FlowDirection
    {
      get
      {
        return m_FlowDirection;
      }
      set
      {
        m_FlowDirection = value;
        this.CreateControls();
      }
    }

    // Methoden ****************************************************************
    private void CreateControls()
    {
      // The control is hidden and its layout suspended while all children are removed and rebuilt;
      // with a null navigator the result is simply an empty control.
      this.Hide();
      this.SuspendLayout();
      this.Controls.Clear();

      if (this.m_Navi != null)
      {
        // The navigator's current node is handed to the recursive builder as the top element; only
        // a node named Group, UI, Pages or Control produces anything.
        XPathNavigator nav = this.m_Navi.CreateNavigator();

        this.CreateControls(this, nav);
      }

      this.ResumeLayout(true);
      this.Show();
    }

    /// <summary>
    /// This is the guts of the system
    /// </summary>
    private void CreateControls(Control parent, XPathNavigator navi)
    {
      // The kind of parent decides how a Group or UI element is placed: inside a tab page, as a
      // new tab page, or as a nested container.
      TableLayoutPanel table = parent as TableLayoutPanel;
      TabControl tabctl = parent as TabControl;
      TabPage tabpage = parent as TabPage;

      XPathNavigator fb = navi.SelectSingleNode("@FlowBreak");
      if (fb != null) { bool breakaftersiblings = fb.ValueAsBoolean; }

      if ((navi.Name == "Group") || (navi.Name == "UI"))
      {
        // This case is reached from tabcontrol_Selected, which fills a deferred page, so the
        // group's content goes straight into the page.
        if (tabpage != null)
        {
          parent = tabpage;
        }
        else if (tabctl != null)
        {
          // A group directly under a TabControl becomes a page titled from DisplayName or the
          // element name; its navigator is kept in Tag and the method returns without building
          // children, so that work happens in tabcontrol_Selected.
          TabPage pg = new TabPage();
          pg.UseVisualStyleBackColor = true;
          tabctl.TabPages.Add(pg);
          DoDefaultProps(pg, navi, true);

          parent = pg;

          // delay loading of pages for better display
          pg.Tag = navi;

          return;
        }
        else
        {
          Control subparent = null;
          // A ControlType attribute chooses the container class; without one, a Group gets a
          // GroupBoxLine, while a UI element adds no container and its content goes straight into
          // the parent.
          subparent = CreateControl(navi, true);

          // if no container control is defined
          if ((subparent == null) && (navi.Name == "Group"))
          {
            subparent = new GroupBoxLine();
            DoDefaultProps(subparent, navi, true);
          }

          if (subparent != null)
          {
            subparent.AutoSize = true;
            subparent.Dock = DockStyle.Fill;
            // A nested container is attached to the flow panel that holds the enclosing table, not
            // to the table itself, so the table's children stay limited to labels and input
            // controls.
            if (table != null)
            {
              FlowLayoutPanel flow = table.Parent as FlowLayoutPanel;
              if (flow != null)
                subparent.Parent = flow;
              else
                subparent.Parent = parent;
            }
            else
            {
              subparent.Parent = parent;
            }
            parent = subparent;
          }
        }

        // Each group is built as a flow panel holding a table; child Control elements fill the
        // table, and nested groups move themselves into the flow panel.
        FlowLayoutPanel flowctl = new FlowLayoutPanel();
        flowctl.SuspendLayout();
        flowctl.Text = "flow";
        flowctl.Parent = parent;
        flowctl.Dock = DockStyle.Fill;
        flowctl.FlowDirection = this.m_FlowDirection;
        flowctl.AutoSize = true;
        // Only the outermost flow panel scrolls; nested ones just grow through AutoSize.
        if (parent == this)
          flowctl.AutoScroll = true;
        DoDefaultProps(flowctl, navi, true);

        table = new TableLayoutPanel();
        table.SuspendLayout();
        table.Text = "table";
        table.AutoSize = true;

        table.Dock = DockStyle.Fill;
        table.Margin = new Padding(5);

        table.Parent = flowctl;
        DoDefaultProps(table, navi, true);

        // iterate through all children (Elements) of given element
        foreach (XPathNavigator nav in navi.SelectChildren(XPathNodeType.Element))
        {
          // Each child is cloned because the recursion may store the navigator in a tab page's Tag
          // or move it, and that must not disturb the iteration.
          this.CreateControls(table, ((XPathNavigator)nav.Clone()));
        }

        // This is a workaround to remove or hide the container of a lone depicted object
        if (table.Controls.Count == 1)
        {
          Control only = table.Controls[0];
          only.Parent = table.Parent;
        }
        if (table.Controls.Count == 0)
        {
          flowctl.Controls.Remove(table);
        }
        if (flowctl.Controls.Count == 1)
        {
          Control only = flowctl.Controls[0];
          only.Parent = flowctl.Parent;
        }
        if (flowctl.Controls.Count == 0)
        {
          flowctl.Parent.Controls.Remove(flowctl);
        }

        // Layout is resumed without forcing a pass here; the outer CreateControls calls
        // ResumeLayout(true) on the whole control when it finishes.
        table.ResumeLayout(false);
        flowctl.ResumeLayout(false);
      }
      else if (navi.Name == "Pages")
      {
        TabControl pages = new TabControl();
        pages.Parent = parent;
        pages.Dock = DockStyle.Fill;
        pages.SuspendLayout();
        // Pages are filled lazily when a tab is selected; Group or UI children below become
        // deferred pages through the TabControl case above.
        pages.Selected += new TabControlEventHandler(this.tabcontrol_Selected);
        DoDefaultProps(pages, navi, true);

        // iterate through all pages (Page) of "Pages" element
        foreach (XPathNavigator nav in navi.SelectChildren(XPathNodeType.Element))
        {
          this.CreateControls(pages, ((XPathNavigator)nav.Clone()));
        }

        // Selected is raised by user selection, not for the page that is shown at start, so the
        // first page is filled explicitly here.
        if (pages.TabPages.Count > 0)
          tabcontrol_Selected(pages, new TabControlEventArgs(pages.TabPages[0], 0, TabControlAction.Selected));

        pages.ResumeLayout(false);
      }
      else if (navi.Name == "Control")
      {
        // An empty DEID counts as 0; text that is not an integer makes Convert.ToInt32 throw a
        // FormatException. A positive id routes to the overload that takes the id.
        string deids = navi.GetAttribute("DEID", "");
        int deid = 0;
        if (deids.Length > 0)
          deid = Convert.ToInt32(deids);
        Control control2 = null;
        if (deid > 0)
        {
          control2 = this.CreateInputControl(navi, deid);
        }
        else
        {
          control2 = this.CreateInputControl(navi);
        }

        if (control2 != null)
        {
          // Without a DisplayName the control takes a table cell alone; with one, a label is made
          // and ":" is appended unless present, so "Name" becomes "Name:".
          string displayname = navi.GetAttribute("DisplayName", "");

          if (displayname.Length == 0)
          {
            this.AddToTable(table, null, control2);
          }
          else
          {
            Label label = new Label();
            label.AutoSize = true;
            label.Text = displayname;
            if (!label.Text.EndsWith(":"))
              label.Text += ":";

            // With labels on top, the label fills its cell aligned bottom-left above a top-left
            // anchored control of natural size. Side by side, the label is centred vertically and
            // the control is stretched on all four sides with a 5 pixel margin.
            if (this.m_LabelPositionTop == true)
            {
              label.Dock = DockStyle.Fill;
              label.TextAlign = ContentAlignment.BottomLeft;
              control2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            }
            else
            {
              label.Margin = new Padding(5, 0, 0, 0);
              label.Dock = DockStyle.Fill;
              label.TextAlign = ContentAlignment.MiddleLeft;
              control2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
              control2.Margin = new Padding(5, 5, 5, 5);
            }

            this.AddToTable(table, label, control2);
          }
        }
      }
    }

    /// <summary>
    /// Builds a deferred page from the navigator kept in its Tag, then clears Tag so selecting the
    /// page again does not rebuild it; exceptions are traced, not rethrown.
    /// </summary>
    private void tabcontrol_Selected(object sender, TabControlEventArgs e)
    {
      try
      {
        if (e.TabPage != null)
        {
          XPathNavigator nav = e.TabPage.Tag as XPathNavigator;
          if (nav != null)
          {
            e.TabPage.SuspendLayout();
            this.CreateControls(e.TabPage, nav);
            e.TabPage.Tag = null;
            e.TabPage.ResumeLayout(true);
          }
        }
      }
      catch (Exception ex)
      {
        Torderel.Irw.SystemComponents.Reports.Kernel.Helper.TraceException(ReportsOPCodes.UIPropsElements, ex);
      }
    }
    /// <summary>
    /// <para>Bei vorhandener DEInstanz ID muss ein Binding erzeugt werden.</para>
    /// </summary>
    /// <param name="navi"></param>
    /// <param name="deid"></param>
    /// <returns></returns>
    private Control CreateInputControl(XPathNavigator navi, int deid)
    {
      return null;
    }
    // -------------------------------------------------------------------------
    private static Control CreateControl(XPathNavigator navi, bool isgroupcontrol)
    {
      Control control = null;
      string controltypename = navi.GetAttribute("ControlType", "");
      Type type = null;
      if (controltypename.Length > 0)
      {
        // 1. try to find Control name class
        type = typeof(System.Windows.Forms.Button).Assembly.GetType(controltypename, false);
        if (type == null)
        {
          // 2. try to find UWE Control name
          type = typeof(Torderel.Framework.Windows.Controls.ExtendedTextBox).Assembly.GetType(controltypename, false);
        }
        if (type == null)
        {
          // 3. try this Assembly
          type = typeof(GroupBoxLine).Assembly.GetType(controltypename, false);
        }
        if (type != null)
          control = Activator.CreateInstance(type) as Control;
      }
      DoDefaultProps(control, navi, isgroupcontrol);

      return control;
    }

    // -------------------------------------------------------------------------
    private static void DoDefaultProps(Control control, XPathNavigator navi, bool isgroupcontrol)
    {
      if (control != null)
      {
        if (isgroupcontrol == true)
        {
          if (navi != null)
          {
            // The attribute test moves a clone, so navi itself stays on the element.
            XPathNavigator nav = navi.Clone();
            if (nav.MoveToAttribute("DisplayName", ""))
              control.Text = navi.GetAttribute("DisplayName", "");
            else
              control.Text = navi.Name;
          }

          ScrollableControl scroll = control as ScrollableControl;

          if (scroll != null)
          {
            scroll.AutoScroll = true;
          }
        }

        control.AutoSize = true;

        if (navi != null)
          AssignStdProperties(control, navi);
      }
    }
    // -------------------------------------------------------------------------
    private void CreateBinding(Control control, XPathNavigator textnav, XPathNodeIterator listiter)
    {
      if (listiter == null)
      {
        CreateBinding(control, textnav);
        return;
      }

      if (listiter.MoveNext())
      {
        listiter = listiter.Current.SelectChildren(XPathNodeType.Element);

        if (listiter.Count > 0)
        {
          XPathTypeDescriptor.XPathDescriptorList descrlist = new XPathTypeDescriptor.XPathDescriptorList(listiter);
          BindingSource bs = new BindingSource(descrlist, "");

          bs.CurrentItemChanged += new EventHandler(this.bs_CurrentItemChanged);
          PropertyInfo prop = control.GetType().GetProperty("DataSource");
          if (prop != null)
          {
            bs.Position = 1;
            prop.SetValue(control, bs, null);
            bs.Position = 0;
          }
        }
      }

    }
    // -------------------------------------------------------------------------
    private void bs_CurrentItemChanged(object sender, EventArgs e)
    {
    }
    // -------------------------------------------------------------------------
    private static void CreateBinding(Control control, XPathNavigator textnav)
    {
      if (textnav == null)
        return;

      XPathNavigatorEx navex = ((XPathNavigatorEx)textnav);

      if (!(navex.IsRelative))
      {
        control.Text = textnav.Value;
        return;
      }

      Binding txtbind;
      PropertyInfo controltextprop = control.GetType().GetProperty("Value");
      if (controltextprop == null)
      {
        controltextprop = control.GetType().GetProperty("SelectedValue");
        if (controltextprop == null)
        {
          txtbind = control.DataBindings.Add("Text", ((XPathNavigatorEx)textnav.Clone()), "BindingValue");
        }
        else
        {
          txtbind = control.DataBindings.Add("SelectedValue", ((XPathNavigatorEx)textnav.Clone()), "BindingValue");
        }
      }
      else
      {
        txtbind = control.DataBindings.Add("Value", ((XPathNavigatorEx)textnav.Clone()), "BindingValue");
      }

      txtbind.Parse += new ConvertEventHandler(Binding_Parse);
      txtbind.Format += new ConvertEventHandler(Binding_Format);
      txtbind.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
      txtbind.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
    }

    // -------------------------------------------------------------------------
    private Control CreateInputControl(XPathNavigator navi)
    {
      Control control = null;
      string controltypename = navi.GetAttribute("ControlType", "");

      Type type = null;
      if (controltypename.Length > 0)
      {
        // 2. try to find Control name class
        type = typeof(System.Windows.Forms.Button).Assembly.GetType(controltypename, false);
        if (type == null)
        {
          // 3. try to find UWE Control name
          type = typeof(Torderel.Framework.Windows.Controls.ExtendedTextBox).Assembly.GetType(controltypename, false);
        }
        if (type == null)
        {
          // 4. try to find UWE Control name
          type = typeof(Torderel.Framework.Windows.Controls.ExtendedGrid).Assembly.GetType(controltypename, false);
        }
        if (type == null)
        {
          // 5. try this Assembly
          type = this.GetType().Assembly.GetType(controltypename, false);
        }
        if (type != null)
          control = Activator.CreateInstance(type) as Control;
      }

      XPathNodeIterator textiter = navi.SelectChildren(XPathNodeType.Text);
      XPathNavigator textnav = null;
      XPathNodeIterator listiter = null;
      if (textiter.MoveNext())
      {
        textnav = textiter.Current;
      }
      if (textnav == null)
      {
        listiter = navi.SelectChildren(XPathNodeType.Element);
      }

      // Type goes through Type.GetType and falls back to string; for example, Type="System.Int32"
      // with text "42" yields a boxed 42. The converted value is used only to initialise a
      // DateTimePicker.
      string typestr = navi.GetAttribute("Type", "");
      Type type2 = null;
      if (typestr.Length > 0)
      {
        type2 = Type.GetType(typestr);
      }
      if (type2 == null)
      {
        type2 = typeof(string);
      }

      object val = null;
      if (textnav != null)
      {
        val = textnav.ValueAs(type2);
      }

      // Without a resolvable ControlType, a DateTime value gets a DateTimePicker set to the value
      // or to the current time. Otherwise the control is an ExtendedTextBox while g_useUwe is
      // true, or a plain TextBox.
      if (control == null)
      {
        if (type2 == typeof(DateTime))
        {
          DateTimePicker datectl = new DateTimePicker();
          datectl.ShowCheckBox = false;
          datectl.ShowUpDown = false;
          if (val != null)
            datectl.Value = (DateTime)val;
          else
            datectl.Value = DateTime.Now;
          control = datectl;
        }
        else if (g_useUwe == true)
        {
          control = new Torderel.Framework.Windows.Controls.ExtendedTextBox()
            {
              CaptionAlign = Torderel.Framework.Windows.Controls.CaptionAlignment.Left
            };
        }
        else
        {
          TextBox textctl = new TextBox();
          control = textctl;
        }
      }

      this.CreateBinding(control, textnav, listiter);
      // Tag keeps the text node navigator, which is null for list-bound controls.
      control.Tag = textnav;

      // Attributes are applied after the binding, so an attribute matching a property overrides
      // what the binding setup chose. Attributes with no matching property are ignored.
      AssignStdProperties(control, navi);

      return control;
    }
    // -------------------------------------------------------------------------
    public static void AssignStdProperties(Control instance, XPathNavigator navi)
    {
      XPathNodeIterator result = navi.Select("./@*");

      XPathNavigatorEx navatt = null;
      foreach (XPathNavigatorEx tempa in result)
      {
        navatt = tempa;
        PropertyDescriptor descr = TypeDescriptor.GetProperties(instance)[navatt.Name];
        if (descr != null)
        {
          if (descr.Attributes.Contains(DesignerSerializationVisibilityAttribute.Content) == false)
          {
            if (navatt.IsRelative == true)
            {
              ((XPathNavigator)navatt).MoveToFirstChild();
              Binding binding = instance.DataBindings.Add(descr.Name, ((XPathNavigator)navatt).Clone(), "BindingValue", true);
              binding.Format += new ConvertEventHandler(Binding_Format);
              binding.Parse += new ConvertEventHandler(Binding_Parse);
            }
            else
            {
              object val;
              if (LoadValue(navatt, descr.Converter, descr.PropertyType, out val))
              {
                descr.SetValue(instance, val);
              }
            }
          }
        }
      }
    }
    // -------------------------------------------------------------------------
    private static void Binding_Format(object sender, ConvertEventArgs e)
    {
      // Values implementing ISingleValue are shown by their DisplayString; other values pass
      // through unchanged.
      ISingleValue values = e.Value as ISingleValue;
      if (values != null)
      {
        e.Value = values.DisplayString;
      }
    }
    // -------------------------------------------------------------------------
    private static void Binding_Parse(object sender, ConvertEventArgs e)
    {
      // When the pushed value implements ISingleValue, the data source receives its
      // TypedInternalValue instead.
      ISingleValue values = e.Value as ISingleValue;
      if (values != null)
      {
        e.Value = values.TypedInternalValue;
      }
    }
    // -------------------------------------------------------------------------
    private static bool LoadValue(XPathNavigator attr, TypeConverter converter, Type outtype, out object value)
    {
      value = null;
      if (converter != null)
      {
        // Text Format
        if (converter.CanConvertFrom(typeof(String)) == true)
        {
          value = converter.ConvertFromInvariantString(attr.Value);
        }
        // Binary Format (Base64 encoded)
        else if (converter.CanConvertFrom(typeof(Byte[])) == true)
        {
          byte[] data = Convert.FromBase64String(attr.Value);
          value = converter.ConvertFrom(data);
        }
      }

      // Binary Format (Serialized)
      if ((value == null) && (outtype.IsSerializable == true))
      {
        byte[] temp = Convert.FromBase64String(attr.Value);
        BinaryFormatter frm = new BinaryFormatter();
        frm.Binder = new UIElementCreator.ExpectedTypeBinder(outtype);
        MemoryStream ms = new MemoryStream(temp);
        value = frm.Deserialize(ms);
      }

      if (value == null)
        return false;

      return true;
    }
    // -------------------------------------------------------------------------
    private void AddToTable(TableLayoutPanel table, Control c1, Control c2)
    {
      // The target cell depends on the direction: TopDown appends after the current RowCount in
      // column 0, LeftToRight appends after the current ColumnCount in row 0, and the other two
      // always start at cell 0,0.
      int r = 0;
      int c = 0;
      switch (this.m_PropertyFlowDirection)
      {
        case FlowDirection.TopDown:
          r = table.RowCount;
          c = 0;
          break;
        case FlowDirection.LeftToRight:
          r = 0;
          c = table.ColumnCount;
          break;
        case FlowDirection.RightToLeft:
          r = 0;
          c = 0;
          break;
        case FlowDirection.BottomUp:
          r = 0;
          c = 0;
          break;
      }
      // With labels on top and TopDown, the first pair fills rows 0 and 1 and sets RowCount to 2,
      // and the next pair fills rows 2 and 3. Side by side, the label and control share a row and
      // take two columns.
      if (this.m_LabelPositionTop == true)
      {
        if (c1 != null)
        {
          table.Controls.Add(c1, c, r);
          table.Controls.Add(c2, c, r + 1);
          table.RowCount = r + 2;
        }
        else
        {
          table.Controls.Add(c2, c, r);
          table.RowCount = r + 1;
        }
      }
      else
      {
        if (c1 != null)
        {
          table.Controls.Add(c1, c, r / 2);
          table.Controls.Add(c2, c + 1, r / 2);
          table.ColumnCount = c + 2;
        }
        else
        {
          table.Controls.Add(c2, c, r / 2);
          table.ColumnCount = c + 1;
        }
      }
    }

    private ToolTip m_ToolTip;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The components container owns the tooltip and disposes it with this control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the tooltip shown over the whole control and sets AutoScroll and double buffering.
    /// Children added later by CreateControls rely on this scrolling host.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);

      this.SuspendLayout();
      // 
      // m_ToolTip
      // 
      this.m_ToolTip.AutoPopDelay = 5000;
      this.m_ToolTip.InitialDelay = 200;
      this.m_ToolTip.ReshowDelay = 100;
      this.m_ToolTip.ToolTipTitle = "Information";

      // 
      // XmlControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.DoubleBuffered = true;
      this.Name = "XmlControl";
      this.Size = new System.Drawing.Size(321, 293);

      this.m_ToolTip.SetToolTip(this, "Eigenschaften eines Reports");
      this.ResumeLayout(false);
    }
  }
}
