/*
 * Keeps one report and a visual built from its first report section, draws that visual into a
 * Graphics and passes the report's XML change notifications on as State_Changed. Setting Report
 * detaches the previous report's handler, discards the old visual, subscribes to the new report
 * and rebuilds. With no section, drawing returns an empty size and hit testing yields nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
  /// <summary>
  /// Class to draw the <see cref="ReportDesignVisualSection"/> of a page
  /// </summary>
  public class ReportPageDrawer
  {
    #region fields

    private Report m_Report;
    private ReportDesignVisualSection m_Section;

    #endregion fields


    #region Properties

    /// <summary>
    /// Gets/sets the report to display
    /// </summary>
    public Report Report
    {
      get { return m_Report; }
      set { SetNewReport( value ); }
    }

    #endregion

    /// <summary>
    /// Returns the required size of the <see cref="ReportDesignVisualSection"/>
    /// </summary>
    public SizeF DrawPage( Graphics gr, bool justSection )
    {
      SizeF size = new SizeF();

      using ( new SaveGraphics( gr ) )
      {
        if( m_Section != null )
        {
          size = m_Section.Draw( gr, justSection );
        }
      }
      return size;
    }

    private void SetNewReport( Report r )
    {
      // Runs before m_Report is replaced, so the handler is detached from the old report's element
      // while the field still refers to it.
      RemoveReport();
      m_Report = r;
      m_Report.XEle.Changed += XEle_Changed;
      CreateVisuals();
    }

    internal void RemoveReport()
    {
      if( m_Report != null )
      {
        m_Report.XEle.Changed -= XEle_Changed;
      }

      if( m_Section != null )
      {
        m_Section.RemoveVisuals();
        // Clearing the field stops DrawPage and FindElement from using a visual whose visuals were
        // removed.
        m_Section = null;
      }
    }

    /// <summary>
    /// Change notification
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "State",
        Justification = "The name is used all over the code and should not change.")]
    public event EventHandler State_Changed;

    private void XEle_Changed( object sender, System.Xml.Linq.XObjectChangeEventArgs e )
    {
      // Without subscribers the event is null, so the check skips the call.
      if( State_Changed != null )
      {
        State_Changed( sender, e );
      }
    }

    private void CreateVisuals()
    {
      // A report without report sections leaves no visual; only the first section is ever shown.
      if( m_Report.ReportSections.Children.FirstOrDefault() == null )
      {
        m_Section = null;
        return;
      }

      m_Section = (ReportDesignVisualSection) ReportDesignVisualBase.Create( m_Report.ReportSections.Children.FirstOrDefault() );
    }

    internal IEnumerable<ReportBase> FindElement( PointF point )
    {
      if( m_Section != null )
      {
        foreach( ReportBase rb in m_Section.Find( point, RectangleFEx.PositionAtEnum.Inside ) )
          yield return rb;

        // This pass repeats the inside hits and adds border hits, so callers see inside matches
        // first and may see an element twice.
        foreach( ReportBase rb in m_Section.Find( point, RectangleFEx.PositionAtEnum.Inside | RectangleFEx.PositionAtEnum.Border ) )
          yield return rb;
      }
    }
  }
}
