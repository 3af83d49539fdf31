using System;
using System.Runtime.Serialization;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
  /// <summary>
  /// A exception which expands the exception by arguments
  /// </summary>
  [Serializable]
  public class ArgumentedException: Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ArgumentedException"/> class.
    /// </summary>
    public ArgumentedException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArgumentedException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="arguments">The arguments.</param>
    public ArgumentedException(string message, params Argument[] arguments): this(message, null, arguments)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArgumentedException"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    /// <param name="arguments">The arguments.</param>
    public ArgumentedException(string message, Exception innerException, params Argument[] arguments)
      : base(message, innerException)
    {
      AddArguments(arguments);
    }

    public ArgumentedException()
      : base()
    {
    }

    public ArgumentedException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    protected ArgumentedException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    /// <summary>
    /// Adds arguments to the exception
    /// </summary>
    /// <param name="arguments">The arguments.</param>
    public void AddArguments(params Argument[] arguments)
    {
      foreach (Argument argument in arguments)
      {
        if (argument.Value == null)
        {
          this.AddData(argument.Name, "<null>");
        }
        else if (argument.Value.GetType().IsSerializable)
        {
          this.AddData(argument.Name, argument.Value);
        }
        else
        {
          this.AddData(argument.Name, argument.Value + " (Type = " + argument.Value.GetType().Name + ")");
        }
      }
    }
  }
}
