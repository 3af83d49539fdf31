namespace Sellaza.Epayment.Reader.Library
{
    /// <summary>
    /// An image file's content with its size in pixels.
    /// </summary>
    public class FileInfos
    {
        public byte[] Bytes { get; set; }

        public int Height { get; set; }

        public int Width { get; set; }
    }
}
