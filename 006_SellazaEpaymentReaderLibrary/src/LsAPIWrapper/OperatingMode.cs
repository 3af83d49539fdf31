/*
 * Operating mode selector with the fixed values 0 to 2 for its three modes.
 */
namespace Sellaza.Epayment.Reader.Library.LsAPIWrapper
{
    public enum OperatingMode
    {
        AUTO = 0,
        SINGLE_KEY = 1,
        AUTO_KEY = 2
    }
}
