namespace Sellaza.Epayment.Reader.Library
{
    /// <summary>
    /// One entry of a pick list: the stored key and the text shown.
    /// </summary>
    public class PicklistItem
    {
        public PicklistItem(string key, string value)
        {
            this.Key = key;
            this.Value = value;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return this.Value;
        }
    }
}
