/*
 * Supplies two WinForms controls: a tool strip item hosting an auto-sized panel of at least 250 by
 * 30 pixels, and a trackbar that paints itself as a track with a bar growing with Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
  internal class ToolStripItemPanel : ToolStripControlHost
  {
    private readonly Panel m_Panel;

    public ToolStripItemPanel() 
      : base( new Panel() )
    {
      // The base class stores the new Panel as Control, so the cast gets it back for the field.
      m_Panel = (Panel) Control;
      m_Panel.Dock = DockStyle.Fill;
      m_Panel.AutoSize = true;
      m_Panel.MinimumSize = new Size(250, 30);
    }

    internal Panel Panel
    {
      get { return m_Panel; }
    }
  }

  /// <summary>
  /// Die GeriTrackBar ist ein Entwurf für ein visuell ansprechenderes TrackBar-Control.
  /// </summary>
  internal class GeriTrackBar : TrackBar
  {
    public GeriTrackBar()
    {
      // UserPaint hands all drawing to OnPaint below.
      SetStyle( ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true );
    }

    protected override void OnPaint( PaintEventArgs e )
    {
      Rectangle bounds = ClientRectangle;
      Graphics g = e.Graphics;

      TrackBarRenderer.DrawHorizontalTrack( g, bounds );

      bounds.Inflate( -3, -3 );
      if ( Value > 0 )
      {
        // Width is Value over Maximum of the inner width, e.g. 25 of 100 over 200 pixels gives 50
        // pixels.
        Rectangle chunkRectangle = new Rectangle( bounds.X, bounds.Y, (int) Math.Round( ( (float) Value / (float) Maximum ) * bounds.Width ), bounds.Height );
        TrackBarRenderer.DrawHorizontalThumb( g, chunkRectangle, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal );
      }
    }
  }
}
