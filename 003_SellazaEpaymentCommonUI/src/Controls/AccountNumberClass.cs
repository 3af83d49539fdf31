/*
 * Holds bank account data for binding and derives a display IBAN from it. Every setter raises a
 * change notification. The three inputs that GeneratedIBAN reads (Country, AccountNumber,
 * ClearingNumber) also raise one for GeneratedIBAN so bound views refresh it; BIC and IBAN, which
 * it does not read, do not. FillInto sets four values through those setters, and ToString joins
 * the stored values.
 */
using Sellaza.Epayment.DotNetExtensions;
using Sellaza.Epayment.Portable.FormatHandler;

namespace Sellaza.Epayment.Common.UI.Controls
{
    public class AccountNumberClass : Notifier
    {
        #region private Countries

        private Country country;

        #endregion

        #region public Properties
        public Country Country
        {
            get {
                // The first read stores a "CH" default in the field, so later reads return the same
                // object and GeneratedIBAN uses the country that is shown.
                if (country == null) country = new Country { Key = "CH" };
                return country; }
            set
            {
                country = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("GeneratedIBAN");
            }
        }

        private string accountNumber;

        public string AccountNumber
        {
            get { return accountNumber; }
            set
            {
                accountNumber = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("GeneratedIBAN");
            }
        }

        private string bic;

        public string BIC
        {
            get { return bic; }
            set
            {
                bic = value;
                NotifyPropertyChanged();
            }
        }

        private string clearingNumber;

        public string ClearingNumber
        {
            get { return clearingNumber; }
            set
            {
                clearingNumber = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("GeneratedIBAN");
            }
        }

        private string iban;

        public string IBAN
        {
            get { return iban; }
            set { iban = value; NotifyPropertyChanged(); }
        }

        public string GeneratedIBAN
        {
            get {
                // Reads the field, not the Country property, so no default is created here; if
                // Country was never read or set, the result is empty.
                if (country != null && !string.IsNullOrEmpty(country.Key) &&
                    !string.IsNullOrEmpty(accountNumber) && !string.IsNullOrEmpty(clearingNumber))
                {
                    // Any exception from conversion or formatting is swallowed, so invalid input
                    // and incomplete input both show as an empty string.
                    try
                    {
                        string result;
                        result = Account.ConvertToIBAN(country.Key, clearingNumber, accountNumber);
                        return Account.GetDisplayFormatBankAccount(result);
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Starts as a new instance, but the setter accepts null, which ToString guards against.
        /// </summary>
        private PostalAddressClass financialInstitutionAddress = new PostalAddressClass();

        public PostalAddressClass FinancialInstitutionAddress
        {
            get { return financialInstitutionAddress; }
            set
            {
                financialInstitutionAddress = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Country and the address are left unchanged. AccountNumber is set before ClearingNumber,
        /// so the GeneratedIBAN notification raised between them sees the new account number with
        /// the old clearing number.
        /// </summary>
        public void FillInto(string accountNumber, string bic, string clearingNumber, string iban)
        {
            this.AccountNumber = accountNumber;
            this.BIC = bic;
            this.ClearingNumber = clearingNumber;
            this.IBAN = iban;
        }

        public override string ToString()
        {
            // Uses the country field, so that entry is null if Country was never read or set.
            return Strings.Join(", ", 
                iban, 
                bic, 
                AccountNumber, 
                clearingNumber,
                country,
                financialInstitutionAddress != null? financialInstitutionAddress.ToString() : null);
        }
    }
}
