namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// What differs between two contexts (see <see cref="Context.GetContextChangeInfo"/>).
    /// </summary>
    public class ContextChangeInfo
    {
        /// <summary>
        /// Creates the change info.
        /// </summary>
        /// <param name="obChanged">Whether the client (Objekt/Bestand) or its data path changed.</param>
        /// <param name="wjBeginChanged">Whether the begin of the fiscal year changed.</param>
        /// <param name="datapathChanged">Whether the data path changed.</param>
        /// <param name="temporalDataVersionChanged">Whether the data version changed.</param>
        public ContextChangeInfo(bool obChanged, bool wjBeginChanged, bool datapathChanged, bool temporalDataVersionChanged)
        {
            this.OBChanged = obChanged;
            this.WjBeginChanged = wjBeginChanged;
            this.DatapathChanged = datapathChanged;
            this.TemporalDataVersionChanged = temporalDataVersionChanged;
        }

        /// <summary>Whether the client (Objekt/Bestand) or its data path changed.</summary>
        public bool OBChanged { get; private set; }

        /// <summary>Whether the begin of the fiscal year changed.</summary>
        public bool WjBeginChanged { get; private set; }

        /// <summary>Whether the data path changed.</summary>
        public bool DatapathChanged { get; private set; }

        /// <summary>Whether the data version changed.</summary>
        public bool TemporalDataVersionChanged { get; private set; }
    }
}
