namespace Sellaza.Epayment.Reader.Library
{
    using System;
    using System.IO;

    /// <summary>
    /// The image file of the last slip a Giromat read.
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// Gets the file that keeps the image of the last slip read (a bitmap).
        /// </summary>
        public static string GiromatImageFile
        {
            get { return Path.Combine(Constants.DataDirectory, "GiromatImage.bmp"); }
        }

        /// <summary>
        /// Gets the image of the last slip read.
        /// </summary>
        /// <param name="convertToSmall">if set to <c>true</c> the image is halved in both directions.</param>
        /// <returns>The bitmap with its size, or null when no slip was read.</returns>
        public static FileInfos GetGiromatImageFileByte(bool convertToSmall)
        {
            if (!File.Exists(GiromatImageFile))
            {
                return null;
            }

            byte[] bytes = File.ReadAllBytes(GiromatImageFile);
            if (convertToSmall)
            {
                bytes = HalveBitmap(bytes);
            }

            return new FileInfos { Bytes = bytes, Width = BitConverter.ToInt32(bytes, 18), Height = Math.Abs(BitConverter.ToInt32(bytes, 22)) };
        }

        /// <summary>
        /// Halves an uncompressed bitmap of 8 bits or more per pixel by taking every second pixel
        /// of every second row; other bitmaps are returned as they are.
        /// </summary>
        private static byte[] HalveBitmap(byte[] bitmap)
        {
            int pixelOffset = BitConverter.ToInt32(bitmap, 10);
            int width = BitConverter.ToInt32(bitmap, 18);
            int height = BitConverter.ToInt32(bitmap, 22);
            int bytesPerPixel = BitConverter.ToInt16(bitmap, 28) / 8;
            if (bytesPerPixel == 0 || BitConverter.ToInt32(bitmap, 30) != 0)
            {
                return bitmap;
            }

            int rows = Math.Abs(height);
            int newWidth = Math.Max(1, width / 2);
            int newRows = Math.Max(1, rows / 2);
            int stride = ((width * bytesPerPixel) + 3) & ~3;
            int newStride = ((newWidth * bytesPerPixel) + 3) & ~3;

            byte[] result = new byte[pixelOffset + (newStride * newRows)];
            Array.Copy(bitmap, result, pixelOffset);
            BitConverter.GetBytes(result.Length).CopyTo(result, 2);
            BitConverter.GetBytes(newWidth).CopyTo(result, 18);
            BitConverter.GetBytes(height < 0 ? -newRows : newRows).CopyTo(result, 22);
            BitConverter.GetBytes(newStride * newRows).CopyTo(result, 34);
            for (int y = 0; y < newRows; y++)
            {
                for (int x = 0; x < newWidth; x++)
                {
                    Array.Copy(bitmap, pixelOffset + (2 * y * stride) + (2 * x * bytesPerPixel), result, pixelOffset + (y * newStride) + (x * bytesPerPixel), bytesPerPixel);
                }
            }

            return result;
        }
    }
}
