using System;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The data version a read saw: the number of the last transaction that had changed the data.
    /// </summary>
    [Serializable]
    public class TemporalDataVersion
    {
        /// <summary>The version before any transaction.</summary>
        public TemporalDataVersion()
        {
        }

        /// <summary>The version reached by the given transaction.</summary>
        /// <param name="transactionNumber">Number of the last transaction seen.</param>
        public TemporalDataVersion(int transactionNumber)
        {
            this.TransactionNumber = transactionNumber;
        }

        /// <summary>Number of the last transaction seen.</summary>
        public int TransactionNumber { get; set; }

        /// <summary>Same transaction number.</summary>
        public override bool Equals(object obj)
        {
            TemporalDataVersion other = obj as TemporalDataVersion;
            return other != null && other.TransactionNumber == this.TransactionNumber;
        }

        /// <summary>The transaction number.</summary>
        public override int GetHashCode()
        {
            return this.TransactionNumber;
        }
    }
}
