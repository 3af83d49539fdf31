/*
 * Defines security roles as integer codes grouped by area: None is 0, Admin starts at 100, Expert
 * at 200, Accounting at 300, Payment at 400 and LinkedOrders at 450.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum SecurityRole
    {
        None = 0,

        Admin_TrustedDevice = 100,
        /// <summary>
        /// Members without a value count up from the previous one, so Admin_User is 101, and
        /// inserting a member would shift every later value.
        /// </summary>
        Admin_User,
        Admin_Setting,
        Admin_License,
        Admin_Mandator,
        /// <summary>
        /// The explicit values leave 105 and 107 without a member, and Admin_SecurityProfile comes
        /// out as 110.
        /// </summary>
        Admin_Resource = 106,
        Admin_MasterData = 108,
        Admin_Contract,
        Admin_SecurityProfile,

        Expert_Contact = 200,
        Expert_Document,
        Expert_Contract,
        Expert_SalaryBooking,
        Expert_PaymentApproval,

        Accounting_Article = 300,
        Accounting_AccountSynchronize,
        Accounting_AccountStatementImport,
        Accounting_AccountBookingsRead,
        Accounting_AccountBalanceRead,
        Accounting_StockList,
        Accounting_Warehouse,
        Accounting_Invoice,

        Payment_Contact = 400,
        Payment_DocumentRead,
        Payment_AccountTransfer,
        Payment_PaymentJobRead,
        Payment_PaymentCreate,
        Payment_PaymentExport,
        Payment_PaymentImport,
        Payment_PaymentUpload,

        LinkedOrders_Create = 450,
        LinkedOrders_Approve,
        LinkedOrders_Exchange
    }
}
