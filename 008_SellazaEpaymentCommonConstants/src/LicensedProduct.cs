/*
 * Lists six licensed products with fixed values 0 to 5; the Serializable attribute comes from
 * System.
 */
using System;

namespace Sellaza.Epayment.Common.Constants
{
    [Serializable]
    public enum LicensedProduct
    {
        PayPenII = 0,
        PayPenIIMac = 1,
        NovaBusiness = 2,
        PayMaker = 3,
        Giromat400 = 4,
        Giromat400Mac = 5
    }
}
