/*
 * Marker attribute for classes only; it carries no data, so its presence is the whole signal.
 */
namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class GenerateDataContractAttribute : System.Attribute
    {
        public GenerateDataContractAttribute()
        {
        }
    }

}
