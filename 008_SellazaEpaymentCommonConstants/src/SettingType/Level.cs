/*
 * Three levels a setting can belong to, numbered 0 to 2: Global, Mandator, User.
 */
namespace Sellaza.Epayment.Common.Constants.SettingType
{
    public enum Level
    {
        Global,
        Mandator,
        User
    }
}
