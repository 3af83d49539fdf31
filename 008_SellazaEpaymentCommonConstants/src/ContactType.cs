/*
 * Nine contact kinds without explicit values, so they are numbered 0 to 8 in declaration order and
 * reordering them changes their numbers.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum ContactType
    {
        Contact,
        Person,
        Organization,
        OrganizationUnit,
        FinancialInstitution,
        Company,
        Dispatcher,
        BankInConnectionWithPayment,
        OtherPartyInConnectionWithPayment
    }
}
