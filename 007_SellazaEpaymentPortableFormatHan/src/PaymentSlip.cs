namespace Sellaza.Epayment.Portable.FormatHandler
{
    /// <summary>
    /// alte Enumerationen sind mit IPI-Beleg und WIRESR nicht mehr ausreichend,
    /// aber die Werte MUESSEN gleich bleiben bitte
    /// </summary>
    public enum PaymentSlipTyp
    {
        /// <summary>
        /// The numeric values come from the declaration order, so new members go at the end and
        /// existing ones keep their position.
        /// </summary>
        ESR,
        ES,
        WIRESR,
        IPI
    }

    public enum ESRType
    {
        ESR_TYP_UNKNOWN = 0,

        /// <summary>
        /// The codes are spaced in groups of ten, and each PLUS variant is one above its base type.
        /// </summary>
        ESR_TYP_9_27 = 100,
        ESR_TYP_9_27_PLUS = 101,
        ESR_TYP_9_16 = 110,
        ESR_TYP_9_16_PLUS = 111,
        ESR_TYP_5_15 = 120,
        ESR_TYP_5_15_PLUS = 121,
        ESR_TYP_ROT_9_27 = 130,
        ESR_TYP_ROT_9_0 = 131,
        ESR_TYP_EURO = 140,
        ESR_TYP_EURO_PLUS = 141,
        ESR_TYP_EURO_GUTSCHRIFT_PLUS = 142,
        ESR_TYP_EURO_9_16 = 143,
        ESR_TYP_EURO_9_16_PLUS = 144,

        ESR_TYP_EURO_POST = 150,
        ESR_TYP_EURO_NEUTRAL = 151,
        ESR_TYP_EURO_BANK = 152,
        IPI_BELEG = 153
    }
}
