using System;

namespace Sellaza.Epayment.Common.Constants
{
    /// <summary>
    /// The numbers here do not line up with LicensedProduct. For example, 3 is NovaClub here but
    /// PayMaker there, and Giromat400 is 4 there but G400 is 5 here. A plain cast between the two
    /// enums mixes up products, so they must be mapped by name.
    /// </summary>
    [Serializable]
    public enum LicensedProductWebShopArticleNumber
    {
        /// <summary>
        /// PayPen II is derived from article PayPen II Einzellizenz.
        /// </summary>
        pp2 = 0,

        /// <summary>
        /// PayPen II Mac is derived from article PayPen II ~ Mac.
        /// </summary>
        pp2Mac = 1,

        /// <summary>
        /// NOVA Business is derived from article NOVA Business~Jahr1.
        /// </summary>
        NovaBusiness = 2,

        /// <summary>
        /// NOVA Club is derived from article NOVA Club Jahr1.
        /// </summary>
        NovaClub = 3,

        /// <summary>
        /// NOVA Private is derived from article NOVA Private Jahr1.
        /// </summary>
        NovaPrivate = 4,

        /// <summary>
        /// Giromat 400 is derived fromm article Giromat 400.
        /// </summary>
        G400 = 5,

        /// <summary>
        /// Giromat 400 Mac is derived fromm article Giromat 400 Mac.
        /// </summary>
        G400Mac = 6
    }
}
