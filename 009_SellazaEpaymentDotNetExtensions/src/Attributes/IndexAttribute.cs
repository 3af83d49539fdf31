namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
    /// <summary>
    /// can be put on any attribute defining an index to this attribute<br/>
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
    public class IndexAttribute : System.Attribute
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IndexAttribute"/>
        /// </summary>
        /// <param name="Id">Identifier</param>
        public IndexAttribute(string Id)
        {
            // Indexes are identified by Id, and multiple IndexAttributes can be placed on one
            // property.
            this.Id = Id;
            // By default the index is not unique.
            this.Unique = false;
            // The default Sequence is 1000000 unless the caller sets it.
            this.Sequence = 1000000;
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="Sellaza.Epayment.DotNetExtensions.Attributes.IndexAttribute"/>
        /// </summary>
        public IndexAttribute() : this("index")
        {
        }

        /// <summary>
        /// The private member value:<br/>
        /// Identifier<br/>
        /// </summary>
        public string Id
        {
            // The parameterless constructor sets this to "index".
            get;
            set;
        }

        /// <summary>
        /// The private member value:<br/>
        /// Unique<br/>
        /// </summary>
        public bool Unique
        {
            // Settable through named attribute arguments, e.g. [Index("x", Unique = true)].
            get;
            set;
        }

        /// <summary>
        /// The private member value:<br/>
        /// Sequence<br/>
        /// </summary>
        public int Sequence
        {
            // The value is used as given; no range is checked.
            get;
            set;
        }
    }
}
