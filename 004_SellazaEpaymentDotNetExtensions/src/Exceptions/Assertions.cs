using System;
using System.Collections.Generic;
using System.Linq;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
  /// <summary>
  /// Assert-class which raises an ArgumentedException on any problem
  /// </summary>
  /// 
  /// <example>
  /// Assertions.Assert(type != null, "type != null", new Argument("type", type));
  /// </example>
  public static class Assertions
  {
    /// <summary>
    /// Assert a correct assertion
    /// </summary>
    /// <param name="condition">The condition to check</param>
    /// <param name="conditionText">Text which describes the condition</param>
    /// <param name="arguments">List of arguments which constist of text-name/value-pair</param>
    public static void Assert(bool condition, string conditionText, params Argument[] arguments)
    {
      if (!condition)
      {
        throw new ArgumentedException("Assertion failed: " + conditionText, arguments);
      }
    }

    /// <summary>
    /// Throws an ArgumentedException if the given object is null
    /// </summary>
    /// <param name="argumentName">Name of the object</param>
    /// <param name="obj">The object itself</param>
    /// <param name="addText">Text which describes the condition</param>
    public static void CheckObject(string argumentName, object obj, string addText = null)
    {
      if (obj == null)
      {
        string typeResult = Strings.Join(". ", string.Format("'null' not allowed for '{0}'", argumentName), addText);
        throw new ArgumentedException(typeResult, new Argument(argumentName, obj));
      }
    }

    /// <summary>
    /// Throws an ArgumentedException if the given object is not null (should be verified without this object
    /// if possible using a property which is more restrictive
    /// </summary>
    /// <param name="argumentName">Name of the object</param>
    /// <param name="obj">The object itself</param>
    public static void CheckNull(string argumentName, object obj)
    {
      if (obj != null)
      {
        throw new ArgumentedException(string.Format("'null' expected in argument/field/property '{0}'", argumentName), new Argument(argumentName, obj));
      }
    }

    /// <summary>
    /// Throws an ArgumentedException if the given object is null or is not of type checkType
    /// </summary>
    /// <param name="argumentName">The name of the argument to be checked (for the exception)> </param>
    /// <param name="obj">The paramater which is checked for state</param>
    /// <param name="checkType">The type of the valid parameter (must match the 'of-kind' type of the object's GetType())> </param>
    public static void CheckType(string argumentName, object obj, Type checkType)
    {
      // Assert the object
      Assertions.CheckObject(argumentName, obj);

      // Check the type
      if (!obj.GetType().Equals(checkType))
      {
        throw new InvalidDataTypeException(argumentName, obj, checkType);
      }
    }
  }
}
