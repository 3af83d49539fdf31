namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// This attribute is used to mark an enumeration to be stored as a string.<br/>
    /// So its storage is adaptive and not depending on the exact enumeration symbolic names. The values stored<br/>
    /// but none names. So it's not necessary with the attribute to convert old data to new ones.<br/>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IsStringEnumAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IsStringEnumAttribute"/> class.
        /// </summary>
        public IsStringEnumAttribute()
        {
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IsStringEnumAttribute"/> class.
        /// </summary>
        /// <param name="length">The length of the enum string</param>
        public IsStringEnumAttribute(int length)
        {
        }
    }
}
