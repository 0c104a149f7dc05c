/*
 * Builds a WinForms editor for report settings out of XML element descriptions. Each description
 * becomes a control, with an optional label, placed in a TableLayoutPanel inside a
 * FlowLayoutPanel. Elements whose Categorie goes deeper than this view's ParentCategory are handed
 * to nested XmlPropertyView instances, which are built the same way. Before a control is created,
 * its description gets a Value binding into the matching ancestor Report/Settings child; its other
 * attributes then wire actions, published events, work item runs, presentation data, validation
 * and mandatory markers, using services fetched on demand from the assigned UIWorkItem. Binding
 * updates are collected and handled on the next Application.Idle, which raises the PropertyChanged
 * event and runs the Report.PropertyChanged action. Assigning ElementList builds controls only
 * once the handle exists, while the three layout setters rebuild at once.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.PresentationModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.AppFrame.Interface;
using Torderel.Framework.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Xml.XPath;
using Torderel.Framework.Windows.Controls.ExtenderProviders;
using System.Collections.Generic;
using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Framework.ActionModel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using System.Reflection;
using Torderel.Irw.SystemComponents.Reports;
using PropertyDescriptor = System.ComponentModel.PropertyDescriptor;
using Torderel.Framework.Extenders;
using Torderel.Framework.Validation;
using Torderel.Framework.Messages;
using Torderel.Framework.EventModel;
using Torderel.Irw.Windows.Forms;
using Torderel.Framework.PresentationModel.Skinning;

namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class XmlPropertyView : GroupBoxLine, IPropertyView, ISupportInitialize
  {
    #region private fields
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources")]
    ErrorProvider m_ErrorProvider;
    IValidationManager m_ValidationManager;
    FlowLayoutPanel m_FlowPanel = new FlowLayoutPanel();
    IContainer m_Components;
    IValidationMessageMapper m_MessageMapper;
    MarkerProvider m_MarkerProvider;
    ISkinningManager m_SkinningManager;
    ToolTip m_ToolTip;
    /// <summary>
    /// Descriptions handed down by a parent view. When the list is non-empty it is used in place of
    /// m_Iterator in CreateControlsInternal, and Clear leaves it untouched.
    /// </summary>
    List<XPathNavigator> m_Elements = new List<XPathNavigator>();
    bool m_ShowChangeFlags = false;
    UIWorkItem m_ParentWorkItem;
    /// <summary>
    /// Set when the handle is created. Until then, assigning ElementList only stores the iterator
    /// and builds nothing.
    /// </summary>
    bool m_AlreadyLoaded = false;
    XPathNodeIterator m_Iterator = null;
    bool m_LabelPositionTop = UIStdSettings.Get().LabelPositionTop;
    FlowDirection m_PropertyFlowDirection = UIStdSettings.Get().PropertyFlowDirection;
    FlowDirection m_FlowDirection = UIStdSettings.Get().GroupFlowDirection;
    string m_ParentCategory=null;
    /// <summary>
    /// Change markers keyed by the value control's cell position. AddToTable fills them only when
    /// ShowChangeFlags is on, and table_CellPaint reads them.
    /// </summary>
    Dictionary<TableLayoutPanelCellPosition, CellMarker> m_TableCellMarker = new Dictionary<TableLayoutPanelCellPosition, CellMarker>();
    /// <summary>
    /// Data source of the latest binding update, or the description node after an action.
    /// Application_Idle takes it and clears it.
    /// </summary>
    object m_SaveNavi;
    IActionManager m_Actionmanager;
    IExtendedPresentationManager m_PresentationManager;
    /// <summary>
    /// Cell of the previously placed element. CreateTable resets it for each table, and GetNextPos
    /// reads it to put NoBreak elements beside or below that element.
    /// </summary>
    int m_lastRow;
    int m_lastColumn;
    /// <summary>
    /// Nesting depth of this class's own SuspendLayout and ResumeLayout calls.
    /// </summary>
    int m_SuspendLayout;
    bool m_Initializing;
    #endregion

    /// <summary>
    /// Sizing, padding and size limits are read from UIStdSettings when the view is constructed.
    /// The skin colours are applied later, once the handle exists.
    /// </summary>
    public XmlPropertyView()
    {

      this.Dock = DockStyle.Fill;
      this.AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Name = "XmlPropertyView";
      Location = new Point(0, 0);
      Text = "XmlPropertyView";

      // One-shot handler: it unsubscribes itself, marks the view loaded and applies the skin
      // colours.
      this.HandleCreated += new EventHandler(XmlPropertyView_HandleCreated);

      this.Padding = UIStdSettings.Get().GroupboxPadding;
      this.Margin = UIStdSettings.Get().GroupboxMargin;
      this.MinimumSize = UIStdSettings.Get().MinSize;
      this.MaximumSize = UIStdSettings.Get().MaxSize;
      
      //Sonstige Initialisierungen
      this.m_Components = new System.ComponentModel.Container();
      this.m_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.m_Components);

    }


    void XmlPropertyView_Load(object sender, EventArgs e)
    {
      try
      {
        m_AlreadyLoaded = true;
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
      }
    }

    /// <summary>
    /// Teardown runs whatever the disposing flag says. Application.Idle is a static event, so
    /// unhooking it stops the application from keeping a reference to this view. All steps share
    /// one try block: an exception skips the remaining steps and is traced, and base.Dispose still
    /// runs from the finally block.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_FlowPanel"),
    SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_ToolTip")]
    protected override void Dispose(bool disposing)
    {
      try
      {
        this.HandleCreated -= XmlPropertyView_HandleCreated;
        System.Windows.Forms.Application.Idle -= Application_Idle;
        RemoveBindings(this);
        if (m_ParentWorkItem != null)
        {
          WorkItem parent = m_ParentWorkItem.Parent;
          if (parent != null)
          {
            // Undoes the publication that CreateControl registered on the parent work item's
            // PropertyChanged topic.
            parent.EventTopics["Torderel.Irw.Common.Report.PropertyChanged"].RemovePublication(this, "PropertyChanged");
          }
        }
        m_ParentWorkItem = null;
        m_Actionmanager = null;
        // Calls this class's SuspendLayout, which also suspends the flow panel, so removing the
        // children does not trigger relayouts.
        SuspendLayout();
        DestroyControls(this);
        Disposer(m_FlowPanel);
        m_FlowPanel = null;
        m_PresentationManager = null;
        PropertyChanged = null;
        Disposer(m_ToolTip);
        m_ToolTip = null;
        m_Elements = null;
        Disposer(m_ErrorProvider);
        m_ErrorProvider = null;
        m_Iterator = null;
        m_MarkerProvider = null;
        m_MessageMapper = null;
        m_ParentWorkItem = null;
        m_PresentationManager = null;
        m_SaveNavi = null;
        m_SkinningManager = null;
        Disposer(m_TableCellMarker);
        m_TableCellMarker = null;
        m_ValidationManager = null;
        Disposer(m_Components);

      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
      }
      finally
      {
        try
        {
          base.Dispose(disposing);
        }
        catch (Exception x)
        {
          Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
        }
      }
    }

    /// <summary>
    /// Tears the subtree down depth-first, always taking the last remaining child. The loop ends
    /// because disposing a child removes it from c.Controls. Before disposal, each child has its
    /// skin released in the same two steps ApplySkin uses to apply it, its Tag cleared and its own
    /// children destroyed.
    /// </summary>
    private void DestroyControls(Control c)
    {
      while (c.Controls.Count>0)
      {
        Control child = c.Controls[c.Controls.Count - 1];
        child.SuspendLayout();
        if (SkinningManager != null)
        {
          SkinningManager.ReleaseSkin(child);
        }
        child.Tag = null;
        if (SkinningManager != null && child.GetType().Assembly==GetType().Assembly)
        {
          //hack because there is a error in the skininfrastructure ( switch with base.name and / or fullname )
          string name=child.GetType().BaseType.Name;
          foreach (ISkinBuilder currentskinbuilder in SkinningManager.SkinBuilders)
          {
            if (currentskinbuilder.SupportedTypes.Contains(name))
            {
              currentskinbuilder.ReleaseSkin(child, false);
              break;
            }
          }
        }
        DestroyControls(child);
        child.ResumeLayout(false);
        Disposer(child);
        
      }
    }

    /// <summary>
    /// Disposes o only when it implements IDisposable; null and any other object are ignored.
    /// </summary>
    private void Disposer(object o)
    {
      IDisposable disposable = o as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }

    /// <summary>
    /// Fetched from the work item's services on first use and cached. It stays null, and all
    /// skinning is skipped, while no work item is set or the work item offers no such service.
    /// </summary>
    private ISkinningManager SkinningManager
    {
      get
      {
        if (m_SkinningManager == null && m_ParentWorkItem != null)
        {
          m_SkinningManager = m_ParentWorkItem.Services.Get<ISkinningManager>();
        }
        return m_SkinningManager;
      }
    }


    /// <summary>
    /// Clears DataBindings on every descendant, depth-first. A failure inside one child's subtree
    /// is traced, and the remaining siblings are still processed.
    /// </summary>
    void RemoveBindings(Control parent)
    {
      foreach (Control c in parent.Controls)
      {
        if (c.DataBindings != null)
        {
          c.DataBindings.Clear();
        }
        try
        {
          this.RemoveBindings(c);
        }
        catch (Exception e)
        {
          Helper.TraceException(ReportsOPCodes.UIPropsElements, e);
        }
      }
    }
    /// <summary>
    /// Forwards to the first child when that child is a ScrollableControl, such as the flow panel.
    /// With no children the getter returns false and the setter discards the value, so set it only
    /// after controls exist.
    /// </summary>
    public bool AutoScroll
    {
      get
      {
        if (Controls.Count > 0)
        {
          ScrollableControl scroll = Controls[0] as ScrollableControl;
          if (scroll != null)
          {
            return scroll.AutoScroll;
          }
        }
        return false;
      }
      set
      {
        if (Controls.Count > 0)
        {
          ScrollableControl scroll = Controls[0] as ScrollableControl;
          if (scroll != null)
          {
            scroll.AutoScroll = value;
          }
        }

      }

    }
    /// <summary>
    /// Read when a table is created and when each control is added, so a change affects only tables
    /// built afterwards. It is also copied to each new subview.
    /// </summary>
    public bool ShowChangeFlags
    {
      get
      {
        return m_ShowChangeFlags;
      }
      set
      {
        m_ShowChangeFlags = value;
      }
    }

    /// <summary>
    /// Colours come from the first active-skin style that targets ExtendedGroupBox and are parsed
    /// as HTML colour strings. A missing key leaves that colour unchanged; a malformed value throws
    /// into the trace handler and skips whatever follows it. Marking the view loaded does not build
    /// any elements that were assigned earlier.
    /// </summary>
    void XmlPropertyView_HandleCreated(object sender, EventArgs e)
    {
      this.HandleCreated -= XmlPropertyView_HandleCreated;
      try
      {
        m_AlreadyLoaded = true;
        if (SkinningManager != null)
        {

          ISkinStyle result = SkinningManager.ActiveSkin.FindStyle(elem => "ExtendedGroupBox".Equals(elem.TargetType));
          if (result != null)
          {
            if (result.CustomParameters.ContainsKey("CaptionForeColor"))
            {
              CaptionForeColor = ColorTranslator.FromHtml(result.CustomParameters["CaptionForeColor"].ToString());
            }
            if (result.CustomParameters.ContainsKey("BorderLineColor"))
            {
              BorderLineColor = ColorTranslator.FromHtml(result.CustomParameters["BorderLineColor"].ToString());

            }
          }
        }

      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
      }

    }
    #region IPropertyView Member

    /// <summary>
    /// Skinning, actions, validation, presentation and work item runs all take their services from
    /// this work item, and every subview receives the same one.
    /// </summary>
    public UIWorkItem WorkItem
    {
      get
      {
        return m_ParentWorkItem;
      }
      set
      {
        m_ParentWorkItem = value;
      }
    }


    /// <summary>
    /// Alias for ElementList.
    /// </summary>
    public XPathNodeIterator NodeListe
    {
      get
      {
        return ElementList;
      }
      set
      {
        ElementList = value;
      }
    }

    /// <summary>
    /// Drops the iterator and replaces the flow panel with a fresh one. Elements is not cleared, so
    /// a later CreateControls still builds from it if it holds entries.
    /// </summary>
    public void Clear()
    {
      m_Iterator = null;
      ClearControls();
      
    }

    /// <summary>
    /// Disposing the old panel after DestroyControls also detaches it from this view. The new panel
    /// is unparented until CreateCategorie attaches it.
    /// </summary>
    private void ClearControls()
    {
      DestroyControls(m_FlowPanel);
      m_FlowPanel.Dispose();
      m_FlowPanel = new FlowLayoutPanel();
    }


    /// <summary>
    /// The setter rebuilds immediately only once the handle exists; before that it just stores the
    /// iterator.
    /// </summary>
    public XPathNodeIterator ElementList
    {
      get
      {
        return m_Iterator;
      }
      set
      {
        m_Iterator = value;
        if (m_AlreadyLoaded)
        {
          CreateControls();
        }
      }
    }

    public string ParentCategory
    {
      get
      {
        return m_ParentCategory;
      }
      set
      {
        m_ParentCategory = value;
      }
    }

    /// <summary>
    /// A parent view fills this list while sorting its descriptions. Whenever the list is non-empty
    /// it is used instead of ElementList.
    /// </summary>
    public List<XPathNavigator> Elements
    {
      get
      {
        return m_Elements;
      }
      set
      {
        m_Elements=value;
      }
    }
    /// <summary>
    /// Each of the three layout setters rebuilds all controls at once, even before the handle
    /// exists.
    /// </summary>
    public bool LabelPositionTop
    {
      get
      {
        return m_LabelPositionTop;
      }
      set
      {
        m_LabelPositionTop = value;
        CreateControls();
      }
    }
    public FlowDirection PropertyFlowDirection
    {
      get
      {
        return m_PropertyFlowDirection;
      }
      set
      {
        m_PropertyFlowDirection = value;
        CreateControls();
      }
    }
    public FlowDirection FlowDirection
    {
      get
      {
        return m_FlowDirection;
      }
      set
      {
        m_FlowDirection = value;
        CreateControls();
      }
    }
    /// <summary>
    /// Fetches the action manager from the work item on first need and caches it. Without a work
    /// item the method returns null, which makes AddActions fall back to the delegate lookup.
    /// </summary>
    IAction GetAction(string name)
    {
      IAction a = null;
      if (m_Actionmanager == null && m_ParentWorkItem !=null)
      {
        m_Actionmanager = m_ParentWorkItem.Services.Get<IActionManager>();
        Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(m_Actionmanager, "no PresentationManager");

      }
      if (m_Actionmanager != null)
      {
        a = m_Actionmanager.GetAction(name);
      }
      return a;
    }
   
    
    /// <summary>
    /// Discards every existing control and subview, then builds again from the current description
    /// source. The TimerHelper label uses the parent's text, or xxx when the view has no parent.
    /// </summary>
    public void CreateControls()
    {
      using (TimerHelper time = new TimerHelper("Createcontrols: " + ((Parent==null)?"xxx":Parent.Text + " " + m_ParentCategory)))
      {
        ClearControls();
        CreateControlsInternal();
      }
    }

    /// <summary>
    /// Sorts descriptions by their Categorie relative to m_ParentCategory, as in this example with
    /// ParentCategory /General. Categorie General is traced and becomes /General; its remainder is
    /// empty, so it goes into the current table. /General/Print leaves /Print and goes to a subview
    /// titled Print with ParentCategory /General/Print. /General/Print/Sub is keyed by its whole
    /// remainder, so it becomes a sibling subview titled Print/Sub, not a child of Print. A
    /// Categorie ending in / is traced and skipped.
    /// </summary>
    private void CreateControlsInternal()
    {
      CreateCategorie();
      Control table = null;
      IEnumerator enumerator = null;
      if (m_Iterator != null)
      {
        enumerator = m_Iterator.GetEnumerator();
      }
      // A non-empty Elements list overrides the iterator, so a subview builds only from the
      // descriptions its parent handed down.
      if (m_Elements.Count > 0)
      {
        enumerator = m_Elements.GetEnumerator();
      }
      if (enumerator != null)
      {
        Dictionary<string, XmlPropertyView> subviews = new Dictionary<string, XmlPropertyView>();
        XmlPropertyView subview = null;
        while (enumerator.MoveNext())
        {
          XPathNavigator navi = (XPathNavigator)enumerator.Current;
          string categorie = navi.GetAttribute("Categorie", "");
          if (!categorie.StartsWith("/"))
          {
            Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("Categorie needs '/' at first position \nElement={0}", navi.OuterXml));
            categorie = "/" + categorie;
          }
          if (categorie.EndsWith("/"))
          {
            Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("Categorie does not allow '/' at last position\nElement={0}", navi.OuterXml));
          }
          else
          {
            if (categorie.StartsWith(m_ParentCategory))
            {
              categorie = categorie.Remove(0, m_ParentCategory.Length);
            }
            // A remainder of length 0 or 1, meaning empty or a lone /, marks an element that
            // belongs directly to this view.
            if (categorie.Length <= 1)
            {
              // Tables are created on demand and stay suspended while they are filled; consecutive
              // direct elements share one table.
              if (table == null)
              {
                table = CreateTable(m_FlowPanel);
                table.SuspendLayout();
              }
              CreateControl(table, navi);
            }
            else
            {
              subview = null;
              subviews.TryGetValue(categorie, out subview);
              if (subview == null)
              {
                subview = new XmlPropertyView();
                subview.WorkItem = m_ParentWorkItem;
                subview.BeginInit();
                subview.ShowChangeFlags = ShowChangeFlags;
                subview.Text = categorie.Trim('/', ' ');
                subview.ParentCategory = m_ParentCategory + categorie;
                subviews.Add(categorie, subview);
                subview.Parent = m_FlowPanel;
              }
              // A subview element closes the current table. Direct elements that come after it
              // start a new table, so the flow panel keeps document order.
              if (table != null)
              {
                table.ResumeLayout(true);
              }
              table = null;
              // Subviews only collect their descriptions here; their controls are built after the
              // loop.
              subview.Elements.Add(navi);
            }
          }
        }
        // Only the last table still open gets this adjustment. When it has more than two columns,
        // a value control in column 1 whose row has nothing in column 2 is stretched across both
        // columns.
        if (table != null)
        {
          TableLayoutPanel layout = table as TableLayoutPanel;
          int columns = layout.ColumnCount;
          if (columns > 2)
          {
            for (int row = 0; row < layout.RowCount; row++)
            {
              Control valuecontrol = layout.GetControlFromPosition(1, row);
              if (valuecontrol != null && layout.GetControlFromPosition(2, row) == null)
              {
                layout.SetColumnSpan(valuecontrol, 2);
              }
            }
          }
          table.ResumeLayout(true);
        }
        // Each subview builds its controls once all its descriptions are collected. BeginInit was
        // called when the subview was created, and EndInit follows its build.
        foreach (XmlPropertyView view in subviews.Values)
        {
          view.CreateControls();
          view.EndInit();
        }
      }
    }

    /// <summary>
    /// Attaches the flow panel, which may be a fresh one, to this view and applies the group flow
    /// direction. This has to run before any table is created, because tables are parented to the
    /// panel.
    /// </summary>
    private void CreateCategorie()
    {
      m_FlowPanel.Text = "flowpanel for " + this.Text;
      m_FlowPanel.Parent = this;
      m_FlowPanel.Dock = DockStyle.Fill;
      m_FlowPanel.FlowDirection = m_FlowDirection;
      m_FlowPanel.WrapContents = UIStdSettings.Get().WrapInnerContents;
      m_FlowPanel.AutoSize = true;
      m_FlowPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      m_FlowPanel.Margin = new Padding(0);
      m_FlowPanel.Padding = new Padding(0);
    }

    /// <summary>
    /// The table starts at 1 by 1 with a fixed grow style, so it does not grow on its own.
    /// GetNextPos adds rows and columns before each Controls.Add at an explicit cell. Resetting
    /// m_lastRow and m_lastColumn stops a NoBreak element from continuing a position in an earlier
    /// table. The change-marker painter is attached only if ShowChangeFlags is already set.
    /// </summary>
    private Control CreateTable(Control parent)
    {
      TableLayoutPanel table = new TableLayoutPanel();
      m_lastRow = m_lastColumn = 0;
      table.Text = "table";
      table.AutoScroll = false;
      table.AutoSize = true;
      table.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      table.MinimumSize = new Size(10, 10);
      table.Dock = DockStyle.Fill;
      table.Margin = new Padding(0);
      table.Padding = new Padding(0);
      table.Parent = parent;
      table.Location = table.Parent.DisplayRectangle.Location;
      table.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
      table.RowCount = 1;
      table.ColumnCount = 1;
      if (m_ShowChangeFlags)
      {
        table.CellPaint += new TableLayoutCellPaintEventHandler(table_CellPaint);
      }
      return table;
    }

    /// <summary>
    /// Paints a green triangle with 5-pixel legs in the top-left corner of a cell whose marker is
    /// not Nothing. Cells without a marker, or with empty bounds, are left as they are.
    /// </summary>
    void table_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
    {
      CellMarker marker;
      if (!m_TableCellMarker.TryGetValue(new TableLayoutPanelCellPosition(e.Column, e.Row), out marker))
      {
        return;
      }
      if (marker.Highlight == CellMarker.HighlightType.Nothing)
      {
        return;
      }
      Rectangle bounds = e.CellBounds;
      if (bounds.Height <= 0 || bounds.Width <= 0)
      {
        return;
      }
      bounds.Width = 5;
      bounds.Height = 5;
      Brush brush = new SolidBrush(Color.Green);
      e.Graphics.FillPolygon(brush, new Point[] { bounds.Location, bounds.Location + new Size(0, bounds.Height), bounds.Location + new Size(bounds.Width, 0), bounds.Location });
      brush.Dispose();
    }

    /// <summary>
    /// Runs the steps for one description. It ensures the settings node and Value binding exist,
    /// creates the control (a null control skips the element entirely), skins it and places it with
    /// an optional label. It then wires the behaviour driven by attributes. Any exception is traced
    /// and leaves the rest of the element unwired, although the control may already be in the
    /// table.
    /// </summary>
    private void CreateControl(Control parent, XPathNavigator description)
    {
      using (TimerHelper time = new TimerHelper("CreateControl " + description.GetAttribute("Name", "")))
      {
        try
        {
          TableLayoutPanel table = parent as TableLayoutPanel;
          PrepareValueBinding(description);
          // The Value attribute added by PrepareValueBinding is already on the description when it
          // is passed here.
          Control ctrl = UIElementCreator.Create(parent, description, m_ParentWorkItem as WorkItemBase);
          if (ctrl == null)
          {
            return;
          }
          ApplySkin(ctrl);
          string displayname = null;
          // displayname stays null when the attribute is absent, which means no label cell at all.
          // An empty DisplayName still produces a label: the text becomes : and is then cleared,
          // so an empty label takes the label cell.
          if (description.Clone().MoveToAttribute("DisplayName", ""))
          {
            displayname = description.GetAttribute("DisplayName", "");
          }
          bool nobreak = false;
          // A missing or unparsable NoBreak leaves nobreak false.
          bool.TryParse(description.GetAttribute("NoBreak", ""), out nobreak);
          // Check boxes never get a separate label.
          if (ctrl is CheckBox)
          {
            displayname = null;
          }
          if (displayname == null)
          {
            AddToTable(table, null, ctrl, nobreak);
          }
          else
          {
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            label.AutoSize = true;
            label.Text = displayname;
            if (!label.Text.EndsWith(":"))
            {
              label.Text += ":";
            }
            if (label.Text == ":")
            {
              label.Text = "";
            }
            if (m_LabelPositionTop)
            {
              label.TextAlign = ContentAlignment.BottomLeft;
              label.Margin = UIStdSettings.Get().LabelTopMargin;
            }
            else
            {
              label.Margin = UIStdSettings.Get().LabelLeftMargin;
              label.TextAlign = ContentAlignment.MiddleLeft;
              // With the label on the left, the value control also gets a uniform 5-pixel margin.
              ctrl.Margin = new Padding(5);
            }
            // The label starts with the control's visibility, and AddToTable keeps the two in sync
            // afterwards.
            label.Visible = ctrl.Visible;
            AddToTable(table, label, ctrl, nobreak);
          }
          AddActions(ctrl, description);
          AddEvents(ctrl, description);
          AddWorkitemRun(ctrl, description);
          AddPresentation(ctrl, description);
          // The indexer returns the binding for the property named Value, or null when the control
          // has none; AddBinding ignores null.
          Binding binding = ctrl.DataBindings["Value"];
          AddBinding(binding);
          AddValidation(ctrl, description);
          XPathNavigator attribute = description.Clone();
          // Attributes named MarkerProvider.<property> configure a shared MarkerProvider, created
          // on first use. Only Mandatory is recognised: MarkerProvider.Mandatory set to true marks
          // the control mandatory, and any other suffix is ignored.
          if (attribute.MoveToFirstAttribute())
          {
            do
            {
              if (attribute.Name.StartsWith("MarkerProvider."))
              {
                if (m_MarkerProvider == null)
                {
                  m_MarkerProvider = new MarkerProvider();
                }
                if (((IExtenderProvider)m_MarkerProvider).CanExtend(ctrl))
                {
                  string property = attribute.Name.Substring("MarkerProvider.".Length);
                  switch (property)
                  {
                    case "Mandatory":
                      m_MarkerProvider.SetMandatory(ctrl, attribute.ValueAsBoolean);
                      break;
                  }
                }
              }
            } while (attribute.MoveToNextAttribute());
          }
          // The PropertyChanged event is published once per view on the parent work item's topic,
          // with global scope. The ContainsPublication check stops later controls from adding it
          // again, and Dispose removes it.
          WorkItem parentworkitem = m_ParentWorkItem == null ? null : m_ParentWorkItem.Parent;
          if (parentworkitem != null && !parentworkitem.EventTopics["Torderel.Irw.Common.Report.PropertyChanged"].ContainsPublication(this, "PropertyChanged"))
          {
            parentworkitem.EventTopics["Torderel.Irw.Common.Report.PropertyChanged"].AddPublication(this, "PropertyChanged", parentworkitem, PublicationScope.Global);
          }
        }
        catch (Exception x)
        {
          Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
          Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant CreateControl {0}  \nException:{1}", description, x));
        }
      }
    }

    /// <summary>
    /// Validates only descriptions that have a ValidationRuleSet and controls that implement
    /// IUIElement. The check runs on Validating, on every TextChanged and once right away, so an
    /// invalid default is flagged as soon as the control appears. The handlers ignore the result
    /// and never set e.Cancel, so focus is not held.
    /// </summary>
    private void AddValidation(Control ctrl, XPathNavigator description)
    {
      string validationRuleSet = description.GetAttribute("ValidationRuleSet", "");
      string member = description.GetAttribute("Name", "");
      if (string.IsNullOrEmpty(validationRuleSet))
      {
        return;
      }
      IUIElement control = ctrl as IUIElement;
      if (control == null)
      {
        return;
      }
      ctrl.Validating += new CancelEventHandler((object sender, CancelEventArgs e) =>
      {
        DoValidate(control, validationRuleSet, member);
      });
      ctrl.TextChanged += new EventHandler((object sender, EventArgs e) =>
      {
        DoValidate(control, validationRuleSet, member);
      });
      DoValidate(control, validationRuleSet, member);
    }

    /// <summary>
    /// Fetches the validation manager and message mapper from the work item on first use. A
    /// rule-set lookup that throws is swallowed, so an unknown rule set means no validation and a
    /// result of false. Otherwise the Default validator for the member checks the control's current
    /// Value. The first message, or its first nested message when there is one, is shown by the
    /// ErrorProvider; an empty message list clears the error, and a null collection leaves it
    /// unchanged.
    /// </summary>
    private bool DoValidate(IUIElement control, string validationRuleSet, string member)
    {
      if (m_ValidationManager == null)
      {
        m_ValidationManager = m_ParentWorkItem.Services.Get<IValidationManager>();
      }
      if (m_MessageMapper == null)
      {
        m_MessageMapper = m_ParentWorkItem.Services.Get<IValidationMessageMapper>();
      }
      bool haserrors = false;
      IValidationInformation information = null;
      try
      {
        information = m_ValidationManager.ValidationInformation[validationRuleSet];
      }
      catch
      {
      }
      if (information != null)
      {
        IValidationResultCollection results = m_ValidationManager.CreateNewValidationResultCollection();
        IValidator validator = information.CreateValidator("Default", member, m_ParentWorkItem);
        if (validator != null)
        {
          validator.Validate(null, control.Value, (PropertyDescriptor)null, results, (ICollection<IExtender>)null, (IExtenderContext)null);
          IMessageCollection messages = m_MessageMapper.ConvertToMessageCollection(results);
          if (messages != null)
          {
            haserrors = messages.Count > 0;
            if (haserrors)
            {
              if (messages[0].Messages != null && messages[0].Messages.Count > 0)
              {
                m_ErrorProvider.SetError(control as Control, messages[0].Messages[0].Text);
              }
              else
              {
                m_ErrorProvider.SetError(control as Control, messages[0].Text);
              }
            }
            else
            {
              m_ErrorProvider.SetError(control as Control, "");
            }
          }
        }
      }
      return haserrors;
    }

    /// <summary>
    /// Applies the general skin first. For control types defined in this assembly it also applies
    /// the first skin builder that lists the control's base type name, so a local subclass of
    /// TextBox is matched as TextBox. DestroyControls releases skins in the same two steps.
    /// </summary>
    private void ApplySkin(Control ctrl)
    {
      if (ctrl != null && SkinningManager != null)
      {
        SkinningManager.ApplySkin(ctrl);
        if (ctrl.GetType().Assembly == GetType().Assembly)
        {
          string name = ctrl.GetType().BaseType.Name;
          foreach (ISkinBuilder currentskinbuilder in SkinningManager.SkinBuilders)
          {
            if (currentskinbuilder.SupportedTypes.Contains(name))
            {
              currentskinbuilder.ApplySkin(ctrl);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Marks the control's cell as modified when the matching Settings/&lt;Name&gt; node has a
    /// Changed attribute that parses as true. A missing or unparsable value leaves the cell
    /// unmarked.
    /// </summary>
    private void DoChangedBinding(Control ctrl, XPathNavigator description)
    {
      string name = description.GetAttribute("Name", "");
      string path = "ancestor::Report/Settings/" + name + "/@Changed";
      XPathNavigator changednode = description.SelectSingleNode(path);
      bool changed = false;
      if (changednode != null)
      {
        bool.TryParse(changednode.Value, out changed);
      }
      if (changed)
      {
        Set4Marker(ctrl);
      }
    }

    /// <summary>
    /// Enables formatting and makes edits write back to the data source as soon as the bound
    /// property changes rather than on validation, then schedules the change notification.
    /// </summary>
    private void AddBinding(Binding binding)
    {
      if (binding != null)
      {
        binding.FormattingEnabled = true;
        binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
        DoBindingEvent(binding);
      }
    }

    /// <summary>
    /// Only data-source updates are handled. Removing the idle handler before adding it keeps at
    /// most one subscription, so a burst of edits before the application goes idle becomes one
    /// notification carrying the data source of the last update.
    /// </summary>
    private void DoBindingEvent(Binding binding)
    {
      binding.BindingComplete += new BindingCompleteEventHandler((object sender, BindingCompleteEventArgs e) =>
      {
        if (e.BindingCompleteContext == BindingCompleteContext.DataSourceUpdate)
        {
          System.Windows.Forms.Application.Idle -= Application_Idle;
          System.Windows.Forms.Application.Idle += Application_Idle;
          m_SaveNavi = e.Binding.DataSource;
        }
      });
    }

    private void Set4Marker(BindingCompleteEventArgs e)
    {
      Control c = e.Binding.Control;
      c = Set4Marker(c);
    }

    /// <summary>
    /// Walks up to the nearest enclosing TableLayoutPanel and marks c's cell in that table as
    /// modified when a marker exists for it. The table is invalidated so table_CellPaint redraws
    /// the corner. Without an enclosing table nothing happens.
    /// </summary>
    private Control Set4Marker(Control c)
    {
      Control parent = c;
      while (parent != null && !(parent is TableLayoutPanel))
      {
        parent = parent.Parent;
      }
      TableLayoutPanel table = parent as TableLayoutPanel;
      if (table != null)
      {
        table.Invalidate();
        CellMarker marker;
        TableLayoutPanelCellPosition position = table.GetCellPosition(c);
        if (m_TableCellMarker.TryGetValue(position, out marker))
        {
          marker.Highlight = CellMarker.HighlightType.Modified;
        }
      }
      return c;
    }

    /// <summary>
    /// Raised from Application_Idle, with the changed settings navigator as the sender.
    /// </summary>
    public event EventHandler PropertyChanged;

    /// <summary>
    /// Unsubscribes first, so it runs once per scheduled change, and does nothing once the work
    /// item is missing or terminated. The stored value is taken and cleared. PropertyChanged fires
    /// only when that value is an XPathNavigatorEx, but the report-wide PropertyChanged action runs
    /// whenever it exists.
    /// </summary>
    void Application_Idle(object sender, EventArgs e)
    {
      try
      {
        System.Windows.Forms.Application.Idle -= Application_Idle;
        if (m_ParentWorkItem != null && m_ParentWorkItem.Status != WorkItemStatus.Terminated)
        {
          XPathNavigatorEx setting = m_SaveNavi as XPathNavigatorEx;
          m_SaveNavi = null;
          if (setting != null && PropertyChanged != null)
          {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs();
            args.Setting = setting;
            PropertyChanged(setting, EventArgs.Empty);
          }
          IAction action = GetAction("Torderel.Irw.Common.Report.PropertyChanged");
          if (action != null)
          {
            action.Execute();
          }
        }
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
      }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
    }

    /// <summary>
    /// Ensures the ancestor Report/Settings node has a child for this element, seeded with the
    /// element's Default attribute. It then binds the element to that child unless the element
    /// already declares Value. For Name Width, the added attribute reads {Binding
    /// XPath='ancestor::Report/Settings/Width/text()'}. A description without a Name gets no Value,
    /// and this is traced.
    /// </summary>
    private void PrepareValueBinding(XPathNavigator description)
    {
      string pathtosettings = "ancestor::Report/Settings";
      string name = description.GetAttribute("Name", "");
      CheckNode(description, pathtosettings, name, description.GetAttribute("Default", ""));
      if (!description.Clone().MoveToAttribute("Value", ""))
      {
        if (!string.IsNullOrEmpty(name))
        {
          description.CreateAttribute("", "Value", "", "{Binding XPath='" + pathtosettings + "/" + name + "/text()'}");
          return;
        }
        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, "no name: " + description.OuterXml);
      }
    }

    /// <summary>
    /// Creates Settings under the ancestor Report when it is missing; without a Report ancestor
    /// nothing is touched. Settings is then selected again, so it is found whether it existed
    /// before or was just appended. AppendChilds and AppendText are then applied for the name and
    /// the default string.
    /// </summary>
    private void CheckNode(XPathNavigator description, string pathtosettings, string name, string defaultstring)
    {
      XPathNavigator node = description.SelectSingleNode(pathtosettings);
      if (node == null)
      {
        node = description.SelectSingleNode("ancestor::Report");
        if (node == null)
        {
          return;
        }
        node = ((XPathNavigatorEx)node).AppendChilds("Settings");
      }
      node = description.SelectSingleNode(pathtosettings);
      if (node != null)
      {
        node = ((XPathNavigatorEx)node).AppendChilds(name);
        (node as XPathNavigatorEx).AppendText(defaultstring, false);
      }
    }

    /// <summary>
    /// Publishes a control event on an event topic. The Event attribute has the form
    /// EventName:Topic and is split into at most two parts, so the topic may itself contain colons.
    /// A bare value is taken as the topic, with Click as the event. The publication goes to the
    /// first work item above the view's own that implements IPrintNowWorkItem, with Descendants
    /// scope; if none is found, nothing is published.
    /// </summary>
    private void AddEvents(Control ctrl, XPathNavigator element)
    {
      string strevent = element.GetAttribute("Event", "");
      if (string.IsNullOrEmpty(strevent))
      {
        return;
      }
      try
      {
        string[] parts = strevent.Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
          return;
        }
        string eventname = "Click";
        string topic;
        if (parts.Length == 2)
        {
          eventname = parts[0];
          topic = parts[1];
        }
        else
        {
          topic = parts[0];
        }
        WorkItem printworkitem = m_ParentWorkItem == null ? null : m_ParentWorkItem.Parent;
        while (printworkitem != null && !(printworkitem is IPrintNowWorkItem))
        {
          printworkitem = printworkitem.Parent;
        }
        if (printworkitem != null)
        {
          printworkitem.EventTopics[topic].AddPublication(ctrl, eventname, printworkitem, PublicationScope.Descendants);
        }
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant Action {0}  \nException:{1}", element, x));
      }
    }

    /// <summary>
    /// The ActionKey attribute is split on every colon, so only the forms Action and
    /// EventName:Action carry an event. TextChanged:Save attaches action Save to TextChanged, while
    /// a:b:c has three parts and is read as action a on Click. A known action runs with a temporary
    /// parameter carrying the work item context and the description node. An unknown key is looked
    /// up instead as a delegate in the element's Variablen.
    /// </summary>
    private void AddActions(Control ctrl, XPathNavigator element)
    {
      try
      {
        string straction = element.GetAttribute("ActionKey", "");
        if (string.IsNullOrEmpty(straction))
        {
          return;
        }
        string[] parts = straction.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
          return;
        }
        string eventname = "Click";
        if (parts.Length == 2)
        {
          eventname = parts[0];
          straction = parts[1];
        }
        else
        {
          straction = parts[0];
        }
        IAction action = GetAction(straction);
        if (action != null)
        {
          WorkItemBaseActionParam actionparam = new WorkItemBaseActionParam(straction);
          actionparam.Context = (m_ParentWorkItem as WorkItemBase).Context;
          actionparam.ActionExecuter = m_ParentWorkItem as WorkItemBase;
          actionparam.InjectedState.Add("Torderel.Irw.SystemComponents.Reports.CurrentNode", element);
          // BindingComplete uses the control's most recently added binding, switched to immediate
          // updates; a control without bindings gets no handler.
          if (eventname == "BindingComplete")
          {
            if (ctrl.DataBindings.Count > 0)
            {
              Binding binding = ctrl.DataBindings[ctrl.DataBindings.Count - 1];
              binding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
              binding.BindingComplete += new BindingCompleteEventHandler((object o, BindingCompleteEventArgs e) =>
              {
                if (m_ParentWorkItem != null && m_ParentWorkItem.Status != WorkItemStatus.Terminated)
                {
                  // The parameter exists only while Execute runs and is removed in the finally
                  // block, even when the action throws. Afterwards the description node is stored
                  // for Application_Idle, so the change notification follows the action.
                  ActionParameter param = m_Actionmanager.AddNewActionParameter(straction, this, action.Target, actionparam);
                  try
                  {
                    action.Execute();
                  }
                  finally
                  {
                    if (m_Actionmanager != null)
                    {
                      m_Actionmanager.RemoveActionParameter(param);
                      System.Windows.Forms.Application.Idle -= Application_Idle;
                      System.Windows.Forms.Application.Idle += Application_Idle;
                      m_SaveNavi = element;
                    }
                    else
                    {
                      action.ActionCategory.ActionManager.RemoveActionParameter(param);
                    }
                  }
                }
              });
            }
          }
          else
          {
            // The event is found by reflection and must accept an EventHandler. An unknown event
            // name or a different delegate type fails here at setup and is traced, leaving the
            // control without the action.
            EventInfo info = ctrl.GetType().GetEvent(eventname);
            info.AddEventHandler(ctrl, new EventHandler((object o, EventArgs e) =>
            {
              if (m_ParentWorkItem != null && m_ParentWorkItem.Status != WorkItemStatus.Terminated)
              {
                ActionParameter param = m_Actionmanager.AddNewActionParameter(straction, this, action.Target, actionparam);
                try
                {
                  action.Execute();
                }
                finally
                {
                  if (m_Actionmanager != null)
                  {
                    m_Actionmanager.RemoveActionParameter(param);
                    System.Windows.Forms.Application.Idle -= Application_Idle;
                    System.Windows.Forms.Application.Idle += Application_Idle;
                    m_SaveNavi = element;
                  }
                  else
                  {
                    action.ActionCategory.ActionManager.RemoveActionParameter(param);
                  }
                }
              }
            }));
          }
        }
        else
        {
          string name = element.GetAttribute("Name", "");
          // The delegate is invoked with four arguments: the Context variable, the work item, this
          // element's Settings node and the element itself. All four are captured once here, so
          // the Settings node is the one that existed at setup.
          Delegate method = (Delegate)((XPathNavigatorEx)element).Variablen[straction];
          Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(method, string.Format("diesen delegate {0} in {1} gibt es nicht", straction, name));
          object[] parameter = new object[] { ((XPathNavigatorEx)element).Variablen["Context"], m_ParentWorkItem, element.SelectSingleNode("ancestor::Report/Settings/" + name), element };
          EventInfo info = ctrl.GetType().GetEvent(eventname);
          Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(info, string.Format("Der event({0}) in {1} ist nicht definiert", eventname, name));
          info.AddEventHandler(ctrl, new EventHandler((object o, EventArgs e) =>
          {
            if (m_ParentWorkItem.Status != WorkItemStatus.Terminated)
            {
              method.DynamicInvoke(parameter);
            }
          }));
        }
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant Action {0}  \nException:{1}", element, x));
      }
    }

    /// <summary>
    /// WorkitemRun uses the same EventName:Id form as ActionKey, with Click as the default event,
    /// and needs a work item. On each event, the named work item is fetched through the
    /// IWorkItemManager relative to this view's work item. It gets this work item's context, and
    /// its State gets the job definition, the description node and the control; then it is run. A
    /// null result does nothing.
    /// </summary>
    private void AddWorkitemRun(Control ctrl, XPathNavigator element)
    {
      try
      {
        string strworkitem = element.GetAttribute("WorkitemRun", "");
        if (string.IsNullOrEmpty(strworkitem) || m_ParentWorkItem == null)
        {
          return;
        }
        string[] parts = strworkitem.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
        {
          return;
        }
        string eventname = "Click";
        if (parts.Length == 2)
        {
          eventname = parts[0];
          strworkitem = parts[1];
        }
        else
        {
          strworkitem = parts[0];
        }
        IWorkItemManager wim = m_ParentWorkItem.Services.Get<IWorkItemManager>();
        ctrl.GetType().GetEvent(eventname).AddEventHandler(ctrl, new EventHandler((object o, EventArgs e) =>
        {
          if (m_ParentWorkItem != null && m_ParentWorkItem.Status != WorkItemStatus.Terminated)
          {
            WorkItemBase workitem = (WorkItemBase)wim.GetWorkItem(m_ParentWorkItem, strworkitem);
            if (workitem != null)
            {
              workitem.Context = ((WorkItemBase)m_ParentWorkItem).Context;
              workitem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"] = m_ParentWorkItem.State["Torderel.Irw.SystemComponents.Reports.JobDefinition"];
              workitem.State["Torderel.Irw.SystemComponents.Reports.CurrentNode"] = element;
              workitem.State["Torderel.Irw.SystemComponents.Reports.CurrentNode.Control"] = ctrl;
              workitem.Run();
            }
          }
        }));
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant Action {0}  \nException:{1}", element, x));
      }
    }

    /// <summary>
    /// Resolves text, image and hint for a PresentationKey. Without a ResourceDataHandlerKey, the
    /// resource key is the presentation key minus its last dot segment, so Reports.Print.Button
    /// gives Reports.Print; a key with no dot, or only a leading one, is used whole. The image is
    /// set through reflection on a property named Image, so a control without one throws there, the
    /// text and hint are skipped, and the failure is traced. All hints share one ToolTip, created
    /// on first use.
    /// </summary>
    private void AddPresentation(Control ctrl, XPathNavigator element)
    {
      string presentationkey = element.GetAttribute("PresentationKey", "");
      string resourcekey = element.GetAttribute("ResourceDataHandlerKey", "");
      try
      {
        if (string.IsNullOrEmpty(presentationkey))
        {
          return;
        }
        if (string.IsNullOrEmpty(resourcekey))
        {
          resourcekey = presentationkey;
          int pos = resourcekey.LastIndexOf('.');
          if (pos > 0)
          {
            resourcekey = resourcekey.Remove(pos);
          }
        }
        IPresentation presentation = null;
        if (m_PresentationManager == null)
        {
          m_PresentationManager = m_ParentWorkItem.Services.Get<IExtendedPresentationManager>();
        }
        Torderel.Framework.Diagnostics.Guard.ArgumentNotNull(m_PresentationManager, "no PresentationManager");
        presentation = m_PresentationManager.GetPresentation(presentationkey, resourcekey, m_ParentWorkItem);
        if (presentation != null)
        {
          if (presentation.Image != null)
          {
            ctrl.GetType().GetProperty("Image").SetValue(ctrl, presentation.Image, new object[0]);
          }
          if (!string.IsNullOrEmpty(presentation.Text))
          {
            ctrl.Text = presentation.Text;
          }
          if (!string.IsNullOrEmpty(presentation.Hint))
          {
            if (m_ToolTip == null)
            {
              m_ToolTip = new ToolTip();
            }
            m_ToolTip.SetToolTip(ctrl, presentation.Hint);
          }
        }
      }
      catch (Exception x)
      {
        Helper.TraceException(ReportsOPCodes.UIPropsElements, x);
        Helper.TraceInfo(ReportsOPCodes.UIPropsElements, string.Format("cant Get Presentation {0}  \nException:{1}", presentationkey, x));
      }
    }

    /// <summary>
    /// Places a value control c2, and optionally its label c1, at the cell GetNextPos reserved.
    /// With a label, the value goes below it when the arrangement is vertical and to its right
    /// otherwise, and from then on the label follows the value's visibility. When ShowChangeFlags
    /// is on, a marker is stored under the value's cell; its LabelPos is set only when there is a
    /// label.
    /// </summary>
    private void AddToTable(TableLayoutPanel table, Control c1, Control c2, bool nobreak)
    {
      int row = 0;
      int col = 0;
      bool dirvert;
      GetNextPos(table, c1 != null, nobreak, out row, out col, out dirvert);
      CellMarker marker = new CellMarker();
      if (c1 == null)
      {
        table.Controls.Add(c2, col, row);
        if (m_ShowChangeFlags)
        {
          m_TableCellMarker[table.GetCellPosition(c2)] = marker;
        }
        return;
      }
      table.Controls.Add(c1, col, row);
      if (dirvert)
      {
        table.Controls.Add(c2, col, row + 1);
      }
      else
      {
        table.Controls.Add(c2, col + 1, row);
      }
      c1.Visible = c2.Visible;
      c2.VisibleChanged += new EventHandler((object sender, EventArgs e) =>
      {
        c1.Visible = c2.Visible;
      });
      marker.LabelPos = table.GetCellPosition(c1);
      if (m_ShowChangeFlags)
      {
        m_TableCellMarker[table.GetCellPosition(c2)] = marker;
      }
    }

    /// <summary>
    /// Computes the cell for the next element and grows the fixed-size table to fit it. NoBreak
    /// turns the flow by a quarter, so in a TopDown layout a NoBreak element continues the previous
    /// row, and in a LeftToRight layout it continues below. Positions are computed only for TopDown
    /// and LeftToRight. Example, TopDown with the label on the left on a fresh 1 by 1 table: row=1,
    /// col=0, neededrow=2 and neededcol=1. The table becomes 3 rows by 2 columns, with label and
    /// value in columns 0 and 1 of row 1, and m_lastColumn=1.
    /// </summary>
    private void GetNextPos(TableLayoutPanel table, bool mitLabel, bool nobreak, out int row, out int col, out bool dirvert)
    {
      row = 0;
      col = 0;
      int neededrow = 0;
      int neededcol = 0;
      dirvert = true;
      FlowDirection direction = m_PropertyFlowDirection;
      if (nobreak)
      {
        switch (direction)
        {
          case FlowDirection.BottomUp:
            direction = FlowDirection.RightToLeft;
            break;
          case FlowDirection.LeftToRight:
            direction = FlowDirection.TopDown;
            break;
          case FlowDirection.RightToLeft:
            direction = FlowDirection.BottomUp;
            break;
          case FlowDirection.TopDown:
            direction = FlowDirection.LeftToRight;
            break;
        }
      }
      RowStyle rowstyle = null;
      ColumnStyle columnstyle = null;
      switch (direction)
      {
        case FlowDirection.TopDown:
          dirvert = m_LabelPositionTop;
          // TopDown always starts a new row at the current RowCount. Each element reserves one row
          // more than it fills, so consecutive elements never share a row.
          row = table.RowCount;
          col = nobreak ? m_lastColumn : 0;
          neededrow = row + 1;
          neededcol = col;
          rowstyle = new RowStyle(SizeType.AutoSize);
          columnstyle = new ColumnStyle(SizeType.Percent, 100f);
          break;
        case FlowDirection.LeftToRight:
          // Continuing the example, a NoBreak element with a label gets row=1,
          // col=m_lastColumn+1=2 and neededcol=3, plus 1 for the label. The table grows to 5
          // columns, with label and value in columns 2 and 3 of row 1.
          dirvert = m_LabelPositionTop;
          if (nobreak)
          {
            row = m_lastRow;
            col = m_lastColumn + 1;
            neededcol = col + 1;
          }
          else
          {
            row = 0;
            col = table.ColumnCount;
            neededcol = col + 1;
          }
          neededrow = row;
          rowstyle = new RowStyle(SizeType.Percent, 100f);
          columnstyle = new ColumnStyle(SizeType.AutoSize);
          break;
      }
      // A label takes an extra row when it sits on top and an extra column otherwise.
      if (mitLabel)
      {
        if (m_LabelPositionTop)
        {
          neededrow++;
        }
        else
        {
          neededcol++;
        }
      }
      m_lastRow = row;
      // A NoBreak element in the TopDown flow continues beside the value control, not its label.
      m_lastColumn = (mitLabel && !m_LabelPositionTop && m_PropertyFlowDirection == FlowDirection.TopDown) ? col + 1 : col;
      // New rows and columns copy the styles chosen above. TopDown uses AutoSize rows and one 100
      // percent column; LeftToRight uses one 100 percent row and AutoSize columns.
      while (table.RowCount < neededrow + 1)
      {
        table.RowCount += 1;
        table.RowStyles.Add(new RowStyle(rowstyle.SizeType, rowstyle.Height));
      }
      while (table.ColumnCount < neededcol + 1)
      {
        table.ColumnCount += 1;
        table.ColumnStyles.Add(new ColumnStyle(columnstyle.SizeType, columnstyle.Width));
      }
    }

    /// <summary>
    /// True while this class's SuspendLayout calls outnumber its ResumeLayout calls.
    /// </summary>
    bool isLayoutSuspended
    {
      get
      {
        return m_SuspendLayout > 0;
      }
    }
    public void ResumeLayout()
    {
      ResumeLayout(true);
    }
    /// <summary>
    /// Resumes the flow panel before this control, then lowers the depth counter.
    /// </summary>
    public void ResumeLayout(bool performLayout)
    {
      if (m_FlowPanel != null)
      {
        m_FlowPanel.ResumeLayout(performLayout);
      }
      base.ResumeLayout(performLayout);
      m_SuspendLayout--;
    }
    /// <summary>
    /// These methods hide Control's layout methods rather than override them, so they run only when
    /// called through an XmlPropertyView reference. They also suspend or resume the flow panel and
    /// track the depth in m_SuspendLayout.
    /// </summary>
    public void SuspendLayout()
    {
      base.SuspendLayout();
      if (m_FlowPanel != null)
      {
        m_FlowPanel.SuspendLayout();
      }
      m_SuspendLayout++;
    }
    #endregion

    #region ISupportInitialize Member


    /// <summary>
    /// CreateControlsInternal brackets each subview's configuration and build between BeginInit and
    /// EndInit.
    /// </summary>
    public void BeginInit()
    {
      m_Initializing = true;
    }

    public void EndInit()
    {
      m_Initializing = false;
    }

    #endregion

    /// <summary>
    /// Change flag for one value control's cell. LabelPos stays at (-1,-1) for controls placed
    /// without a label.
    /// </summary>
    private class CellMarker
    {
      internal CellMarker()
      {
        Highlight = HighlightType.Nothing;
        LabelPos = new TableLayoutPanelCellPosition(-1, -1);
      }

      internal HighlightType Highlight { get; set; }

      internal TableLayoutPanelCellPosition LabelPos { get; set; }

      internal enum HighlightType
      {
        Nothing = 0,
        Modified = 1,
      }
    }

    /// <summary>
    /// Carries the navigator of the setting that changed.
    /// </summary>
    public class PropertyChangedEventArgs : EventArgs
    {
      public XPathNavigator Setting;

      public PropertyChangedEventArgs()
      {
      }
    }

  }
}
