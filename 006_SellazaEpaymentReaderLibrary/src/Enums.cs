namespace Sellaza.Epayment.Reader.Library
{
    /// <summary>
    /// The readers the program drives. Giromat is the G400 slip scanner; the pen kinds share the
    /// PayPen reader.
    /// </summary>
    public enum ActiveReaderTypes
    {
        Giromat,
        PAY_SCAN,
        PayPen,
        InpayPenAutomatic,
        InpayPenManual
    }

    /// <summary>
    /// Operation modes of a reader: BANK types the slip for the payment software, PAYING types the
    /// raw text.
    /// </summary>
    public enum PayPenOperationMode
    {
        BANK,
        PAYING
    }

    /// <summary>
    /// The key typed after a text output.
    /// </summary>
    public enum TextSeparator
    {
        RETURN,
        SPACE,
        TAB
    }

    /// <summary>
    /// What the function button of a pen does.
    /// </summary>
    public enum FunctionButton
    {
        OutputFromPayPen,
        InsertText
    }

    /// <summary>
    /// The user's answer to the registration prompt.
    /// </summary>
    public enum RegistrationState
    {
        NO_DECISION,
        LIKE,
        UNLIKE
    }

    /// <summary>
    /// The languages of the program; the member names are shown as they are.
    /// </summary>
    public enum ProgramLanguage
    {
        Deutsch,
        Français,
        Italiano,
        English
    }
}
