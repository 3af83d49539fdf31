using System;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
  /// <summary>
  /// Extension block for the Exception class
  /// </summary>
  public static partial class Exceptions
  {
    /// <summary>
    /// Dumps an exception to the standard output.
    /// </summary>
    /// <param name="exception"></param>
    /// <param name="showStackTrace"></param>
    /// <param name="showData">Iterates in Data Dictionary Collection to output additional informartion</param>
    /// <returns></returns>
    public static string ToText(this Exception exception, bool showStackTrace = true, bool showData = true)
    {
      return ToText(exception, (IExceptionFormatter)null, showStackTrace, showData);
    }
  }
}
