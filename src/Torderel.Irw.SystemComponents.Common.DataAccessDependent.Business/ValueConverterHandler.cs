/*
 * Picks the value converter for a data element ID, creating a new instance on each call.
 */
namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    internal class ValueConverterHandler
    {
        /// <summary>
        /// The private constructor blocks instances, so only the static GetValueConverter is used.
        /// </summary>
        private ValueConverterHandler()
        { }

        /// <summary>
        /// A null ID or an ID not listed below yields null, so callers must handle a missing
        /// converter.
        /// </summary>
        public static IValueConverter GetValueConverter(int? deId)
        {
            IValueConverter returnValueConverter = null;
            if (deId != null)
            {
                switch ((int) deId)
                {
                    case (int)DeIds.BelegFeld1:
                        returnValueConverter = new BelegFeld1ValueConverter();
                       break;
                    case (int)DeIds.Buchtext:
                        // A Buchtext value shorter than 60 characters is padded by
                        // BuchtextValueConverter to 61 characters, one more than the 60 given.
                        returnValueConverter = new BuchtextValueConverter(60);
                        break;
                    case (int)DeIds.UrKostenstelle:
                    case (int)DeIds.PrimaerKostenstelle:
                        returnValueConverter = new KostenstellenNrConverter();
                        break;
                }
            }
            return returnValueConverter;
        }
    }
}
