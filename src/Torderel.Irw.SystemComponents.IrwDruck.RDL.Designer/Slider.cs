/*
 * Draws a horizontal zoom-style slider with a track, a thumb and minus/plus icons, and keeps a
 * float Value in step with a pixel Position along the track. The mapping is split at the middle:
 * the left half of the track spans Minimum to 100 and the right half spans 100 to Maximum. Setting
 * Position recomputes Value through UpdateValue. Setting Value clamps it, recomputes Position
 * through UpdatePosition, repaints and raises PropertyChanged. Dragging on the track, clicking the
 * icons, and Ctrl with the keypad plus or minus keys all change the value by these routes;
 * BeginUpdate/EndUpdate suspend the conversions in between. Nothing is painted unless visual
 * styles are in use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Designer
{
    public class Slider : Control
    {
        public Slider()
        {
            // Goes through the Position setter, so the starting Value is derived from the current
            // track width.
            Position = 50;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Both icons are loaded from resources on the first paint.
        /// </summary>
        Icon m_Vergroessern;
        Icon m_Verkleinern;

        /// <summary>
        /// Top-left corners of the plus and minus icons as last painted; mouse clicks are
        /// hit-tested against these points, so they stay at (0,0) until a paint with visual styles
        /// has run.
        /// </summary>
        PointF m_Plus;
        PointF m_Minus;
        /// <summary>
        /// Backing delegate for PropertyChanged, replaced atomically by the event accessors.
        /// </summary>
        EventHandler m_PropertyChanged;
		float m_Value;
        int m_Position;        

        float m_Maximum;
        float m_Minimum;


        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            int vCenter = Center.Y;
            int hCenter = Center.X;

            if (m_Verkleinern == null)
            { 
                m_Vergroessern = Resources.FI_Vergroessern;
                m_Verkleinern = Resources.FI_Verkleinern;
            }

            if (System.Windows.Forms.Application.RenderWithVisualStyles)
            {
                Rectangle rc = GetTrackRect();
                System.Windows.Forms.TrackBarRenderer.DrawHorizontalTrack(pe.Graphics,
                                    rc);

                // The 16-pixel icons go at the left edge (minus) and the right edge (plus), both
                // centred vertically.
                Rectangle rc1 = new Rectangle(0, 
                                    vCenter - s_Icongroesse / 2, 
                                    s_Icongroesse, 
                                    s_Icongroesse
                                );

                Rectangle rc2 = new Rectangle(ClientSize.Width - s_Icongroesse,
                                    vCenter - s_Icongroesse / 2, 
                                    s_Icongroesse,
                                    s_Icongroesse
                                );

                pe.Graphics.DrawIcon(m_Verkleinern, rc1);
                pe.Graphics.DrawIcon(m_Vergroessern, rc2);

                m_Plus = rc2.Location;
                m_Minus = rc1.Location;

                // Three ticks are drawn in a rectangle 6 pixels wider and 8 pixels taller than the
                // track.
                rc.Inflate(3, 4);

                System.Windows.Forms.TrackBarRenderer.DrawHorizontalTicks(
                        pe.Graphics, rc, 
                        3, System.Windows.Forms.VisualStyles.EdgeStyle.Etched);

                Rectangle rc3 = GetThumbRect();
                System.Windows.Forms.TrackBarRenderer.DrawBottomPointingThumb(
                             pe.Graphics, rc3, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
            }
        }

        public event EventHandler PropertyChanged
        {            
            // Lock-free subscribe: the handler is combined with the current list, and the result
            // is swapped in only if no other thread replaced the list in the meantime; otherwise
            // the loop retries with the newer list.
            add
            {
                EventHandler eventHandler = m_PropertyChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref m_PropertyChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);


            }
            // Same retry loop as add, removing the handler instead.
            remove
            {
                EventHandler eventHandler = m_PropertyChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref m_PropertyChanged, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        public float Value
        {
            get { return m_Value; }
            set { 
                // Value is clamped to the range Minimum to Maximum; the event fires even when the
                // stored value does not change.
                if (value < Minimum)
                {
                    m_Value = Minimum;
                }
                else 
                    if (value > Maximum)
                    {
                        m_Value = Maximum;
                    }
                    else
                    { 
                        m_Value = value;
                    }

                // Position is recalculated only when visual styles are used, which is the only
                // case in which the track is drawn.
                if (System.Windows.Forms.Application.RenderWithVisualStyles)
                {
                    UpdatePosition();
                }

                Invalidate();

                if (this.m_PropertyChanged!=null)              
                { 
                    this.m_PropertyChanged(this, new System.EventArgs());
                } 
            }
        }

        /// <summary>
        ///     Position in Pixel
        /// </summary>
        public int Position        
        {            
            get { return m_Position; }
            set
            {                
                // Stored unclamped; UpdateValue derives Value from it, and with visual styles the
                // Value setter then overwrites m_Position with the position of the clamped value.
                m_Position = value;
                UpdateValue();
                Invalidate();
			}
        }
        
        [DefaultValue(10)]       
        public float Maximum
        {
            get
            {
                return m_Maximum;
            }
            set
            {
                // An equal value is ignored, and a maximum below the minimum pulls the minimum
                // down with it; Value itself is not re-clamped here.
                if (m_Maximum == value) return;

                m_Maximum = value;
                if (value < m_Minimum)
                {
                    m_Minimum = value;
                }

                UpdatePosition();
            }
        }

        [DefaultValue(0)]
        public float Minimum
        {
            get
            {
                return m_Minimum;
            }
            set
            {
                // Mirror of Maximum: a minimum above the maximum raises the maximum.
                if (m_Minimum == value) return;

                m_Minimum = value;
                if (value > m_Maximum)
                {
                    m_Maximum = value;
                }

                UpdatePosition();
            }
        }
        /// <summary>
        /// Edge length of the icons, and also the inset of the track from each side.
        /// </summary>
        static int s_Icongroesse = 16;
        
        /// <summary>
        /// Nesting count; while it is above zero, UpdatePosition and UpdateValue return at once.
        /// </summary>
        private int m_NoUpdate = 0;
        internal void BeginUpdate()
        {
            m_NoUpdate++;            
        }

        internal void EndUpdate()
        {            
            m_NoUpdate--;
            // Extra EndUpdate calls cannot drive the count negative; reaching zero recomputes the
            // position once.
            if (m_NoUpdate < 0) m_NoUpdate = 0;
            if (m_NoUpdate == 0)
            {
                UpdatePosition();
            }            
        }

        private void UpdatePosition()
        {
            if (m_NoUpdate > 0) return;
            
            // The half-width uses integer division. With Minimum 10 and a track width of 200,
            // Value 55 gives (45/90)·100 = 50 px.
            if (Value <= 100)
            {
                //Position berechnet sich aus Prozenten  
                float wProzent = (Value - Minimum) / (100 - Minimum);
                float wPosition = wProzent * (GetTrackRect().Width / 2 );
                m_Position = (int)wPosition;
            }
            else
            {
                //Position berechnet sich aus Prozenten                  
                float wProzent = (Value - 100) / (Maximum - 100);
                // Right half: with Maximum 400 and a track width of 200, Value 250 gives 0.5·100 +
                // 100 = 150 px.
                float wPosition = wProzent * (GetTrackRect().Width / 2 ) + (GetTrackRect().Width / 2);
                m_Position = (int)wPosition;
            }
        }

        private void UpdateValue()
        {
            if (m_NoUpdate > 0) return;

            // Inverse of UpdatePosition; assigning Value clamps it and, with visual styles,
            // recomputes m_Position.
            if (Position <= GetTrackRect().Width / 2)
            {
                //Value ist der Wert, der der berechneten Position entspricht           
				float proz= ((float)Position/ (float)(GetTrackRect().Width / 2));
                float val = proz * (100 - Minimum) + Minimum;
                Value = val; 
            }
            else
            {
                //Value ist der Wert, der der berechneten Position entspricht
                float proz = ((float)Position - (float)(GetTrackRect().Width / 2)) / (GetTrackRect().Width / 2);
                // Position 150 on a 200-px track gives (50/100)·(Maximum-100)+100, i.e. 250 for
                // Maximum 400.
                float val = proz * (Maximum - 100) + 100;
                Value = val;
            }
        }

        private Point Center
        {
            get
            {
                Size size = this.ClientSize;
                return new Point(size.Width / 2, this.ClientSize.Height / 2);
            }
        }


        /// <summary>
        ///     Steuerrechteck
        /// </summary>
        /// <returns></returns>
        private Rectangle GetThumbRect()
        {
            Rectangle rc = GetTrackRect();

            //Das Steuerrechteck wird abhängig von Value bestimmt
            rc.X += Position;
            // The thumb is a 20×20 square centred on the point Position pixels right of the
            // track's left end, on the track's top line.
            rc.Size = new Size();
            rc.Inflate(10, 10);
            return rc;
        }

        /// <summary>
        ///     Gesamte Leiste 
        /// </summary>
        /// <returns></returns>
        private Rectangle GetTrackRect()
        {
            // Starts one pixel left of the left icon's right edge and sits on the vertical centre.
            // It is 3 pixels high and 32 pixels narrower than the client area.
            Rectangle rc = new Rectangle(s_Icongroesse - 1,
                                    Center.Y,
                                    ClientSize.Width - 2 * s_Icongroesse,
                                    3);
            return rc;

        }



        bool PtInRect(Rectangle rc, Point p)
        {       
            // Left and right edges are exclusive; top and bottom are inclusive.
            bool ret = rc.Left < p.X && p.X < rc.Right && rc.Top <= p.Y && p.Y <= rc.Bottom;
            return ret;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Uses the current cursor position rather than the event arguments.
            Point mouseClient = PointToClient(Control.MousePosition);
            
            base.OnMouseDown(e);
            Rectangle track = GetTrackRect();
            // The 3-pixel track is widened by 10 pixels above and below, so a press near the line
            // still grabs it.
            track.Inflate(0, 10);
			m_bCapture = PtInRect(track, mouseClient);

			Capture = m_bCapture;

            if (!m_bCapture)
            {
                // An icon counts as hit when the cursor is within 10 pixels of its stored top-left
                // corner on both axes, not of the icon's centre.
                if ( Math.Abs(mouseClient.X - m_Minus.X) < 10 &&
                     Math.Abs(mouseClient.Y - m_Minus.Y) < 10)
                {
                    Minimising();

                }

                if (Math.Abs(mouseClient.X - m_Plus.X) < 10 &&
                     Math.Abs(mouseClient.Y - m_Plus.Y) < 10)
                {
                    // Value hoch
                    if (Value + 10 < Maximum)
                    {   
                        Maximising();
                    } else {
                        Value = Maximum;
                    }
                }
            }
        }
        private void Maximising()
        { 
            // Steps up to the next multiple of 10: 43 becomes 50, and 50 becomes 60; the Value
            // setter still clamps to Maximum.
            if ( Value % 10 > 0 ) Value = (float)Math.Ceiling( Convert.ToDecimal( Value/10 ) ) * 10;
            else Value += 10; 
        }
        private void Minimising()
        {
            // Steps down to the previous multiple of 10 (43 → 40, 50 → 40); within 10 of Minimum
            // it snaps to Minimum, so Minimum 0 and Value 8 give 0.
            if (Value - 10 > Minimum)
            {
                if (Value % 10 > 0) Value = (float)Math.Floor(Convert.ToDecimal(Value / 10)) * 10; 
                else Value -= 10; 
            } else {
                Value = Minimum;
            }
        }
        /// <summary>
        /// True while a drag that started on the track is running; only then do mouse moves change
        /// Position.
        /// </summary>
        bool m_bCapture;
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            DoMousePos();            
        }

        void DoMousePos()
        {
            if (m_bCapture)
            {
                Rectangle track = GetTrackRect();
                Point mouseClient = PointToClient(Control.MousePosition);                
                // The cursor's x offset from the track's left end becomes the pixel position, then
                // is clamped to 0..track width; each assignment also updates Value.
                Point p1 = mouseClient - new Size( track.Location );
                
                // Kann 0 bis ... sein

                Position = p1.X;
                if (Position < 0)
                {
                    Position = 0;
                }

                if (Position > track.Width)
                {
                    Position = track.Width;
                }             
                Invalidate();
            }            
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Applies the final cursor position before the drag is released.
            DoMousePos();            
            Stop();
            
            base.OnMouseUp(e);
            
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Stop();
        }
        void Stop()
        {
            m_bCapture = false;
            Capture = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys.Add and Keys.Subtract are the numeric keypad keys, and they only step while
            // Ctrl is held.
            if (!this.Focused) return;

            switch (e.KeyCode)
            { 
                case Keys.Add:
                    if (e.Control) Maximising();
                    
                    break;
                case Keys.Subtract:
                    if (e.Control) Minimising();
                    break;
            }

            // Any key press while focused ends a drag.
            Stop();
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The track width follows the client width, so the pixel position is rebuilt from
            // Value.
            UpdatePosition();
            Invalidate();
        }
    }
}
