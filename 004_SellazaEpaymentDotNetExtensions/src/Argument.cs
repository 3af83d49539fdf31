/*
 * Holds a mutable name paired with an untyped value; both are set by the constructor and can be
 * replaced later.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
  public class Argument
  {
    private string name;
    private object value;

    public Argument(string name, object value)
    {
      this.name = name;
      this.value = value;
    }

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public object Value
    {
      get { return value; }
      set { this.value = value; }
    }
  }
}
