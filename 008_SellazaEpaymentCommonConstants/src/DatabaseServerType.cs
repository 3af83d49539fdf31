/*
 * Distinguishes two database server kinds; SqlServer is 0 and so the default value.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum DatabaseServerType
    {
        SqlServer = 0,
        SqLite = 1
    }
}
