using System;
using Sellaza.Epayment.DotNetExtensions.Exceptions;

namespace Sellaza.Epayment.DotNetExtensions.Interfaces
{
    /// <summary>
    /// Exception formatter.
    /// </summary>
    public interface IExceptionFormatter
    {
        /// <summary>
        /// Builds the stack trace.
        /// </summary>
        /// <param name="ex">Ex.</param>
        StackData[] BuildStackTrace(Exception ex);
    }

}
