/*
 * Checks FinancialInstitution on three tasks: BIC validation, shortening of clearing numbers, and
 * splitting a BIC into bank, country, city and branch codes.
 */
namespace Sellaza.Epayment.Tests
{
    using Sellaza.Epayment.Portable.FormatHandler;
    using Xunit;

    public class FinancialInstitutionTests
    {
        /// <summary>
        /// Case and spaces are ignored and the three-character branch is optional. A code led by
        /// digits fails, and so does a code of seven characters.
        /// </summary>
        [Theory]
        [InlineData("UBSWCHZH80A", true)]
        [InlineData("ubsw chzh", true)]
        [InlineData("12345678XXX", false)]
        [InlineData("UBSWCHZ", false)]
        public void BicIsChecked(string bic, bool valid)
        {
            Assert.Equal(valid, FinancialInstitution.IsBICValid(bic));
        }

        /// <summary>
        /// A five-digit number loses its trailing zeros, and 0800012 gives 12. Letters, six digits
        /// and three digits give null.
        /// </summary>
        [Theory]
        [InlineData("76200", "762")]
        [InlineData("48350", "4835")]
        [InlineData("0800012", "12")]
        [InlineData("12A45", null)]
        [InlineData("080012", null)]
        [InlineData("512", null)]
        public void ClearingNumberIsShortened(string clearing, string expected)
        {
            Assert.Equal(expected, FinancialInstitution.ParseClearingNumber(clearing));
        }

        [Fact]
        public void BicIsSplit()
        {
            // Spaces are removed and letters upper-cased before the code is split.
            var data = FinancialInstitution.GetBicData("ubsw ch zh 80a");

            Assert.Equal("UBSW", data.BankCode);
            Assert.Equal("CH", data.CountryCode);
            Assert.Equal("ZH", data.Citycode);
            Assert.Equal("80A", data.BranchCode);
        }
    }
}
