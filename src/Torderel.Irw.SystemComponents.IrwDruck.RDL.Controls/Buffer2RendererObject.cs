/*
 * Turns the callbacks of a TexteditBuffer parser into a tree of renderer objects. The code expects
 * Begin first, then for each block BlockStart, the formatting setters and Text or FixedText, then
 * BlockEnd, and End last. All text between BlockStart and BlockEnd becomes one run. BlockEnd wraps
 * that run in an aligned Paragraph inside a padded RendererParagraph2. AddBlock links each new
 * block to the previous one kept in m_Current: unfloated blocks go into a RendererVertical and
 * floated ones into a RendererHorizontal. RootObject then walks up from the last block to the top
 * of that tree.
 */
using System;
using System.Drawing;
using System.Linq;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer;

// ReSharper disable once CheckNamespace
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    public class Buffer2RendererObject : TexteditBuffer.ParserInterface
    {
        /// <summary>
        /// Renderer object of the latest block, or the horizontal group it joined; AddBlock
        /// attaches the next block relative to it, and End and RootObject start from it. It is null
        /// until the first block is added.
        /// </summary>
        private RendererObject m_Current;

        private FontStyle m_FontStyle;

        private static void Dump(String s)
        {
        }

        /// <summary>
        /// The size is kept in millimetres and is turned back into points only when a Font is
        /// built.
        /// </summary>
        private float m_FontSize = new RDLSize("10pt").ToMM();
        private string m_FontFamily = "Arial";


        private TexteditBuffer.TextAlignment m_Alignment;
        private TexteditBuffer.BlockFloat m_Float;

        private PaddingF m_Padding = new PaddingF();

        public Buffer2RendererObject()
        {

        }

        public FontStyle FontStyle
        {
            get { return m_FontStyle; }
            set
            {
                Dump("  FontStyle" + value);
                m_FontStyle = value;
            }
        }

        public float FontSize
        {
            get { return m_FontSize; }
            set
            {
                Dump("  FontSize" + value);
                m_FontSize = value;
            }
        }

        public string FontFamily
        {
            get
            {
                return m_FontFamily;
            }
            set
            {
                Dump("  FontFamily" + value);
                m_FontFamily = value;
            }
        }

        public PaddingF Padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TexteditBuffer.TextAlignment Alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public TexteditBuffer.BlockFloat Float
        {
            get { return m_Float; }
            set { m_Float = value; }
        }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        public float LineHeight { get; set; }

        public float HangingIndent { get; set; }

        /// <summary>
        /// Sets alignment, float, font and padding back to their defaults; colours, LineHeight and
        /// HangingIndent keep their last values. Because BlockStart calls this, formatting set
        /// before BlockStart is lost, so it must be set after BlockStart to apply to a block.
        /// </summary>
        private void Reset()
        {
            m_Alignment = TexteditBuffer.TextAlignment.Left;
            m_Float = TexteditBuffer.BlockFloat.None;
            m_FontFamily = "Arial";
            m_FontSize = new RDLSize("10pt").ToMM();
            m_FontStyle = FontStyle.Regular;
            m_Padding = new PaddingF();
        }

        /// <summary>
        /// Run that collects the text of the current block; it is null between blocks and before
        /// the first text of a block.
        /// </summary>
        private RunBase m_CurrentRun;
        public void Text(string text, object id)
        {

            Dump("  " + text);
            if (m_CurrentRun == null)
            {
                // The first text of a block fixes the run's font, and later font changes in the
                // same block do not alter it. The factor 2.8346457 is 72/25.4 points per
                // millimetre, so 3.5278 mm becomes 10 pt.
                Font f = new Font(m_FontFamily ?? "Arial", m_FontSize * 2.8346457f,
                                                      m_FontStyle);
                m_CurrentRun = new RunBase { Text = text, Font = new RunFont(f) };
                return;
            }
            m_CurrentRun.Text += text;
            return;
        }
        /// <summary>
        /// Appends text to the block's run exactly as Text does.
        /// </summary>
        public void FixedText(string text, String alternativetext, object id)
        {

            if (m_CurrentRun == null)
            {
                Font f = new Font(m_FontFamily ?? "Arial", m_FontSize * 2.8346457f,
                                                      m_FontStyle);
                m_CurrentRun = new RunBase { Text =text, Font = new RunFont(f) };
                return;
            }
            m_CurrentRun.Text += text;
            return;
        }

        public void BlockStart()
        {
              Dump("BlockStart");
            Reset();
            m_CurrentRun = null;
        }

        /// <summary>
        /// Emits the block even when no text arrived, so an empty block still yields a paragraph.
        /// </summary>
        public void BlockEnd()
        {
           Dump("BlockEnde");
            Add(m_CurrentRun);
            m_CurrentRun = null;
        }

        /// <summary>
        /// A null run is replaced by an empty run in the current font. Center maps to Center and
        /// Right to Far, and Left, Justify, Start and End all map to Near.
        /// </summary>
        public void Add(RunBase rb)
        {
            if (rb == null)
            {
                Font f = new Font(m_FontFamily ?? "Arial", m_FontSize * 2.8346457f,
                                                      m_FontStyle);
                rb = new RunBase { Text = "", Font = new RunFont(f) };
            }
            var paragraph = new Paragraph();
            paragraph.Add(rb);
            switch (m_Alignment)
            {
                case TexteditBuffer.TextAlignment.Center:
                    paragraph.HorizontalAlignment = StringAlignment.Center;
                    break;
                case TexteditBuffer.TextAlignment.Right:
                    paragraph.HorizontalAlignment = StringAlignment.Far;
                    break;
                default:
                    paragraph.HorizontalAlignment = StringAlignment.Near;
                    break;
            }
            AddBlock( paragraph);

        }

        private void AddBlock(Paragraph para)
        {
            // The padding comes from the formatting of the block that is closing.
            RendererObject rippa = new RendererParagraph2(para);
            rippa = new RendererPadding(rippa) { Padding = Padding };

            if (Float == TexteditBuffer.BlockFloat.None)
            {
                // With no previous block nothing is linked, and the new block becomes m_Current on
                // its own.
                if (m_Current != null)
                {
                    if (m_Current.Parent == null)
                    {// vorher root
                        var v = new RendererVertical();
                        v.Add(m_Current);
                        v.Add(rippa);
                    }
                    else
                    {
                        //Parent zur Sicherheit
                        var ho = m_Current.Parent as RendererHorizontal;
                        if (ho != null)
                        {
                            ho.Add(rippa);
                            // m_Current becomes the whole horizontal group, so the next unfloated
                            // block is placed relative to the group and not inside it.
                            rippa = ho;
                        }
                        else
                        {//Parent ist vertical
                            ((RendererVertical) m_Current.Parent).Add(rippa);
                        }
                    }
                }
            }
            else
            {
                // Float rechts oder links
                if (m_Current == null)
                {
                    // Baue Parent
                    var v = new RendererVertical();
                    // A floated first block is put in a horizontal row inside a new vertical.
                    v.Add(new RendererHorizontal() {rippa});
                   
                }
                else
                {
                    // hole Parent
                    var ho = m_Current.Parent as RendererHorizontal;
                    if (ho == null)
                    {
                        // new Vertical ...
                        ho = new RendererHorizontal() {rippa, m_Current};
                    }
                    else
                    {
                        // Inserts before the row's last child, so floated blocks line up ahead of
                        // the unfloated block that ends the row.
                        ho.Insert(ho.Count() - 1, rippa);
                    }
                }
            }
            m_Current = rippa;
        }


        public void Begin()
        {
            Reset();
        }

        /// <summary>
        /// If the outermost ancestor is a RendererVertical with a single child, that child is
        /// removed from it and becomes m_Current. Any other root, or a vertical with more children,
        /// is left as it is.
        /// </summary>
        public void End()
        {
            if (m_Current == null)
            {
                return;
            }
            var p = m_Current.Parents.LastOrDefault() as RendererVertical;
            if (p == null)
            {
              
                return;
            }
            if (p.Count > 1) return;//Parent mehr als ein Kind ?

            m_Current = p[0];
            p.RemoveAt(0);
        }

        /// <summary>
        /// Outermost ancestor of the latest block, taken as the last entry of Parents, or null when
        /// no block was added.
        /// </summary>
        public RendererObject RootObject
        {
            get
            {
                if (m_Current == null)
                {
                    return null;
                }
                return m_Current.Parents.LastOrDefault();
            }
        }
    }
}
