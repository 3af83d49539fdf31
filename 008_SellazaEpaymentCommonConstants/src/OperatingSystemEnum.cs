namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// The numbers do not follow release order: Windows 8.1 comes after Windows 7 as 4 and 5. New
    /// systems should take new numbers instead of being slotted in by release.
    /// </summary>
    public enum OperatingSystemEnum
    {
        /// <summary>
        /// Windows 8 (32-Bit version)
        /// </summary>
        Win8_32 = 0,
        /// <summary>
        /// Windows 8 (64-Bit version)
        /// </summary>
        Win8_64 = 1,
        /// <summary>
        /// Windows 7 (32-Bit version)
        /// </summary>
        Win7_32 = 2,
        /// <summary>
        /// Windows 7 (64-Bit version)
        /// </summary>
        Win7_64 = 3,
        /// <summary>
        /// Windows 8.1 (32-Bit version)
        /// </summary>
        Win8_1_32 = 4,
        /// <summary>
        /// Windows 8.1 (64-Bit version)
        /// </summary>
        Win8_1_64 = 5,
        /// <summary>
        /// Mac OS X
        /// </summary>
        MacOsX = 6
    }
}
