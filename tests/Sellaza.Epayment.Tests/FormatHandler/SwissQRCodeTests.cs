/*
 * Builds a QR-bill text line by line, joins it with CRLF, and checks that SwissQRCode parses it,
 * validates it, exposes its fields and writes the same text back. The theory breaks one line at a
 * time and expects the named rule in the broken-rules list.
 */
namespace Sellaza.Epayment.Tests
{
    using System.Collections.Generic;
    using Sellaza.Epayment.Portable.FormatHandler.QrEntities;
    using Xunit;

    /// <summary>
    /// A QR-bill text with a QR-IBAN and a QR reference (check digits computed with mod 97 and
    /// the recursive mod-10 table).
    /// </summary>
    public class SwissQRCodeTests
    {
        /// <summary>
        /// Each index equals the line's position: 3 is the IBAN, 4 and 5 are the creditor address
        /// type and name, and 27 is the reference type. The seven empty lines leave the block after
        /// the creditor unset.
        /// </summary>
        private static readonly string[] Lines =
        {
            "SPC", "0200", "1",
            "CH4431999123000889012",
            "S", "Muster Druck AG", "Seestrasse", "12", "8002", "Zürich", "CH",
            "", "", "", "", "", "", "",
            "1250.00", "CHF",
            "S", "Hans Beispiel", "Dorfweg", "3", "3000", "Bern", "CH",
            "QRR", "210000000003139471430009017",
            "Rechnung 4711", "EPD", "//S1/10/4711/11/201218",
            "XY;Service;12345", "ZZ;Other;54321",
        };

        [Fact]
        public void QrBillTextIsParsedValidatedAndWrittenBack()
        {
            var text = string.Join("\r\n", Lines);

            // Parse takes the text with TERMINATION_STRING appended, while StringValue gives it
            // back without it.
            var qrCode = SwissQRCode.Parse(text + SwissQRCode.TERMINATION_STRING);
            var brokenRules = new List<string>();

            Assert.True(qrCode.Validate(brokenRules), string.Join(",", brokenRules));
            // The message joins the broken rules, so a failure names them.
            Assert.Equal("CH44 3199 9123 0008 8901 2", qrCode.CreditorInformation.FormattedStringValue);
            Assert.Equal("Muster Druck AG", qrCode.Creditor.Name);
            Assert.Equal("1250.00", qrCode.PaymentInformation.Amount);
            Assert.Equal("21 00000 00003 13947 14300 09017", qrCode.PaymentReference.FormattedReference);
            Assert.Equal("ZZ;Other;54321", qrCode.AlternativePaymentMethods.Method2);
            Assert.Equal(text, qrCode.StringValue);
        }

        [Theory]
        [InlineData(5, "", "CreditorName")]
        [InlineData(4, "Sxyz", "CreditorAddressType")]
        [InlineData(27, "QRRX", "ReferenceType")]
        [InlineData(3, "CH9300762011623852957", "IBAN")]
        public void BrokenFieldIsReported(int line, string value, string rule)
        {
            // Clone keeps the shared static array unchanged for the other cases.
            var lines = (string[])Lines.Clone();
            lines[line] = value;

            var qrCode = SwissQRCode.Parse(string.Join("\r\n", lines));
            var brokenRules = new List<string>();

            Assert.False(qrCode.Validate(brokenRules));
            Assert.Contains(rule, brokenRules);
        }
    }
}
