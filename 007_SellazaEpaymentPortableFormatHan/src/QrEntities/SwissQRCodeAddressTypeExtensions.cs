/*
 * Converts between the one-letter address type codes and the SwissQRCodeAddressType enum, in both
 * directions.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    public static class SwissQRCodeAddressTypeExtensions
    {
        public const string STRUCTURED_ADDRESS_TYPE = "S";
        public const string COMBINED_ADDRESS_TYPE = "K";

        public static SwissQRCodeAddressType AsEnum(this string addressType)
        {
            if (!string.IsNullOrWhiteSpace(addressType))
            {
                // Matching is exact and case-sensitive, so a lowercase s or a padded " S" gives
                // Unknown.
                if (addressType == STRUCTURED_ADDRESS_TYPE)
                {
                    return SwissQRCodeAddressType.Structured;
                }

                if (addressType == COMBINED_ADDRESS_TYPE)
                {
                    return SwissQRCodeAddressType.Combined;
                }

                return SwissQRCodeAddressType.Unknown;
            }

            return SwissQRCodeAddressType.Unknown;
        }

        public static string AsString(this SwissQRCodeAddressType addressType)
        {
            if (addressType == SwissQRCodeAddressType.Combined)
            {
                return SwissQRCodeAddressTypeExtensions.COMBINED_ADDRESS_TYPE;
            }

            if (addressType == SwissQRCodeAddressType.Structured)
            {
                return SwissQRCodeAddressTypeExtensions.STRUCTURED_ADDRESS_TYPE;
            }

            // Unknown and any other value map to an empty string, and AsEnum turns that empty
            // string back into Unknown.
            return string.Empty;
        }
    }
}
