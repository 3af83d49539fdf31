/*
 * Feed choice with fixed numeric values: AUTO_FEED is 0 and PATH_FEED is 1.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum Feed
    {
        AUTO_FEED = 0,
        PATH_FEED = 1
    }
}
