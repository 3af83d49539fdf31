/*
 * Label and untyped value of one entry in LookupContext.LookupFields.
 */
namespace Sellaza.Epayment.Common.Module
{
    public class LookupField
    {
        public string Label { get; set; }
        public object Value { get; set; }
    }
}
