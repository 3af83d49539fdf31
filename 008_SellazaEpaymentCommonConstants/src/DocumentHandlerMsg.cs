/*
 * Holds the message keys a document handler can report about payment records, segments, accounts,
 * agents, dates, amounts, currencies and party names; the enum carries no text or logic itself.
 */
namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// No member has an explicit value, so each takes its declaration position from zero:
    /// SegmentIsMissingForPaymentRecord is 0, FirstRecordDoesNotBeginWith01 is 1, and so on;
    /// inserting or reordering members shifts every later number.
    /// </summary>
    public enum DocumentHandlerMsg
    {
        SegmentIsMissingForPaymentRecord,
        FirstRecordDoesNotBeginWith01,
        RecordDoesNotBeginWith0107,
        RecordTransactionTypeIsNotImplemented,
        RecordIsTooShort,
        RecordHasNoPaymentPurpose,
        RecordWithTransactionTypeHasFalsePaymentPurpose,
        IsrReferenceDoesNotStartWithC,
        RecipientAccountNumberDoesNotStartWithC,
        RecipientBankIdentificationDoesNotStartWithC,
        DebitorAccountIsMissing,
        PaymentHasInvalidSegments,
        DebitorAgentIsMissing,
        DebitorAgentBcNrInvalid,
        CreditorAgentIsMissing,
        InvalidAmount,
        RecipientBankAddressIsMissing,
        InvalidPaymentReason,
        ExpensesIsMissing,
        InvalidPaymentInstruction,
        InvalidDate,
        ValueDateIsMissing,
        ValueDateMustBeEmpty,
        ExecutionDateIsMissing,
        ExecutionDateMustBeEmpty,
        CreditorAgentBcNrInvalid,
        InvalidCurrency,
        CreditorAgentBcNrMustBeEmpty,
        CurrencyMustBeChf,
        DebitorInformationIsMissing,
        CreditorAgentBcNrIsMissing,
        CreditorAccountIsMissing,
        InvalidCreditorAccount,
        IsrPartyNumberIsMissing,
        InvalidIsrPartyNumber,
        InvalidIsrReferenceNumber,
        InvalidPostalAccount,
        CreditorNameCannotBeEmpty,
        UltimateCreditorNameCannotBeEmpty,
        DebitorNameCannotBeEmpty,
        /// <summary>
        /// Last member, value 40 under the implicit numbering; appending new members after it
        /// leaves all existing values unchanged.
        /// </summary>
        UltimateDebitorNameCannotBeEmpty
    }
}
