namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// The fields read from a code line. Which fields are set depends on the slip layout, and
    /// fields that are not set keep their previous values.
    /// </summary>
    public class CodeLineData
    {
        public string Currency { get; set; }

        /// <summary>
        /// Amount in francs or euros with cents. It is 0 when the line carries no amount.
        /// </summary>
        public decimal Amount { get; set; }

        public string AccountNumber { get; set; }

        /// <summary>
        /// The account as read from the line. AccountNumber may hold the display format instead.
        /// </summary>
        public string AccountNumberRaw { get; set; }

        public string ESR { get; set; }

        public string ESRDisplayFormat { get; set; }

        /// <summary>
        /// 5stellige Clearingnummer.
        /// </summary>
        public string ClearingNumber { set; get; }

        /// <summary>
        /// Kennung für ESR oder LSV
        /// </summary>
        public PaymentSlipTyp PaymentSlipTyp { set; get; }

        /// <summary>
        /// Codeleinummer Kodierung
        /// </summary>
        public ESRType EsrType { set; get; }

        /// <summary>
        /// VE Kennung (5-15, 9-16 und 9-27)
        /// </summary>
        public string VoucherTypCode { set; get; }

        /// <summary>
        /// Prüfziffer Rest Codeline
        /// </summary>
        public string ChecksumEntireCodeline { set; get; }

        /// <summary>
        /// Prüfziffer t29 sowie Kennung und Betrag
        /// </summary>
        public string ChecksumVoucherTypCodeAndAmount { set; get; }
    }
}
