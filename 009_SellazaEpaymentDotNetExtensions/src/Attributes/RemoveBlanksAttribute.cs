namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark that the string marked with this attribute 
    /// will be cleaned up from blanks before storing in database
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class RemoveBlanksAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.RemoveBlanksAttribute"/> class.
        /// </summary>
        public RemoveBlanksAttribute()
        {
        }
    }
}
