using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
	/// <summary><para>Ein Steuerelement, das auf einer virtuellen Oberfläche zeichnet.</para>
	/// <para>Es gibt Scroll- und Zoomfunktionen.</para>
	/// <para>Der Zoomfaktor liegt ähnlich wie bei Adobe Acrobat Reader zwischen 0.05 und 5.0</para>
	/// <para>Der Zoomwert kann mit den Tastenkombinationen Strg+Plus, Strg+Minus und Strg+0 beeinflusst werden.<list type="bullet"><item>
	/// <description>Strg+Plus (Vergrößern) um 10 %</description></item>
	/// <item><description>Strg+Minus (Verkleinern) um 10 %</description></item>
	/// <item><description>Strg+0 (Eigentliche Größe) 
	/// (Die größe wird so gewählt, dass jeder Bildpunkt für sich dargestellt wird.)</description></item></list>
	/// <para>Außerdem können folgende Mausoperationen ausgeführt werden:<list type="bullet"><item>
	/// <description>Strg + Scrollrad verändert den Zoomwert um 10 %.</description></item>
	/// <item><description>Scrollrad verschiebt das Fenster vertikal um den kleinen Wert.</description></item></list>
	/// </para></summary>
	public class PaintableControl : Control
	{
		#region Zoom
		/// <summary>Aktueller Grafkzoomwert.</summary>
		float m_Zoom = 1f;
		/// <summary>
		/// Zoomwert wird in den zoomfähigen Steuerelementen benutzt, um die logische Größe des Dokuments mit dem Faktor zu vergroessern
		/// bzw. zu verkleinern
		/// </summary>
		public float Zoom
		{
			get
			{
				return m_Zoom;
			}
			set
			{
				// Changes smaller than 0.001 are ignored, so repeated sets of almost the same
				// value raise no ZoomChanged and cause no repaint.
				if (!m_Zoom.Nearby(value, 0.001f))
				{
					m_Zoom = value;
					// notify all bound objects of change
					OnZoomChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

		/// <summary>
		/// Wird ausgelöst, wenn der Zoom-Faktor verändert wird.
		/// </summary>
		public event EventHandler ZoomChanged;

		/// <summary>
		/// Wird ausgelöst, wenn der Zoom-Faktor verändert wird.
		/// </summary>
		/// <param name="e">Event-Objekt der Veränderung.</param>
		protected virtual void OnZoomChanged(EventArgs e)
		{
			if (ZoomChanged != null)
				ZoomChanged(this, e);
			Invalidate();
		}

		/// <summary>
		/// Vergrössert oder verkleinert den Zoomwert um 10 %.
		/// </summary>
		/// <param name="inc">Incrementieren bzw. Vergrößern</param>
		void IncDecZoom(bool inc)
		{
			// Each step multiplies by 1.1 or 0.9 and is clamped to 0.05..5; the steps are not
			// inverse, e.g. 1.0 -> 1.1 -> 0.99 rather than back to 1.0.
			Zoom = (float)Math.Min(5, Math.Max(0.05, Zoom * (inc ? 1.1 : 0.9)));
		}

		bool m_EnableVScroll;
		/// <summary>
		/// Ein- bzw. Ausschalten der vertikalen Scrollbar.
		/// </summary>
		public bool EnableVScroll
		{
			get
			{
				return m_EnableVScroll;
			}
			set
			{
				m_EnableVScroll = value;
				// Disabling a scroll direction resets its position to 0, so ScrollPosition and
				// painting stay consistent after hasVScroll turns false.
				if (m_VScrollBar != null && !m_EnableVScroll)
					m_VScrollBar.Value = 0;
			}
		}

		bool m_EnableHScroll;
		/// <summary>
		/// Ein- bzw. Ausschalten der horizontalen Scrollbar.
		/// </summary>
		public bool EnableHScroll
		{
			get
			{
				return m_EnableHScroll;
			}
			set
			{
				m_EnableHScroll = value;
				if (m_HScrollBar != null && !m_EnableHScroll)
					m_HScrollBar.Value = 0;
			}
		}

		#region VScrollBar und HScrollBar
		/// <summary>Scroll-Handler für die vertikale Scrollbar.</summary>
		protected ScrollHandler m_VScrollBar;
		/// <summary>Scroll-Handler für die horizontale Scrollbar.</summary>
		protected ScrollHandler m_HScrollBar;
		/// <summary>Prüft ob die horizontale Scrollbar angezeigt werden soll.</summary>
		/// <value>true, wenn der Horizontale Scroller vorhanden und aktiviert ist - sonst false</value>
		protected bool hasHScroll
		{
			get
			{
				return (m_HScrollBar != null && EnableHScroll);
			}
		}
		/// <summary>Prüft ob die vertikale Scrollbar angezeigt werden soll.</summary>
		/// <value>true, wenn der Vertikale Scroller vorhanden und aktiviert ist - sonst false</value>
		protected bool hasVScroll
		{
			get
			{
				return (m_VScrollBar != null && EnableVScroll);
			}
		}
		#endregion

		/// <summary>Erstellt das Steuerelement</summary>
		public PaintableControl()
		{
			// These run before OnCreateControl, so the scroll handlers are still null here and no
			// position is reset.
			EnableHScroll = true;
			EnableVScroll = true;
			BackColor = SystemColors.Window;
			// UserPaint with AllPaintingInWmPaint and DoubleBuffer draws everything in OnPaint
			// into a back buffer, so scrolling and zooming do not flicker.
			SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserMouse
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}

		/// <summary>
		/// Steuerung wird neu gezeichnet.
		/// </summary>
		/// <param name="pe">Malereigenschaften.</param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}

		/// <summary>
		/// Gibt die Erstellungsparameter für das Steuerelement an.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				var cp = base.CreateParams;
				// The border is a window style, so changing BorderStyle only takes effect when
				// UpdateStyles reads CreateParams again.
				switch (m_BorderStyle)
				{
					case BorderStyle.FixedSingle:
						cp.Style |= NativeMethods.WS_BORDER;
						break;
					case BorderStyle.Fixed3D:
						cp.ExStyle |= NativeMethods.WS_EX_CLIENTEDGE;
						break;
				}
				return cp;
			}
		}


		BorderStyle m_BorderStyle;
		/// <summary>Randart des Steuerelementes.</summary>
		public BorderStyle BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
			set
			{
				if (m_BorderStyle == value)
					return;
				m_BorderStyle = value;
				this.UpdateStyles();
			}
		}
		/// <summary>
		/// Steuerelement wurde erstellt.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Scroll handlers need the window handle, so they are created here and not in the
			// constructor; until then every hasVScroll/hasHScroll check is false.
			m_VScrollBar = new VScrollHandler(this);
			m_HScrollBar = new HScrollHandler(this);
			// Maximum starts at 0 so nothing can scroll until ScrollSize is set for the content.
			m_VScrollBar.Maximum = m_VScrollBar.Minimum = 0;
			m_HScrollBar.Maximum = m_HScrollBar.Minimum = 0;
			m_VScrollBar.Scroll += VScrollBar_Scroll;
			m_HScrollBar.Scroll += HScrollBar_Scroll;
			// OnLoad runs after the handlers exist, so overrides may already use ScrollSize and
			// ScrollPosition.
			OnLoad(EventArgs.Empty);
		}
		/// <summary>
		/// Wird ausgelöst, wenn das Steurelement <see cref="PaintableControl"/> geladen wird.
		/// </summary>
		/// <param name="e">Leeres Event.</param>
		protected virtual void OnLoad(EventArgs e)
		{
		}
		/// <summary>
		/// Wird ausgelöst, wenn sich die Größe des Steuerelements ändert.
		/// </summary>
		/// <param name="e">Leeres Event.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (hasVScroll)
			{
				// Large steps move 90 % of the visible height and small steps 10 %, e.g. 400 px
				// height gives LargeChange 360 and SmallChange 40.
				m_VScrollBar.LargeChange = this.ClientRectangle.Height * 9 / 10;
				m_VScrollBar.SmallChange = this.ClientRectangle.Height / 10;
			}
			if (hasHScroll)
			{
				m_HScrollBar.LargeChange = this.ClientRectangle.Width * 9 / 10;
				m_HScrollBar.SmallChange = this.ClientRectangle.Width / 10;
			}
			Invalidate();
		}
		/// <summary>
		/// Wird ausgelöst, wenn eine Scrollleiste bewegt wird.
		/// </summary>
		/// <param name="se">Scroll-Event.</param>
		protected virtual void OnScroll(ScrollEventArgs se)
		{
		}
		private void HScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.OnScroll(e);
			Invalidate();
		}
		private void VScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.OnScroll(e);
			Invalidate();
		}

		/// <summary>Bearbeitet über die oberfläche eingegebene Kommandos.</summary>
		/// <param name="msg">Message done by the system</param>
		/// <param name="keyData">Keys</param>
		/// <returns>Returns true when the command is handled, else false.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Keys that scroll or zoom are consumed here; all other keys go on to the base
			// class.
			switch (keyData)
			{
				case Keys.Up:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.SmallDecrement); return true; }
					break;
				case Keys.Down:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.SmallIncrement); return true; }
					break;
				case Keys.Right:
					if (hasHScroll) { m_HScrollBar.DoScroll(ScrollEventType.SmallIncrement); return true; }
					break;
				case Keys.Left:
					if (hasHScroll) { m_HScrollBar.DoScroll(ScrollEventType.SmallDecrement); return true; }
					break;
				case Keys.Prior:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.LargeDecrement); return true; }
					break;
				case Keys.Next:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.LargeIncrement); return true; }
					break;
				case Keys.Home:
					if (hasHScroll) { m_HScrollBar.DoScroll(ScrollEventType.First); return true; }
					break;
				// Home and End alone scroll horizontally; with Ctrl they go to the top or bottom.
				case Keys.Home | Keys.Control:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.First); return true; }
					break;
				case Keys.End:
					if (hasHScroll) { m_HScrollBar.DoScroll(ScrollEventType.Last); return true; }
					break;
				case Keys.End | Keys.Control:
					if (hasVScroll) { m_VScrollBar.DoScroll(ScrollEventType.Last); return true; }
					break;
				case Keys.Add | Keys.Control:
					IncDecZoom(true);
					return true;
				case Keys.Subtract | Keys.Control:
					IncDecZoom(false);
					return true;
				// Ctrl+0 on both the number row and the numpad resets to 1.0, the actual size.
				case Keys.NumPad0 | Keys.Control:
				case Keys.D0 | Keys.Control:
					Zoom = 1f;
					return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		/// <summary>
		/// Behandelt das Drehen mit dem Mausrad.
		/// <para>Mausrad: Scrollt klein + Vertikal</para>
		/// <para>Strg + Mausrad: Zoomt</para>
		/// </summary>
		/// <param name="e">Mausparameter und Drehwert .</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// Only a wheel turn with no modifiers scrolls; Shift or Alt combinations fall through
			// to the base class.
			if (Control.ModifierKeys == Keys.None)
			{
				if (hasVScroll)
				{
					if (e.Delta > 0)
						m_VScrollBar.DoScroll(ScrollEventType.SmallDecrement);
					else
						m_VScrollBar.DoScroll(ScrollEventType.SmallIncrement);
				}
				// Marking the event handled stops the wheel message going on to the parent, which
				// would otherwise scroll as well.
				if (e is HandledMouseEventArgs)
					((HandledMouseEventArgs)e).Handled = true;
			}
			else if (Control.ModifierKeys == Keys.Control)
			{
				// Returning here skips the base class, so a Ctrl+wheel zoom never also scrolls a
				// parent.
				IncDecZoom(e.Delta > 0);
				return;
			}
			base.OnMouseWheel(e);
		}

		/// <summary>Die aktuelle Position des vertikalen und horizontalien Scrollbars.</summary>
		/// <remarks>Wird der Scrollbar angezeigt, dann wird der negative Wert zurückgegeben -> sonst 0.</remarks>
		public Point ScrollPosition
		{
			get
			{
				// negativ, weil diese Position immer in einem Popup wie ein Cursor beim Zeichnen verschoben wird.
				return new Point(hasHScroll ? -m_HScrollBar.Value : 0, hasVScroll ? -m_VScrollBar.Value : 0);
			}
		}

		/// <summary>Aktuelle Scrollbar-Grösse.</summary>
		public Size ScrollSize
		{
			get
			{
				return new Size(hasHScroll ? m_HScrollBar.Maximum : 0, hasVScroll ? m_VScrollBar.Maximum : 0);
			}
			set
			{
				// Sizes for a disabled direction are dropped; the getter then reports 0 for that
				// direction.
				if (hasHScroll)
					m_HScrollBar.Maximum = value.Width;

				if (hasVScroll)
					m_VScrollBar.Maximum = value.Height;
			}
		}

		/// <summary>
		/// Behandelt Nachrichten vom Steuerelement.
		/// </summary>
		/// <param name="m">Behandelt Nachrichten vom Steuerelement</param>
		protected override void WndProc(ref Message m)
		{
			// The handlers see each message before base.WndProc; the existing note says the order
			// must stay.
			if (m_VScrollBar != null)
				m_VScrollBar.WndProc(ref m);
			if (m_HScrollBar != null)
				m_HScrollBar.WndProc(ref m);

			// must be last.. otherwise scrolling doesnt work for some reasons
			base.WndProc(ref m);
		}
	}
}
