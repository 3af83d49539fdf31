namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark a property, which exists only insance important.<br/>
    /// For example the name of a statement exists only to store statements in a flat file folder.<br/>
    /// Such a property should not be stored and should not be part of data contract serialization.<br/>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IsOwnedAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IsOwnedAttribute"/>
        /// </summary>
        public IsOwnedAttribute()
        {
        }
    }

}
