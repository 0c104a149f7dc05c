namespace Torderel.Irw.SystemComponents.Data.StatementManager
{
    /// <summary>
    /// Hilfsklasse für Implementation von Equals und GetHashCode unter Berücksichtigung von evt. NULL-Werten
    /// </summary>
    internal class EqualsHelper
    {
        /// <summary>
        /// Utility
        /// </summary>
        private EqualsHelper()
        {
        }

        /// <summary>
        /// Gibt einen Bangemachten HashCode zuüruck
        /// </summary>
        /// <param name="obs"> Liste von Objekten </param>
        /// <returns>Der Hashcode</returns>
        internal static int GetHashCodeWithNullTest(params object[] obs)
        {
            // Seed 17 and multiplier 23 are mixed together in order, so the order of arguments
            // changes the result. Overflow wraps around, assuming the default unchecked context.
            int hashCode = 17;
            foreach (var item in obs)
            {
                hashCode *= 23;
                // A null item still takes a multiplication step, so (null, x) and (x, null) hash
                // differently.
                if (item != null)
                {
                    hashCode += item.GetHashCode();
                }
            }

            return hashCode;
        }
    }
}
