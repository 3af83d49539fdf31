namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    /// <summary>
    ///   Scanner constantes
    /// </summary>
    internal static class Constants
    {
        #region Fields

        /// <summary>
        ///   OCR read start on x position in 1/1000 Inch
        /// </summary>
        public const float OCR_START_X = 3F;

        /// <summary>
        ///   OCR read start on y position in 1/1000 Inch
        /// </summary>
        public const float OCR_START_Y = 14F;

        /// <summary>
        ///   OCR size in 1/1000 inch
        /// </summary>
        public const float OCR_SIZE_WIDTH = 145F;

        /// <summary>
        /// OCR value length, given in millimetres unlike the inch-based fields.
        /// </summary>
        public const float OCR_VALUE_IN_MM = 10.5F;

        public const short CLEAR_ALL_BLACK = 1;

        public const int FILE_TIF = 3;

        public const int SAVE_OVERWRITE = 0;

        public const int TIFF_PAGE_NUMBER = 1;

        /// <summary>
        /// OCR window for cheques, in the same units as the general OCR fields.
        /// </summary>
        public const float OCR_START_X_Check = 8f;
        public const float OCR_START_Y_Check = 4f;
        public const float OCR_SIZE_WIDTH_Check = 140f;

        /// <summary>
        /// OCR window for city coupons, in the same units.
        /// </summary>
        public const float OCR_START_X_CityCoupon = 50f;
        public const float OCR_START_Y_CityCoupon = 7;
        public const float OCR_SIZE_WIDTH_CityCoupon = 60f;
        #endregion Fields
    }
}
