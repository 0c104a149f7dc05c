namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// The value of the TCS column of the tables that have one: whether a written row is relevant
    /// for the transaction change set.
    /// </summary>
    public enum TcsRelevant
    {
        /// <summary>Not relevant.</summary>
        No = 0,

        /// <summary>Relevant.</summary>
        Yes = 1
    }
}
