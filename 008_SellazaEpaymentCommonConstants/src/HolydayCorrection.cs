namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// The default value 0 is Ignore, so an unset value applies no date correction.
    /// </summary>
    public enum HolydayCorrection
    {
        /// <summary>
        /// Keine Korrekur.
        /// </summary>
        Ignore = 0,

        /// <summary>
        /// Vor Datum korrigieren.
        /// </summary>
        Before = 1,

        /// <summary>
        /// Nach Datum korrigieren.
        /// </summary>
        After = 2
    }
}
