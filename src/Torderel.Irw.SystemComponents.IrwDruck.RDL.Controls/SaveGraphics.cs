/*
 * Saves a Graphics state when built and restores it in Dispose, so drawing changes made inside a
 * using block are undone. Built from a Layouter, it also saves the current location and MaxSize
 * and clears MaxSize. Dispose restores both, then passes the size reached inside the block to
 * UpdateMaxSize.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Controls
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class SaveGraphics : IDisposable
    {
        private Graphics m_Graphics;
        private Layouter m_Layouter;
        private PointF m_Pos;
        private SizeF m_SaveSize;
        private GraphicsState m_Save;

        /// <summary>
        /// The chained constructor runs first, so the Graphics state is saved before the layouter
        /// fields are read.
        /// </summary>
        public SaveGraphics(Layouter lay)
            : this(lay.Graphics)
        {
            this.m_Layouter = lay;
            this.m_Pos = this.m_Layouter.CurrentLocation;
            this.m_SaveSize = this.m_Layouter.MaxSize;
            // Clearing MaxSize here means the value read in Dispose reflects only what was laid
            // out inside the block.
            this.m_Layouter.MaxSize = new Size();
        }

        public SaveGraphics(Graphics gr)
        {
            this.m_Graphics = gr;
            this.m_Save = gr.Save();
        }

        /// <summary>
        /// Man muss den Layouter wieder resetten, weil er sich die "MaxSize" der bisherigen Druckjobs speichert, sonst sind manche Druckjobs mit leerem
        /// Briefkopf vertauscht
        /// </summary>
        public void Dispose()
        {
            this.m_Graphics.Restore(this.m_Save);
            this.m_Graphics = null;
            this.m_Save = null;
            if (this.m_Layouter != null)
            {
                SizeF size = this.m_Layouter.MaxSize;
                this.m_Layouter.CurrentLocation = this.m_Pos;
                this.m_Layouter.MaxSize = this.m_SaveSize;
                // This runs after the saved MaxSize is restored, so the block's size goes to
                // UpdateMaxSize rather than being overwritten.
                this.m_Layouter.UpdateMaxSize(size);
                this.m_Layouter = null;
            }
        }
    }
}
