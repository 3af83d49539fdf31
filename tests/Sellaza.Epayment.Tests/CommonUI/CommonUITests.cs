/*
 * Tests the common UI pieces: the IBAN that an account builds, the address summary for each
 * contact type, lookup of translations across the registered resource sets, and the culture switch
 * in ResourceSet.
 */
namespace Sellaza.Epayment.Tests
{
    using System.Globalization;
    using System.Threading;
    using Sellaza.Epayment.Common.Constants;
    using Sellaza.Epayment.Common.UI.Controls;
    using Sellaza.Epayment.Common.UI.Resources;
    using Xunit;

    public class CommonUITests
    {
        [Fact]
        public void AccountShowsTheIbanBuiltFromCountryClearingAndAccount()
        {
            var account = new AccountNumberClass { Country = new Country { Key = "CH" } };
            // Spaces are dropped from the account, and clearing 762 is padded to 00762. The
            // expected IBAN is CH, check digits 93, then 00762 and 011623852957, written in groups
            // of four.
            account.FillInto("0116 2385 2957", null, "762", null);

            Assert.Equal("CH93 0076 2011 6238 5295 7", account.GeneratedIBAN);
        }

        [Fact]
        public void AccountShowsNoIbanWhenItCannotBeBuilt()
        {
            // A country that is not known gives an empty string, not null.
            var unknownCountry = new AccountNumberClass { Country = new Country { Key = "XX" }, ClearingNumber = "762", AccountNumber = "011623852957" };
            Assert.Equal(string.Empty, unknownCountry.GeneratedIBAN);
        }

        [Fact]
        public void AddressSummaryFollowsTheContactType()
        {
            var address = new PostalAddressClass { Name = "Muster", FirstName = "Anna", Company = "Muster AG", ZipCode = "8000", City = "Zürich" };

            // A person is summarised by name and first name, and a bank by its company, each
            // followed by zip code and city.
            address.ContactType = ContactType.Person;
            Assert.Equal("Muster, Anna, 8000, Zürich", address.ToString());

            address.ContactType = ContactType.BankInConnectionWithPayment;
            Assert.Equal("Muster AG, 8000, Zürich", address.ToString());

            // Missing parts leave no empty gaps.
            address.ZipCode = null;
            address.ContactType = ContactType.Dispatcher;
            Assert.Equal("Muster AG, Zürich", address.ToString());

            address.ContactType = ContactType.Organization;
            // For an organization no summary is built, and ToString falls back to the type's full
            // name.
            Assert.Equal(typeof(PostalAddressClass).FullName, address.ToString());
        }

        [Fact]
        public void TranslationIsLookedUpInEveryRegisteredSet()
        {
            Assert.Equal("OK", ResourceSet.GetTranslation("Ok"));

            // Once the FormatHandler resource manager is registered, its keys are found by the
            // same lookup.
            ResourceSet.AddResourceManager("FormatHandler", Portable.FormatHandler.Resources.StringResources.ResourceManager);
            Assert.Equal(Portable.FormatHandler.Resources.StringResources.FaultyCodeLine, ResourceSet.GetTranslation("FaultyCodeLine"));

            // A key that no set knows, or a blank one, comes back as it is.
            Assert.Equal("NoSuchKey", ResourceSet.GetTranslation("NoSuchKey"));
            // A key that no set knows, or a blank one, comes back unchanged.
            Assert.Equal(" ", ResourceSet.GetTranslation(" "));
        }

        [Fact]
        public void ChangeCultureSwitchesTheThreadAndTreatsSwissGermanAsInvariant()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // Switching to fr-CH sets the thread's UI culture to that culture.
                ResourceSet.ChangeCulture("fr-CH");
                Assert.Equal("fr-CH", Thread.CurrentThread.CurrentUICulture.Name);

                // Switching to de-CH sets both thread cultures to the invariant culture.
                ResourceSet.ChangeCulture("de-CH");
                Assert.Equal(CultureInfo.InvariantCulture, Thread.CurrentThread.CurrentCulture);
                Assert.Equal(CultureInfo.InvariantCulture, Thread.CurrentThread.CurrentUICulture);
            }
            finally
            {
                // The thread cultures are shared by later tests, so they are put back whatever the
                // outcome.
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
            }
        }
    }
}
