namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// The INumbered interface can be implemented by all objects which are numbered automatically.<br/>
    /// The instance number is a unique number on instance level and does not at all appear to the persistent<br/> 
    /// memory or should create a mismatch with saved objects.<br/>
    /// It can be generated, when a new object gets created.
    /// </summary>
    public interface INumbered
    {
        /// <summary>
        /// Number of the instance.<br/>
        /// </summary>
        int InstanceNumber { get; }
    }
}
