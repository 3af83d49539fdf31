/*
 * Holds shared string constants: a named-pipe service name, two pipe command strings and four
 * four-digit clearing or bank codes. GetAlternativeConstant maps between two of those codes.
 */
namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    public class Constant
    {
        public const string NovaCloudSynchronizationNamedPipeServiceName =
            "NovaCloudSynchronizationNamedPipeServiceName";

        public const string StopNovaCloudSynchronizationNamedPipeServiceCommand = "StopNamedPipeMessageReceiver";
        public const string NovaCloudSynchronizeAddressesCommand = "SychronizeAddresses";

        /// <summary>
        /// Clearing 8391 (WIR)
        /// </summary>
        public const string constWirBC = "8391";

        /// <summary>
        /// Bank 9000 (Post)
        /// </summary>
        public const string constPostFinanceBC = "9000";

        /// <summary>
        /// Clearing 4835 (Credit Suisse)
        /// </summary>
        public const string constCreditSuisseFtxClearingNo = "4835";

        /// <summary>
        /// Bank No 4866
        /// </summary>
        public const string constCreditSuisseInternationalFtxClearingNo = "4866";

        /// <summary>
        /// Returns the alternative Constant COde
        /// </summary>
        /// <param name="constant"></param>
        /// <returns></returns>
        public static string GetAlternativeConstant(string constant)
        {
            // Null or empty input skips both comparisons and falls through to the empty-string
            // result.
            if (!string.IsNullOrEmpty(constant))
            {
                // The two codes form a pair, and each maps to the other, so two calls return the
                // input: 4835 gives 4866, and 4866 gives 4835.
                if (constant == Constant.constCreditSuisseFtxClearingNo)
                {
                    return Constant.constCreditSuisseInternationalFtxClearingNo;
                }
                else if (constant == Constant.constCreditSuisseInternationalFtxClearingNo)
                {
                    return Constant.constCreditSuisseFtxClearingNo;
                }
            }

            // Any other code has no alternative and yields an empty string, never null. This
            // includes the other two clearing constants.
            return string.Empty;
        }
    }
}
