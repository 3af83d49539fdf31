/*
 * Distinguishes a product from a product item, with explicit values 0 and 1.
 */
namespace Sellaza.Epayment.Common.Constants
{
    public enum ProductType
    {
        Product = 0,
        ProductItem = 1
    }
}
