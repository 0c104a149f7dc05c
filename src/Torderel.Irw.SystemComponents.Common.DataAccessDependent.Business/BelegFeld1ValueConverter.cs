/*
 * Handles values of this field in two ways. Text that parses as a long passes through both methods
 * unchanged. Other text is returned trimmed by ConvertValueFrom and is padded by a
 * BuchtextValueConverter with maximum length 16 in ConvertValueTo.
 */
using System;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{ 
    internal class BelegFeld1ValueConverter : IValueConverter
    {
        public object ConvertValueFrom(Object value)
        {
            var valueToConvert = value.ToString().Trim();

           long convertedBuchtext;

           // A numeric value comes back as the original object, untrimmed; only non-numeric input
           // is returned trimmed.
           return (long.TryParse(valueToConvert, out convertedBuchtext)) ? value : valueToConvert;
        }

        public object ConvertValueTo(Object value)
        {
            object returnValue;
            var valueToConvert = value.ToString().Trim();

            long convertedBuchtext;

            if (long.TryParse(valueToConvert, out convertedBuchtext))
            {
                returnValue = value;
            }
            else
            {
                var buchtextConverter = new BuchtextValueConverter(16);
                returnValue = buchtextConverter.ConvertValueTo(value);
            }
            return returnValue;
        }
    } 
}
