/*
 * Declares enumerations for scan mode, stamping, reply codes, sorting, wait behaviour and
 * measurement unit, with every member given an explicit number so that casts between these enums
 * and int give exactly these values.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum ScanMode
    {
        GR16DPI200 = 3,
        GR256DPI200 = 5
    };

    public enum Stamp
    {
        NO_STAMP = 0,
        FRONT_STAMP = 1,
        BACK_STAMP = 2,
        /// <summary>
        /// This value equals FRONT_STAMP | BACK_STAMP (1 | 2 = 3), although the enum has no Flags
        /// attribute.
        /// </summary>
        FRONT_AND_BACK_STAMP = 3
    };

    /// <summary>
    /// The values have gaps (13, 16–18, 20–34, 38), so an int cast to ReplyCode may match no name,
    /// and Enum.IsDefined returns false for it.
    /// </summary>
    public enum ReplyCode
    {
        LS_OKAY = 0,
        LS_FEEDER_EMPTY = 1,
        LS_DATA_TRUNCATED = 2,
        LS_DOC_PRESENT = 3,
        LS_BADGE_TIMEOUT = 4,
        LS_ALREADY_OPEN = 5,
        LS_PERIPHERAL_BUSY = 6,
        LS_DOUBLE_LEAFING_WARNING = 7,
        LS_COMMAND_NOT_ENDED = 8,
        LS_RETRY = 9,
        LS_NO_OTHER_DOCUMENT = 10,
        LS_QUEUE_FULL = 11,
        LS_NO_SENSE = 12,
        LS_TRY_TO_RESET = 14,
        LS_STRING_TRUNCATED = 15,
        LS_COMMAND_NOT_SUPPORTED = 19,
        LS_SORTER1_FULL = 35,
        LS_SORTER2_FULL = 36,
        LS_SORTERS_BOTH_FULL = 37,
        LS_KEEP_DOC_ON_CODELINE_ERROR = 39,
        LS_LOOP_INTERRUPTED = 40,
        LS_SYSTEM_ERROR = -1,
        LS_USB_ERROR = -2,
        LS_PERIPHERAL_NOT_FOUND = -3,
        LS_HARDWARE_ERROR = -4,
        LS_PERIPHERAL_OFF_ON = -5,
        LS_RESERVED_ERROR = -6,
        LS_BOURRAGE = -7,
        /// <summary>
        /// This shares -7 with LS_BOURRAGE, so comparing against either constant matches, but
        /// ToString on -7 may return either name.
        /// </summary>
        LS_PAPER_JAM = -7,
        LS_TARGET_BUSY = -8,
        LS_INVALID_COMMAND = -9,
        LS_DATA_LOST = -10
    };

    public enum Sorter
    {
        HOLD_DOCUMENT = 0,
        SORTER_BAY1 = 1,
        SORTER_BAY2 = 2,
        SORTER_AUTOMATIC = 3,
        SORTER_SWITCH_1_TO_2 = 4,
        EJECT_DOCUMENT = 5,
        SORTER_ON_CODELINE_CALLBACK = 6
    };

    public enum WaitTimeout
    {
        /// <summary>
        /// Char literals set the underlying int to the character code: 'G' is 71 and 'W' is 87.
        /// </summary>
        WAIT_NO = 'G',
        WAIT_YES = 'W',
    };

    public enum Unit
    {
        UNIT_MM = 0,   // mm measurement format
        UNIT_INCH = 1, // inch measurement format
    };
}
