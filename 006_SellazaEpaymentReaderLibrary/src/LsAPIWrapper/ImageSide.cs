/*
 * Image side selector whose members carry fixed, non-sequential numeric values.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum ImageSide
    {
        SIDE_NONE_IMAGE = 78,
        SIDE_FRONT_IMAGE = 70,
        SIDE_BACK_IMAGE = 66,
        SIDE_ALL_IMAGE = 88

    }
}
