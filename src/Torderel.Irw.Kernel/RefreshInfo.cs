using System;
using System.Collections.Generic;
using System.Linq;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Tells what a change of the inventory (Bestand) touched, so the work items showing it can
    /// refresh: the names of the changed master data and asset items, and the data version the
    /// change reached.
    /// </summary>
    [Serializable]
    public class RefreshInfo : ICloneable
    {
        private List<string> stammdaten = new List<string>();
        private List<string> anlag = new List<string>();

        /// <summary>Names of the changed master data.</summary>
        public IList<string> Stammdaten
        {
            get { return this.stammdaten; }
        }

        /// <summary>Names of the changed asset items.</summary>
        public IList<string> Anlag
        {
            get { return this.anlag; }
        }

        /// <summary>The data version the change reached, or null.</summary>
        public TemporalDataVersion TemporalDataVersion { get; set; }

        /// <summary>Whether the change touched nothing.</summary>
        public virtual bool IsEmpty()
        {
            return this.stammdaten.Count == 0 && this.anlag.Count == 0 && this.TemporalDataVersion == null;
        }

        /// <summary>Forgets everything the change touched.</summary>
        public virtual void Clear()
        {
            this.stammdaten.Clear();
            this.anlag.Clear();
            this.TemporalDataVersion = null;
        }

        /// <summary>
        /// Merges another refresh info into this one: the names of both, and the later version.
        /// </summary>
        /// <param name="other">The refresh info merged in.</param>
        public virtual void Add(RefreshInfo other)
        {
            if (other == null)
            {
                return;
            }
            foreach (string name in other.stammdaten.Where(n => !this.stammdaten.Contains(n)).ToList())
            {
                this.stammdaten.Add(name);
            }
            foreach (string name in other.anlag.Where(n => !this.anlag.Contains(n)).ToList())
            {
                this.anlag.Add(name);
            }
            if (other.TemporalDataVersion != null
                && (this.TemporalDataVersion == null || other.TemporalDataVersion.TransactionNumber > this.TemporalDataVersion.TransactionNumber))
            {
                this.TemporalDataVersion = new TemporalDataVersion(other.TemporalDataVersion.TransactionNumber);
            }
        }

        /// <summary>A copy with its own lists.</summary>
        public virtual object Clone()
        {
            RefreshInfo clone = (RefreshInfo)this.MemberwiseClone();
            clone.stammdaten = new List<string>(this.stammdaten);
            clone.anlag = new List<string>(this.anlag);
            return clone;
        }
    }
}
