/*
 * Three trust states numbered 0 to 2 in declaration order; Untrusted is the default value.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum TrustState
    {
        Untrusted,
        TrustRequested,
        Trusted
    }
}
