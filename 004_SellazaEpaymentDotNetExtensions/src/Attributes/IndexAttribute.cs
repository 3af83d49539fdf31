/*
 * Marks a property as part of a named index, and a property may carry several of these, each
 * naming an index by Id.
 */
using System;

namespace Sellaza.Epayment.DotNetExtensions.Attributes
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = false)]
  public class IndexAttribute : Attribute
  {
    private string id;
    private bool unique;
    private int sequence;

    public IndexAttribute(string Id)
    {
      this.Id = Id;
      this.Unique = false;
      // These defaults hold until named arguments override them: not unique, and sequence 1000000.
      this.Sequence = 1000000;
    }

    public IndexAttribute() : this("index") {}

    public string Id
    {
      get { return this.id; }
      set { this.id = value; }
    }

    public bool Unique
    {
      get { return this.unique; }
      set { this.unique = value; }
    }

    public int Sequence
    {
      get { return this.sequence; }
      set { this.sequence = value; }
    }
  }
}
