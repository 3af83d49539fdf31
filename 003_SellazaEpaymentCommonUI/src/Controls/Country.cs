/*
 * Pairs a Key string with a Value string, each held in a plain field that raises no change
 * notification.
 */
namespace Sellaza.Epayment.Common.UI.Controls {
  public class Country {
    private string key;
    private string value;

    public string Key {
      get {
        return this.key;
      }
      set {
        this.key = value;
      }
    }

    public string Value {
      get {
        return this.value;
      }
      set {
        this.value = value;
      }
    }

    /// <summary>
    /// Passes Key and then Value to Strings.Join with a single space as the separator.
    /// </summary>
    public override string ToString() {
      return Sellaza.Epayment.DotNetExtensions.Strings.Join(" ", this.Key, this.Value);
    }
  }
}
