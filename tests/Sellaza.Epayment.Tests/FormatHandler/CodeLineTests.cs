/*
 * Checks CodeLine on payment-slip code lines: IsValid and ConvertToSplittedStrings on one line of
 * each type, and the refusal of lines with one broken part together with the message chosen for
 * it. It also covers the looser IsSpecialValid rule, and ConvertToCodelineString both under a
 * comma-decimal culture and for an account with a short middle part.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Globalization;
    using Sellaza.Epayment.Portable.FormatHandler;
    using Sellaza.Epayment.Portable.FormatHandler.Resources;
    using Xunit;

    /// <summary>
    /// Check digits of the lines below are computed with the recursive mod-10 table (the 5/15
    /// line's leading pair with the weighted mod 11), as the code computes them.
    /// </summary>
    public class CodeLineTests
    {
        /// <summary>
        /// The 27-digit reference shared by several lines below.
        /// </summary>
        private const string Reference27 = "210000000003139471430009017";

        /// <summary>
        /// Amount blocks are in hundredths, so 0000003949 gives 39.49, and a 042 prefix carries no
        /// amount, so Amount is 0. Account blocks lose their padding zeros (010001628 becomes
        /// 01-162-8), and the space before the account is optional. The ROT types yield an empty
        /// account or a null reference where they have none.
        /// </summary>
        [Theory]
        [InlineData("0100000039494>210000000003139471430009017+ 010001628>", ESRType.ESR_TYP_9_27, "01-162-8", Reference27, 39.49)]
        [InlineData("042>210000000003139471430009017+ 010001628>", ESRType.ESR_TYP_9_27_PLUS, "01-162-8", Reference27, 0)]
        [InlineData("<080001000012345> 000000000123457+ 12347>", ESRType.ESR_TYP_5_15, "12347", "000000000123457", 123.45)]
        [InlineData("<080001000012345>000000000123457+12347>", ESRType.ESR_TYP_5_15, "12347", "000000000123457", 123.45)]
        [InlineData("210000000003139471430009017+ 070888854>", ESRType.ESR_TYP_ROT_9_27, "", Reference27, 0)]
        [InlineData("301234560>", ESRType.ESR_TYP_ROT_9_0, "30-123456-0", null, 0)]
        public void ValidLineOfEachKindIsAcceptedAndSplit(string line, ESRType type, string account, string reference, double amount)
        {
            Assert.True(CodeLine.IsValid(line));

            var data = CodeLine.ConvertToSplittedStrings(line);

            Assert.Equal(type, data.EsrType);
            Assert.Equal(account, data.AccountNumber);
            Assert.Equal(reference, data.ESR);
            // The amount comes in as a double because attribute arguments cannot be decimal.
            Assert.Equal((decimal)amount, data.Amount);
        }

        /// <summary>
        /// Each line breaks one part: the reference, amount or account check digit, the leading
        /// pair 08 changed to 09, or a letter in the reference.
        /// </summary>
        [Theory]
        [InlineData("0100000039494>210000000003139471430009018+ 010001628>", nameof(StringResources.ChecksumRefNum))]
        [InlineData("0100000039495>210000000003139471430009017+ 010001628>", nameof(StringResources.ChecksumAmount))]
        [InlineData("0100000039494>210000000003139471430009017+ 010001627>", nameof(StringResources.ChecksumAccount))]
        [InlineData("<090001000012345> 000000000123457+ 12347>", nameof(StringResources.ChecksumCodeLine))]
        [InlineData("0100000039494>2100000000031394714300090A7+ 010001628>", nameof(StringResources.FaultyCodeLine))]
        public void FaultyLineIsRefusedWithTheResourceMessage(string line, string resourceKey)
        {
            // The expected text is looked up by key under the current culture. The non-empty check
            // keeps an unset resource from passing as a match.
            var expected = StringResources.ResourceManager.GetString(resourceKey);
            Assert.False(string.IsNullOrEmpty(expected));

            Assert.False(CodeLine.IsValid(line, out var message));
            Assert.Equal(expected, message);
            // The splitter refuses the same lines with a FormatException.
            Assert.Throws<FormatException>(() => CodeLine.ConvertToSplittedStrings(line));
        }

        [Fact]
        public void SpecialRuleReadsA53CharacterLineWhateverItsTypeCode()
        {
            // Type code 99 fails IsValid, yet the special rule for 53-character lines accepts it
            // with an empty message, and the amount is still read.
            const string line = "9900000039496>210000000003139471430009017+ 010001628>";

            Assert.False(CodeLine.IsValid(line));
            Assert.True(CodeLine.IsSpecialValid(line, out var message));
            Assert.Equal(string.Empty, message);
            Assert.Equal(39.49m, CodeLine.ConvertToSplittedStrings(line).Amount);
        }

        [Theory]
        [InlineData("01-162-8", Reference27, "0100000012505>210000000003139471430009017+ 010001628>")]
        [InlineData("12347", "123457", "<050001000001250> 000000000123457+ 12347>")]
        public void LineBuiltUnderACommaCultureCarriesTheAmount(string account, string reference, string expected)
        {
            var previous = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, yet the amount must still land as the digits
            // 0000001250. The finally block restores the culture so later tests do not run under
            // it.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The account 01-162-8 gives the 27-digit reference form. The 5-digit account
                // 12347 gives the 5/15 form, with the reference padded to 15 digits.
                var line = CodeLine.ConvertToCodelineString(account, reference, 12.50m);

                Assert.Equal(expected, line);
                Assert.Equal(12.50m, CodeLine.ConvertToSplittedStrings(line).Amount);
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void LineBuiltForADisplayFormAccountWithAShortMiddlePartIsValid()
        {
            // The middle part 2 is padded to six digits (010000028), the reference is padded to 27
            // digits, and amount 0 gives the 042 prefix.
            var line = CodeLine.ConvertToCodelineString("01-2-8", "123457", 0m);

            Assert.Equal("042>000000000000000000000123457+ 010000028>", line);
            Assert.True(CodeLine.IsValid(line));
        }
    }
}
