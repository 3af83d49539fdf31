/*
 * Groups security roles by number; UnassignableRoles is -1, so the default value 0 means
 * CommonRights.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum DefinedSecurityRoleGroup
    {
        UnassignableRoles = -1,
        CommonRights = 0,
        AdminRoles = 1,
        ExpertRoles = 2,
        AccountingRoles = 3,
        PaymentRoles = 4
    }
}
