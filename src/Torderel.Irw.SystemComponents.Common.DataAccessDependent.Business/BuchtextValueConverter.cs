/*
 * Pads text values with the character 'ÿ' up to a fixed length for comparisons; ConvertValueFrom
 * returns values unchanged.
 */
using System.Text;

namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{ 
    internal class BuchtextValueConverter : IValueConverter
    {
        private readonly int stringMaxLength;

        public BuchtextValueConverter(int stringMaxLength)
        {
            this.stringMaxLength = stringMaxLength;
        }

        public object ConvertValueFrom(object value)
        {
            return value;
        }

        public object ConvertValueTo(object value)
        {
            var valueToConvert = value.ToString().Trim();

            var stringBuilder = new StringBuilder();
            stringBuilder.Append(valueToConvert);

            // The loop runs up to and including stringMaxLength, so a shorter value ends at
            // stringMaxLength + 1 characters. With 16, "abc" gets 14 pad characters and totals 17.
            // Longer values are neither padded nor cut.
            for (int lengthIndex = valueToConvert.Length; lengthIndex <= this.stringMaxLength; lengthIndex++)
            {
                stringBuilder.Append('ÿ');                
            }

            return stringBuilder.ToString();
        }
    } 
}
