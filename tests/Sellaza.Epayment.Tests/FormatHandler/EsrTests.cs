/*
 * Checks ESR reference numbers and code lines. It covers building a reference from a customer part
 * and an invoice number with its check digit, display grouping, validation, the FormatException
 * messages for bad input, and a code line built for an account and a currency.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using Sellaza.Epayment.Portable.FormatHandler;
    using Sellaza.Epayment.Portable.FormatHandler.Resources;
    using Xunit;

    /// <summary>
    /// Check digits below are computed with the recursive mod-10 table.
    /// </summary>
    public class EsrTests
    {
        [Fact]
        public void ReferenceNumberIsBuiltWithItsCheckDigitAndDisplayFormatted()
        {
            // 0555555 plus the invoice left-padded to 19 digits fills 26 digits, and the check
            // digit 7 ends the number.
            Assert.Equal("055555500000000000000123457", ESR.ConvertToReferenceNumber("0555555", "00012345"));
            // The display form groups two digits, then blocks of five.
            Assert.Equal("05 55555 00000 00000 00001 23457", ESR.ConvertToReferenceNumberFormat("0555555", "00012345"));
            Assert.True(ESRNumber.IsValid("05 55555 00000 00000 00001 23457"));
            // A short number is left-padded to 27 digits before grouping.
            Assert.Equal("00 00000 00000 00000 00001 23457", ESRNumber.GetDisplayFormat("123457"));
        }

        [Fact]
        public void WrongReferenceNumberIsRefused()
        {
            Assert.False(ESRNumber.IsValid("055555500000000000000123458"));
            Assert.Equal(StringResources.FaultyParameters,
                Assert.Throws<FormatException>(() => ESR.ConvertToReferenceNumber("0555555", "0001234X")).Message);
            // Twenty digits after the seven-digit part exceed the 26 places before the check
            // digit.
            Assert.Equal(StringResources.MemberInvoiceNumberToLong,
                Assert.Throws<FormatException>(() => ESR.ConvertToReferenceNumber("0555555", new string('1', 20))).Message);
        }

        [Fact]
        public void CodeLineIsBuiltForTheAccountInItsCurrency()
        {
            var line = ESR.ConvertToCodeline("01-162-8", "0555555", "00012345", 39.49m);

            Assert.Equal("0100000039494>055555500000000000000123457+ 010001628>", line);
            Assert.True(CodeLine.IsValid(line));
            // The default currency is accepted, while EUR for this account and the account
            // 02-162-4 are each refused with their own message.
            Assert.Equal(StringResources.FaultyCurrency,
                Assert.Throws<FormatException>(() => ESR.ConvertToCodeline("01-162-8", "0555555", "00012345", 39.49m, "EUR")).Message);
            Assert.Equal(StringResources.FormatAccount,
                Assert.Throws<FormatException>(() => ESR.ConvertToCodeline("02-162-4", "0555555", "00012345", 39.49m)).Message);
        }
    }
}
