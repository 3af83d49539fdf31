namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark that the string marked with this attribute 
    /// will be encrypted before storing in database
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class EncryptStringAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.EncryptStringAttribute"/> class.
        /// </summary>
        public EncryptStringAttribute()
        {
        }
    }
}
