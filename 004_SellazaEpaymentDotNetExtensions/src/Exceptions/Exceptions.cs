using System;
using System.Net;
using System.IO;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using System.ServiceModel;
using System.Diagnostics;using System.Xml.Linq;
using NLog;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
  /// <summary>
  /// Extension block for the Exception class
  /// </summary>
  public static partial class Exceptions
  {
    /// <summary>
    /// Extersion to the Data-collection by a direct key/value (pair).
    /// </summary>
    /// <param name="ex">The exception to append the key-value pair to</param>
    /// <param name="key">The key for the dictionary in this exception</param>
    /// <param name="value">The value for the dictionary in this exception</param>
    public static void AddData(this Exception ex, string key, object value)
    {
      // Obtain the valid key...
      int keyAdvancer = 0;
      string usableKey;
      IDictionary dataTab = ex.Data;
      do
      {
        string keyExtension = (keyAdvancer == 0) ? string.Empty : keyAdvancer.ToString();
        usableKey = key + keyExtension;
        ++keyAdvancer;
      } while (dataTab.Contains(usableKey));        // While an entry with the key exists, iterate and increase the key value

      // Add the data...
      if (value == null)
      {
        ex.Data.Add(usableKey, value);
      }
      else
      {
        try
        {
          ex.Data.Add(usableKey, value);
        }
        catch
        {
          ex.Data.Add(usableKey, Convert.ToString(value) + " [not serializable]");
        }
      }
    }

    /// <summary>
    /// Adds a complete argiment array
    /// </summary>
    /// <param name="ex"></param>
    /// <param name="arguments"></param>
    public static void AddData(this Exception ex, params Argument[] arguments)
    {
      foreach (Argument argument in arguments)
      {
        ex.AddData(argument.Name, argument.Value);
      }
    }

    /// <summary>
    /// converts the exception to a xml string
    /// </summary>
    /// <param name="exception">input exception</param>
    /// <param name="encryptMessage">true if the messages should be encrypted</param>
    /// <returns>XML string</returns>
    public static string ToXml(this Exception exception, bool encryptMessage = false)
    {
      ExceptionXElement exceptionToXml = new ExceptionXElement(exception, false, false, encryptMessage);
      string exceptionAsString = exceptionToXml.ToString();
      return exceptionAsString;
    }

    /// <summary>
    /// Dumps an exception to the standard output.
    /// </summary>
    /// <param name="exception"></param>
    /// <param name="showStackTrace"></param>
    /// <param name="showData">Iterates in Data Dictionary Collection to output additional informartion</param>
    /// <returns></returns>
    public static string ToText(this Exception exception, bool showStackTrace = true, bool showData = true)
    {
      StringBuilder messages = new StringBuilder();
      StringBuilder stackTrace = new StringBuilder();       // will be appended to "messages"

      StringList excludedProperties = new StringList(
        "Data",
        "InnerException",
        "StackTrace",
        "ExtensionData");

      DumpException(exception, showStackTrace, showData, messages, stackTrace, excludedProperties);

      // Append the StackTrace
      if (showStackTrace)
      {
        messages.AppendLine();
        messages.AppendLine("=========================================================");
        messages.AppendLine();
        messages.Append(stackTrace.ToString());
      }

      // Return the text
      return messages.ToString();
    }

    /// <summary>
    /// Gets the exception text and (optionally) the stack trace of an exception and its inner exceptions and 
    /// appends the text to messages and stackTrace.
    /// </summary>
    /// <param name="exception"></param>
    /// <param name="showStackTrace"></param>
    /// <param name="showData"></param>
    /// <param name="messages"></param>
    /// <param name="stackTrace"></param>
    /// <param name="excludedProperties"></param>
    private static void DumpException(Exception exception, bool showStackTrace, bool showData, StringBuilder messages, StringBuilder stackTrace, StringList excludedProperties)
    {
      if (messages.Length > 0)
      {
        messages.AppendLine("-------------------------------------------------------------------------------------------------------------------------");
      }

      // Message about type
      messages.AppendLine("Type: " + exception.GetType().Name);

      // Dump the object
      string exceptionText = Reflections.DumpObject(exception, excludedProperties);
      messages.AppendLine(Strings.ChangeIndentation(exceptionText, 2, 4));

      // Dump the exceptions data
      if (showData)
      {
        bool exceptionHasData = (exception.Data.Count > 0);

        // Output the exceptions data...
        if (exceptionHasData)
        {
          messages.AppendLine("Exception Data:");

          // Iterate through each DictionaryEntry
          foreach (DictionaryEntry de in exception.Data)
          {
            string dictionaryValueContent = null;
            string dictionaryValueType = null;
            try
            {
              dictionaryValueContent = de.Value.ToSymbolString();
              if (de.Value != null)
              {
                dictionaryValueType = " [" + de.Value.GetType().Name + "]";
              }
            }
            catch (Exception ex)
            {
              dictionaryValueContent = string.Format("*** Exception \"{0}\" getting the value ***", ex.Message);
            }
            string dataText = string.Format("  {0} = {1}{2}", de.Key, dictionaryValueContent, dictionaryValueType);
            messages.AppendLine(dataText);
          }
        }

        // Contains "SqlException" additional information?
        if (exception is SqlException && ((SqlException)exception).Errors.Count > 0)
        {
          // SqlExceptions (System.Data) -- show more informations stored in SQLErrors
          SqlException sqlex = (SqlException)exception;

          // Output the SqlExceptions data...
          messages.AppendLine();
          messages.AppendLine("SqlException Data:");
          foreach (SqlError sqlError in sqlex.Errors)
          {
            // Message...
            if (!String.IsNullOrEmpty(sqlError.Message))
            {
              messages.Append("  Message = ");
              messages.AppendLine(sqlError.Message.ToSymbolString());
            }

            // Number...
            messages.Append("  Number = ");
            messages.AppendLine(Convert.ToString(sqlError.Number));

            // Server...
            if (!String.IsNullOrEmpty(sqlError.Server))
            {
              messages.Append("  Server = ");
              messages.AppendLine(sqlError.Server.ToSymbolString());
            }
          }
        }

        // Contains "WebException" information?
        if (exception is WebException)
        {
          // A WebException (System.Net) -- show more informations stored in Response
          WebException wex = (WebException)exception;
          if (wex.Response != null)
          {
            // Output the HttpWebResponses data...
            messages.AppendLine();
            messages.AppendLine("WebException Data:");

            // Dump the object
            WebResponse response = wex.Response;
            string responseText = Reflections.DumpObject(response, new StringList("Headers"));
            messages.AppendLine(Strings.ChangeIndentation(responseText, 2, 4));

            // Iterate through the headers
            try
            {
              if (response.SupportsHeaders && response.Headers != null)
              {
                if (response.Headers.AllKeys.Length > 0)
                {
                  foreach (string key in response.Headers.AllKeys)
                  {
                    string value = response.Headers[key];
                    messages.AppendLine("  " + key + " = " + value.ToSymbolString());
                  }
                  messages.AppendLine();
                }
              }
            }
            catch (Exception ex)
            {
              messages.AppendLine("  *** Exception getting the headers: " + ex);
            }

            // Read the content
            try
            {
              if (response.ContentLength > 0)
              {
                // Textual response?
                if (response.ContentType.StartsWith("text/"))
                {
                  Stream responseStream = wex.Response.GetResponseStream();
                  if (responseStream != null)
                  {
                    string content = null;

                    // Read the stream
                    if (responseStream.CanRead)
                    {
                      using (StreamReader reader = new StreamReader(responseStream))
                      {
                        content = reader.ReadToEnd();
                      }
                    }

                    // Try to get a memory stream ("mark" available...)
                    else if (responseStream is MemoryStream)
                    {
                      // Output the stream content as text
                      byte[] memory = ((MemoryStream)responseStream).ToArray();

                      string characterSet = null;
                      // Retrieve the charset header, if possible...
                      if (response is HttpWebResponse)
                      {
                        characterSet = ((HttpWebResponse)response).CharacterSet;
                      }

                      // Try to decode the text...
                      if (characterSet != null)
                      {
                        try
                        {
                          System.Text.Encoding enc = System.Text.Encoding.GetEncoding(characterSet);
                          content = enc.GetString(memory, 0, memory.Length);
                        }
                        catch
                        { }
                      }

                      // No character set available...
                      if (content == null)
                      {
                        try
                        {
                          System.Text.Encoding enc = System.Text.Encoding.GetEncoding("UTF-8");
                          content = enc.GetString(memory, 0, memory.Length);
                        }
                        catch
                        { }
                      }

                      // und thirdly (only used for this method) the ASCII table
                      if (content == null)
                      {
                        try
                        {
                          System.Text.Encoding enc = System.Text.Encoding.GetEncoding("ASCII");
                          content = enc.GetString(memory, 0, memory.Length);
                        }
                        catch
                        { }
                      }

                      // Fallback to hex output for now
                      if (content == null)
                      {
                        content = IEnumerables.ToString(memory, "Bytes ", " ", string.Empty, "{0:X2}");
                      }
                    }

                    // Convert the stream
                    if (content != null)
                    {
                      messages.AppendLine("  Content = ");
                      messages.AppendLine(Strings.ChangeIndentation(content, 4, 4));
                    }
                  }
                }
              }
            }
            catch (Exception ex)
            {
              messages.AppendLine("  *** Exception getting the content: " + ex);
            }
          }
        }

        // Contains "FaultException<>" information?
        if (exception is FaultException && exception.GetType().IsGenericType)
        {
          FaultException faultException = (FaultException)exception;
          object detailObject = faultException.GetPropertyValue("Detail");
          string detailObjectText = Reflections.DumpObject(detailObject, excludedProperties);
          if (detailObjectText.IsVisible())
          {
            messages.AppendLine();
            messages.AppendLine("FaultException Data:");
            messages.AppendLine(Strings.ChangeIndentation(detailObjectText, 2, 4));
          }
        }
      }

      // Outpout the stack trace 
      if (showStackTrace)
      {
        // Output the stack trace...
        stackTrace.Insert(0, Environment.NewLine);
        string stackTraceWithOffsets = BuildStackTraceWithOffsets(exception);
        stackTrace.Insert(0, stackTraceWithOffsets);

        stackTrace.Insert(0, Environment.NewLine);
        stackTrace.Insert(0, exception.GetType().Name);
        stackTrace.Insert(0, "---> ");
      }

      // Recursively for the InnerException
      if (exception.InnerException != null && !(exception is AggregateException))
      {
        DumpException(exception.InnerException, showStackTrace, showData, messages, stackTrace, excludedProperties);
      }

      // Special processing for AggregateException class (list inner exceptions)
      if (exception is AggregateException)
      {
        // Iterate through all the inner exceptions and use their output...
        AggregateException aggregateException = (AggregateException)exception;
        if (aggregateException.InnerExceptions != null)
        {
          foreach (Exception innerException in aggregateException.InnerExceptions)
          {
            DumpException(innerException, showStackTrace, showData, messages, stackTrace, excludedProperties);
          }
        }
      }
    }

    /// <summary>
    /// Gets a text for the exception which is readable for the user
    /// </summary>
    /// <param name="exception">The exception whose text is requested</param>
    /// <returns></returns>
    public static string ToUserText(this Exception exception)
    {
      Exception ex = exception;
      StringBuilder text = new StringBuilder(exception.Message);

      while (ex.InnerException != null)
      {
        // Virtual exceptions traps shall collapse
        if (ex.GetType().FullName == "VistaDB.Diagnostic.VistaDBException")
          break;

        ex = ex.InnerException;
        text.AppendLine();
        if (ex.Message.IsVisible())
        {
          text.Append("  " + ex.Message);
        }
        else
        {
          text.Append("  " + ex.GetType());
        }
      }

      return text.ToString();
    }
  }



}
