/*
 * Builds a one-row header strip for a filter list, showing either three column captions or one
 * caption, plus a link that clears the filter. The constructor fills and skins the labels through
 * ConfigureLabels. Clicking the link raises ClearList and then FilterHeaderListCleared, both with
 * the work item as sender. Skins are applied only when a work item is given, and Dispose releases
 * them from the same manager.
 */
using System;
using System.Windows.Forms;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.ActionModel;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
  [ActionContext("Control")]
  public partial class FilterListHeader : UserControl
  {
    /// <summary>
    /// Set only when a work item is present; Dispose treats null here as nothing to release.
    /// </summary>
    private ISkinningManager skinMgr = null;
    /// <summary>
    /// May be null; then no skin is applied and the clear link raises no event.
    /// </summary>
    private readonly WorkItem wi;

    #region public event

    /// <summary>
    /// Published with global scope so subscribers outside this work item can reset their filter; it
    /// is raised before FilterHeaderListCleared.
    /// </summary>
    [EventPublication("Torderel.Irw.SystemComponents.StandardUI.ExtendedFilterControl.ResetFilter", PublicationScope.Global)]
    public event EventHandler<EventArgs> ClearList;

    /// <summary>
    /// Unlike ClearList, this topic is published with Descendants scope.
    /// </summary>
    [EventPublication("Torderel.Irw.SystemComponents.StandardUI.StandardUI.ExtendedFilterControl.FilterHeaderListCleared", PublicationScope.Descendants)]
    public event EventHandler<EventArgs> FilterHeaderListCleared;

    private void BroadcastFilterHeaderListCleared(object sender, EventArgs e)
    {
      // The delegate is copied to a local so a subscriber leaving between the null check and the
      // call cannot cause a null invocation.
      var handler = this.FilterHeaderListCleared;
      if (handler != null)
        handler(sender, e);
    }
    #endregion

    #region Constructor

    public FilterListHeader(WorkItem wi, bool columnHeaders)
    {
      InitializeComponent();
      TabStop = false;
      Dock = DockStyle.Fill;
      this.wi = wi;
      // Runs after InitializeComponent so the texts set here replace the designer's placeholder
      // texts.
      ConfigureLabels(columnHeaders);
    }
    #endregion

    #region Private Methodes

    private void ConfigureLabels(bool columnHeaders)
    {
      // InitResources also sets extendedLabel1.Text, but both branches below overwrite it, so only
      // its link-label settings last.
      this.InitResources();

      // When true, the three labels in columns 0 to 2 get separate captions; when false, one
      // caption stays and the other two labels are emptied and hidden.
      if (columnHeaders)
      {
        extendedLabel1.Text = Resources.Torderel_Irw_SystemComponents_StandardUI_Feld;
        extendedLabel2.Text = Resources.Torderel_Irw_SystemComponents_StandardUI_Operator;
        extendedLabel3.Text = Resources.Torderel_Irw_SystemComponents_StandardUI_Wert;
      }
      else
      {
        extendedLabel1.Text = Resources.Torderel_Irw_SystemComponents_StandardUI_Kriterien_und_Zusatzinformationen;
        extendedLabel2.Text = "";
        extendedLabel2.Visible = false;
        extendedLabel3.Text = "";
        extendedLabel3.Visible = false;
      }

      extendedLinkLabel1.Text = Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.Torderel_Irw_SystemComponents_StandardUI_Felder_leeren;

      // Without a work item no skin manager is fetched, so skinMgr stays null and Dispose skips
      // ReleaseSkin.
      if (wi != null)
      {
        skinMgr = wi.Services.Get<ISkinningManager>();
        skinMgr.ApplySkin(this.extendedLabel1);
        skinMgr.ApplySkin(this.extendedLabel2);
        skinMgr.ApplySkin(this.extendedLabel3);
        skinMgr.ApplySkin(this.extendedLinkLabel1);
      }
    }

    private void InitResources()
    {
      this.extendedLinkLabel1.AccessibleName = Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.FilterFelderLeeren;
      this.extendedLabel1.Text = Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.FilterKriterienZusatzinfo;
      this.extendedLinkLabel1.TextContent = Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties.Resources.FilterFelderLeeren;
    }
    #endregion

    #region Event Handler
    private void extendedLinkLabel1_Click(object sender, EventArgs e)
    {
      // When nothing subscribes to ClearList, both events are skipped, even if
      // FilterHeaderListCleared has subscribers.
      if ((wi != null) && (ClearList != null))
      {
        // The args carry a null ReadableFilter, and the work item rather than the clicked link is
        // passed as sender.
        ClearList(wi, new FilterEventArgs<Irw.SystemComponents.StandardUI.Interface.ReadableFilter>(null));
        BroadcastFilterHeaderListCleared(wi, e);
      }
    }
    #endregion

    #region dispose

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Releases the same four controls that ConfigureLabels skinned.
        if (skinMgr != null)
        {
          skinMgr.ReleaseSkin(this.extendedLabel1);
          skinMgr.ReleaseSkin(this.extendedLinkLabel1);
          skinMgr.ReleaseSkin(this.extendedLabel2);
          skinMgr.ReleaseSkin(this.extendedLabel3);
        }
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
