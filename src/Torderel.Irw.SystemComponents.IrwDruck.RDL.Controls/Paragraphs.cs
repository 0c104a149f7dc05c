using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    /// <summary>
    /// Paragraphs provides the text for the Texteditor 
    /// its logic is based on the assumption that always a complete set of paragraphs will set using SetParagraphs, 
    /// which are then internally managedand when the Texteditor needs text it will get them using Items.
    /// In other words, we do not provide a collection accessor to the paragraphs like Items.Add or Items=List, leaving ourselves
    /// the chance tio use a different data structure, e.g. B-Tree, which may provide faster backstring activity.
    /// </summary>
    public class Paragraphs
    {
        List<Paragraph> m_Paragraphs;

        /// <summary>
        /// CTOR
        /// </summary>
        public Paragraphs()
        {
            m_Paragraphs = new List<Paragraph>();
        }

        /// <summary>
        /// CQCTOR
        /// </summary>
        /// <param name="ps">Set of Paragraphs</param>
        public Paragraphs( IEnumerable<Paragraph> ps )
        {
            // The input is copied into a new list, so later changes to the source sequence do not
            // show up here.
            m_Paragraphs = ps.ToList();
        }

        /// <summary>
        /// Items: List of Paragraph for TextEdit
        /// </summary>
        public IList<Paragraph> Items
        {
            get
            {
                return m_Paragraphs;
            }
        }

        /// <summary>
        /// Layout() calculates a target size for the paragraphs around the complete set of paragraphs as one text box.
        /// This is one step of 3:
        /// Layout() - calculates a target size for the paragraphs around the complete set of paragraphs as one text box.
        /// Draw() - draws the paragraphs according to the layout as returned by previously calling Layout()
        /// GetPosition() - leverages Draw() to track every character on which rectangle it would be drawn and thus provides a hierarchical out put container for lines, words, char within the Texteditbox
        /// </summary>
        /// <param name="gr">The graphics device</param>
        /// <param name="rc">The target rectangle in the renderer in display mode</param>
        /// <returns>The size that would be aggregated by the paragraphs</returns>
        public SizeF Layout( RDL.Renderer.Renderer gr, RectangleF rc )
        {
            // Start positions are cumulative across paragraphs, e.g. lengths 5, 3, 4 give starts
            // 0, 5, 8, and must be set before the paragraphs are laid out.
            int pos = 0;
            foreach( Paragraph p in m_Paragraphs )
            {
                p.TextStartPosition = pos;
                pos += p.TextLength;
            }
            // Each paragraph's size is stacked vertically by Vert, so the result is the whole set
            // measured as one text box; an empty set returns default(SizeF), which is 0 x 0.
            return m_Paragraphs.Aggregate( default(SizeF), ( s, p ) => s.Vert( p.Layout( gr, rc ) ) );
        }

        /// <summary>
        /// Draw() - draws the paragraphs according to the layout as calculated by previously calling Layout()
        /// </summary>
        /// <param name="renderer">The renderer</param>
        /// <param name="rect">The rectengle to draw it int to.</param>
        /// <returns>The size that has been aggregated by Drawing</returns>
        public SizeF Draw( RDL.Renderer.Renderer renderer, RectangleF rect, Paragraph.Breaks[] breaks = null )
        {
            RectangleF rcpars = rect;
            foreach( Paragraph par in m_Paragraphs )
            {
                // The selection mode is copied onto each paragraph just before it is drawn, so a
                // change to SelMode only shows at the next Draw.
                par.SelMode = this.SelMode;
                SizeF s = par.Draw( renderer, rcpars, breaks );
                rcpars.Offset( 0, s.Height );
            }
            // Height is the bottom Y reached, so it includes rect.Y and is only the pure content
            // height when rect starts at 0.
            return new SizeF( rect.Width, rcpars.Y );
        }

        /// <summary>
        /// GetCharPos() - leverages Draw() to track every character on which rectangle it would be drawn
        /// and thus provides a reverse lookup from point to char position
        /// </summary>
        /// <param name="rect">Rectangle that contains the paragraphs</param>
        /// <param name="findpnt">The point you want a character position for</param>
        /// <returns>Best fit from point to character position</returns>
        public int GetCharPos( RectangleF rect, PointF findpnt )
        {
            RectangleF rcpars = rect;
            int endlessloopguard = 0;
            foreach( Paragraph par in m_Paragraphs )
            {
                // A negative result means the point is not inside this paragraph, so the search
                // goes on to the next one.
                int i = par.GetCharPos( rcpars, findpnt );
                if( i >= 0 )
                    return i;

                endlessloopguard += par.TextLength;
                // The offset uses the Size kept from the paragraph's own layout, so Layout must
                // have run first or the rectangles will not line up with what was drawn.
                rcpars.Offset( 0, par.Size.Height );
            }
            // When no paragraph claims the point, this returns the last character index, e.g.
            // total length 12 gives 11; an empty set returns -1.
            return endlessloopguard - 1;
        }

        /// <summary>
        /// GetPosition() - leverages Draw() to track every character on which rectangle it would be drawn
        /// and thus provides a direct lookup from char position to character position
        /// </summary>
        /// <param name="rect">Rectangle that contains the paragraphs</param>
        /// <param name="charpos">The character position you want a points for</param>
        /// <returns>Best fit rectangle for a character position</returns>
        public RectangleF GetPosition( RectangleF rect, int charpos )
        {
            RectangleF rcpars = rect;
            RectangleF cp = default(RectangleF);
            foreach( Paragraph par in m_Paragraphs )
            {
                cp = par.GetPosition( rcpars, charpos );
                // An empty rectangle means the position is not in this paragraph; if no paragraph
                // holds it, the default empty rectangle is returned.
                if( !cp.IsEmpty )
                    return cp;
                rcpars.Offset( 0, par.Size.Height );
            }
            return cp;
        }

        /// <summary>
        /// GetCharOnLine Loopin all Paragraphs and return in Range the read paragraph length per line
        /// </summary>
        /// <param name="s">The size the lines are measured in</param>
        /// <returns>TheRange</returns>
        public IEnumerable<Range> GetCharOnLine( SizeF s )
        {
            Range r = null;
            foreach( var par in m_Paragraphs )
            {
                foreach( var l in par.GetLineCharPos( s ) )
                {
                    if( r == null )
                        r = new Range( l.Left, l.Length );
                    else
                    {
                        // Each range's End is moved to the start of the next line, so a line's
                        // range runs up to where the following line begins, including across
                        // paragraph boundaries.
                        r.End = l.Left;
                        yield return r;
                        r = new Range( l.Left, l.Length );
                    }
                }
            }
            // The last line is yielded with its own length unchanged; with no lines at all, a
            // single null is yielded.
            yield return r;
        }

        /// <summary>
        /// SelMode defines whether to show selected areas.
        /// </summary>
        public bool SelMode { get; set; }

        /// <summary>
        /// ToString() any of the text within paragraphs.
        /// </summary>
        /// <returns>"Paragraphs"+any Paragraph recursively.</returns>
        public override string ToString()
        {
            // Each paragraph goes on its own line under a "Paragraphs" header.
            return m_Paragraphs.Aggregate( "Paragraphs", ( s, p ) => s + "\r\n" + p );
        }
    }
}
