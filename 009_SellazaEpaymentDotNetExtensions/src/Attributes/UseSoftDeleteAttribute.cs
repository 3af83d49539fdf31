namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark an object to be marked soft deleted instead of really deleted from Db.<br/>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class UseSoftDeleteAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.UseSoftDeleteAttribute"/> class.
        /// </summary>
        public UseSoftDeleteAttribute()
        {
        }
    }
}
