/*
 * Converts a bound byte array into a WPF BitmapImage by decoding it fully from a memory stream.
 * Null, non-byte or empty input yields a new, uninitialized BitmapImage instead.
 */
namespace Sellaza.Epayment.Common.UI.Converters
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Windows.Data;
    using System.Windows.Media.Imaging;

    public class ByteToImageConverter : IValueConverter
    {
        public BitmapImage ConvertByteArrayToBitMapImage(byte[] imageByteArray)
        {
            var image = new BitmapImage();

            using (var mem = new MemoryStream(imageByteArray))
            {
                image.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays usable after
                // the using block disposes the stream.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = mem;
                image.EndInit();
            }
            
            return image;
        }
        
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var image = new BitmapImage();

            var bytes = value as byte[];
            if (bytes != null && bytes.Length > 0)
            {
                image = ConvertByteArrayToBitMapImage(bytes);
            }

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way, so an image is never turned back into bytes.
            return null;
        }
    }
}
