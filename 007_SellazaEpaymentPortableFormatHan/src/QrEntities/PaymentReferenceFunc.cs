namespace Sellaza.Epayment.Portable.FormatHandler.QrEntities
{
    using System;
    using System.Linq;

    /// <summary>
    /// Helper functions 
    /// </summary>
    public class PaymentReferenceFunc
    {
        /// <summary>
        /// Determinens the payment reference type from the iban and reference string.
        /// </summary>
        /// <param name="strIban">The string IBAN.</param>
        /// <param name="strReference">The string reference.</param>
        /// <returns>Returns the reference type string:
        /// QR-Reference: 'QRR', Creditor Reference: 'SCOR', no reference: 'NON',
        /// or null when the passed iban is not a swiss IBAN.
        /// </returns>
        public static string GetPaymentReferenceType(string strIban, string strReference)
        {
            // A QR-IBAN always gives QRR, even when the reference is empty.
            if (IBANFunc.IsSwissQRIBAN(strIban))
            {
                return PaymentReference.QR_REFERENCE_TYPE;
            }

            if (IBANFunc.IsSwissIBAN(strIban))
            {
                if (string.IsNullOrWhiteSpace(strReference))
                {
                    return PaymentReference.NO_REFERENCE_TYPE;
                }

                return PaymentReference.CREDITOR_REFERENCE_TYP;
            }

            // Null, not NON, for anything that is not a valid Swiss or Liechtenstein IBAN.
            return null;
        }

        /// <summary>
        /// Returns the display format of the QR-Reference.
        /// </summary>
        /// <param name="referenceNumber">The QR-Reference.</param>
        /// <returns>A display formatted QR-Reference.</returns>
        public static string GetQrReferenceDisplayFormat(string referenceNumber)
        {
            if (string.IsNullOrEmpty(referenceNumber))
            {
                return string.Empty;
            }

            // Remove spaces
            var compactReference = referenceNumber.Replace(" ", string.Empty);
            // Groups are counted from the right, so a short group ends up first: 27 digits give
            // "12 34567 89012 ...". The Reverse call inside Select is the LINQ extension on the
            // group, whose result is discarded, so the order within each group depends on what
            // Partition yields.
            return string.Join(" ", compactReference.ToArray().Reverse().Partition(5).Reverse().Select(r => { r.Reverse(); return new string(r.ToArray()); }));
        }

        /// <summary>
        /// Returns the display format of the Creditor-Reference.
        /// </summary>
        /// <param name="referenceNumber">The Creditor-Reference.</param>
        /// <returns>A display formatted Creditor-Reference.</returns>
        public static string GetCreditorReferenceDisplayFormat(string referenceNumber)
        {
            if (string.IsNullOrEmpty(referenceNumber))
            {
                return string.Empty;
            }

            // Remove spaces
            var compactReference = referenceNumber.Replace(" ", string.Empty);

            // Groups of 4 counted from the end, so any short group comes first; the same inner
            // Reverse call as in the QR format applies.
            var partitioned = compactReference.ToArray().Reverse().Partition(4);
            var reversed = partitioned.Reverse();
            var groups = reversed.Select(r => { r.Reverse(); return new string(r.ToArray()); });
            return string.Join(" ", groups);
        }
    }
}
