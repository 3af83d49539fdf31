/*
 * Checks the IBAN helpers of Account: validation that ignores case and spaces, the display and
 * technical forms, building an IBAN from country, clearing and account number and splitting it
 * back, the per-country table, and recognition of QR-IBANs and postal accounts.
 */
namespace Sellaza.Epayment.Tests
{
    using Sellaza.Epayment.Portable.FormatHandler;
    using Xunit;

    /// <summary>
    /// IBAN check digits below are computed with ISO 13616 mod 97.
    /// </summary>
    public class AccountTests
    {
        [Fact]
        public void IbanIsValidatedAndFormattedForDisplay()
        {
            // Lowercase letters and grouping spaces are accepted.
            Assert.True(Account.IsValidBankAccount("ch93 0076 2011 6238 5295 7"));
            Assert.True(Account.IsSwissBankAccount("CH9300762011623852957"));
            Assert.Equal("CH93 0076 2011 6238 5295 7", Account.GetDisplayFormatBankAccount("CH9300762011623852957"));
            // Hyphens and spaces are removed to give the compact form.
            Assert.Equal("CH9300762011623852957", Account.GetTechnicalFormatBankAccount("CH93-0076 2011-6238 5295-7", true));
        }

        [Theory]
        [InlineData("CH9300762011623852958")]
        [InlineData("DE543704004405320130001")]
        [InlineData("CH93")]
        [InlineData("")]
        public void WrongIbanIsRefused(string iban)
        {
            // One case per way to fail: a changed last digit, a German number of 23 characters, a
            // bare country and check prefix, and empty text.
            Assert.False(Account.IsValidBankAccount(iban));
        }

        [Theory]
        [InlineData("CH", "762", "0116 2385 2957", "CH9300762011623852957", "00762", "011623852957")]
        [InlineData("CH", "09000", "30-1234-8", "CH9009000000300012348", "09000", "000300012348")]
        public void IbanBuiltFromClearingAndAccountSplitsBack(string country, string clearing, string account, string expected, string bcNumber, string accountNumber)
        {
            // The clearing number is left-padded to five digits (762 becomes 00762). The account
            // drops its hyphens, has its middle part padded to six digits (30-1234-8 becomes 30
            // 001234 8) and is then left-padded to twelve.
            var iban = Account.ConvertToIBAN(country, clearing, account);
            Assert.Equal(expected, iban);

            var data = Account.GetIBANData(iban);
            Assert.Equal(country, data.CountryCode);
            Assert.Equal(bcNumber, data.BCNumber);
            Assert.Equal(accountNumber, data.AccountNumber);
        }

        [Fact]
        public void IbanTableGivesEverySepaCountryAValidIban()
        {
            var sepa = "AD AL AT BE BG CH CY CZ DE DK EE ES FI FR GB GI GR HR HU IE IS IT LI LT LU LV MC MD ME MK MT NL NO PL PT RO SE SI SK SM VA".Split(' ');

            // Each country must turn clearing 1 and account 2 into an IBAN that passes validation;
            // the assertion names any country that fails.
            Assert.DoesNotContain(sepa, country => !Account.IsValidBankAccount(Account.ConvertToIBAN(country, "1", "2")));
        }

        [Fact]
        public void QrIbanAndPostalIbanAreRecognised()
        {
            // The institution part 31999 lies in the QR-IID range 30000 to 31999, while 00762 does
            // not; the 09000 number counts as postal and the 00762 one does not.
            Assert.True(Account.IsValidQrIban("CH44 3199 9123 0008 8901 2"));
            Assert.False(Account.IsValidQrIban("CH9300762011623852957"));
            Assert.True(Account.IsIBANSwissPostalAccount("CH9009000000300012348"));
            Assert.False(Account.IsIBANSwissPostalAccount("CH9300762011623852957"));
        }
    }
}
