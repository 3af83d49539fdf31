namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// Marks the referenced object.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class IsReferenceAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IsReferenceAttribute"/>
        /// </summary>
        public IsReferenceAttribute()
        {
        }
    }
}
