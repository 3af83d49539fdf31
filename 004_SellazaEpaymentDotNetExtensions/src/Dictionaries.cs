/*
 * Typed lookups on string-keyed dictionaries: a missing key throws ObjectNotFoundException unless
 * a default is passed, a stored null yields default(T), and a value of any other type throws
 * InvalidDataTypeException.
 */
using System;
using System.Collections.Generic;

namespace Sellaza.Epayment.DotNetExtensions
{
  public static class Dictionaries
  {
    public static T GetValue<T>(this Dictionary<string, Object> dictionary, string name)
    {
      object @value;
      if (!dictionary.TryGetValue(name, out @value))
      {
        throw new Exceptions.ObjectNotFoundException(name, "A parameter with name '{0}' was not found in the dictionary");
      }

      // A stored null skips the type check, so reading a null entry as int returns 0.
      if (@value == null)
        return default(T);
      else if (@value is T)
      {
        return (T)@value;
      }

      throw new Exceptions.InvalidDataTypeException(name, @value, typeof(T));
    }

    public static T GetValue<T>(this Dictionary<string, Object> dictionary, string name, T defaultValue)
    {
      object @value;
      if (!dictionary.TryGetValue(name, out @value))
      {
        return defaultValue;
      }

      // The default covers only a missing key; if d["n"] is null, GetValue(d, "n", 5) returns 0,
      // not 5.
      if (@value == null)
        return default(T);
      else if (@value is T)
      {
        return (T)@value;
      }

      throw new Exceptions.InvalidDataTypeException(name, @value, typeof(T));
    }

    public static String GetValue(this Dictionary<string, string> dictionary, string name)
    {
      string @value;
      if (!dictionary.TryGetValue(name, out @value))
      {
        throw new Exceptions.ObjectNotFoundException(name, "A parameter with name '{0}' was not found in the dictionary");
      }

      return @value;
    }
  }
}
