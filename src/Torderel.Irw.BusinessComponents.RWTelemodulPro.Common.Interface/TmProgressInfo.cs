/*
 * Carries a progress position, a maximum and a visibility flag between components; nothing checks
 * that Pos stays within Max.
 */
using System;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Zur Übergabe des Fortschritts.
    /// </summary>
    public class TmProgressInfo: ICloneable
    {
        #region properties
        private int pos;
        public int Pos
        {
            get { return pos; }
            set { pos = value; }
        }

        private int max;
        public int Max
        {
            get { return max; }
            set { max = value; }
        }

        private bool visible;
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // All three values are value types, so the clone is fully independent of the original.
            return new TmProgressInfo() { Max = this.Max, Pos = this.Pos, Visible = this.Visible };
        }

        #endregion
    }
}
