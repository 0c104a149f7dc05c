namespace Torderel.Framework.Windows.Controls
{
    /// <summary>
    ///     Names a column of an <see cref="ExtendedGrid"/> by band and key, e.g. among the columns an export is
    ///     limited to.
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        ///     Initializes a new instance naming the column with the key in the band.
        /// </summary>
        public ColumnInfo(int bandIndex, string key)
        {
            this.BandIndex = bandIndex;
            this.Key = key;
        }

        /// <summary>Gets the index of the band.</summary>
        public int BandIndex { get; private set; }

        /// <summary>Gets the key of the column.</summary>
        public string Key { get; private set; }
    }
}
