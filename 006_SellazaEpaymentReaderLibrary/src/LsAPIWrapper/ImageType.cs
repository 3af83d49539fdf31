/*
 * Image file format selector numbered 0 to 2: JPG, BMP and TIF.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum ImageType
    {
        JPG = 0,
        BMP = 1,
        TIF = 2
    }
}
