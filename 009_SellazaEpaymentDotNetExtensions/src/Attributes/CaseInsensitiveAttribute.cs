namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark a property to be stored
    /// case insensitive in Db. It will only work if the property type is a string.
    /// In this case a new property for UpperCase(MyProperty) will automatically be created
    /// by the DataBaseBuilder.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class CaseInsensitiveAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.CaseInsensitiveAttribute"/> class.
        /// </summary>
        public CaseInsensitiveAttribute()
        {
        }
    }
}
