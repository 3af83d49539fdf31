/*
 * Extension methods that enrich exceptions and render them for people and logs. AddData stores
 * values in Exception.Data under unique keys, and ToXml hands off to ExceptionXElement. ToText
 * walks the exception, its inner exception and any AggregateException children through
 * DumpException, filling a message section and a separate stack-trace section that are joined at
 * the end. The stack-trace section is built by prepending, so DumpStackTrace has to insert at the
 * front of the builder it is given. ToUserText gives a shorter chain of messages only.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using Sellaza.Epayment.DotNetExtensions.Interfaces;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    public static class Exceptions
    {
        /// <summary>
        /// Never overwrites a key: when "Name" is taken the value goes under "Name1", then "Name2",
        /// and so on until a free key is found.
        /// </summary>
        public static void AddData(this Exception ex, string key, object value)
        {
            int suffix = 0;
            string suffixKey = key;
            while (ex.Data.Contains(suffixKey))
            {
                suffix++;
                suffixKey = key + suffix;
            }
            if (value == null)
            {
                ex.Data.Add(suffixKey, value);
            }
            else
            {
                // If Data rejects the value, its string form with a " [not serializable]" marker
                // is stored under the same key instead, so the call does not fail for that reason.
                try
                {
                    ex.Data.Add(suffixKey, value);
                }
                catch
                {
                    ex.Data.Add(suffixKey, value.ToString() + " [not serializable]");
                }
            }
        }

        /// <summary>
        /// Adds each argument's raw value under its name; unlike ArgumentedException.AddArguments,
        /// no type text is appended.
        /// </summary>
        public static void AddData(this Exception ex, params Argument[] arguments)
        {
            foreach(Argument argument in arguments)
            {
                AddData(ex,argument.Name,argument.Value);
            }
        }

        /// <summary>
        /// Keeps the stack trace and data; with a cryptographer, messages are encrypted in the
        /// resulting XML.
        /// </summary>
        public static string ToXml(this Exception exception, ICryptographer crypt, IExceptionFormatter ef)
        {
            return new ExceptionXElement(exception, false, false, crypt, ef).ToString();
        }

        /// <summary>
        /// Dumps an exception as text without a formatter.
        /// </summary>
        public static string ToText(this Exception exception, bool showStackTrace = true, bool showData = true)
        {
            // Delegates with no formatter, so stack traces come straight from
            // Exception.StackTrace.
            return ToText(exception, (IExceptionFormatter)null, showStackTrace, showData);
        }

        public static string ToText(this Exception exception,
            IExceptionFormatter ef,
            bool showStackTrace = true,
            bool showData =  true)
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder stacktrace = new StringBuilder();
            // Data, InnerException and StackTrace are left out of the reflection dump because
            // DumpException writes them itself; ExtensionData is also excluded, and the same list
            // is passed down the recursion.
            StringList excludedProperties = new StringList(new[] { "Data", "InnerException", "StackTrace", "ExtensionData" });
            DumpException(exception, ef, showStackTrace, showData, sb, stacktrace, excludedProperties);
            // The stack-trace section follows the messages after a separator line, with the
            // innermost exception's block first.
            if (showStackTrace)
            {
                sb.AppendLine();
                sb.AppendLine("=========================================================");
                sb.AppendLine();
                sb.Append(stacktrace.ToString());
            }
            return sb.ToString();
        }

        private static void DumpException(Exception exception,
            IExceptionFormatter ef, 
            bool showStackTrace, 
            bool showData, 
            StringBuilder messages, 
            StringBuilder stackTrace, 
            StringList excludedProperties)
        {
            // The separator goes before every exception except the first, since the builder is
            // empty only on the first call.
            if (messages.Length > 0)
            {
                messages.AppendLine("-------------------------------------------------------------------------------------------------------------------------");
            }
            messages.AppendLine($"Type: {exception.GetType().Name}");
            // The remaining properties are dumped through Reflections.DumpObject and re-indented
            // to fit under the Type line.
            string exceptionText = Reflections.DumpObject(exception, excludedProperties);
            messages.AppendLine(exceptionText.ChangeIndentation(2, 4));
            if (showData)
            {
                if (exception.Data.Count > 0)
                {
                    messages.AppendLine("Exception Data:");
                    foreach (DictionaryEntry entry in exception.Data)
                    {
                        string valueString;
                        string typeString = null;
                        // Each value is rendered inside a try, so one value whose text cannot be
                        // produced is reported inline and the remaining entries are still written.
                        try
                        {
                            valueString = entry.Value.ToSymbolString();
                            if (entry.Value != null)
                            {
                                typeString = $" [{entry.Value.GetType().Name}]";
                            }
                        }
                        catch (Exception exx)
                        {
                            valueString = $"*** Exception \"{exx.Message}\" getting the value ***";
                        }
                        string line = $"  {entry.Key} = {valueString}{typeString}";
                        messages.AppendLine(line);
                    }
                }
                WebException webException = exception as WebException;
                // For a WebException that carries a response, the response object, its headers
                // and, for text content, its body are added.
                if (webException?.Response != null)
                {
                    messages.AppendLine();
                    messages.AppendLine("WebException Data:");
                    WebResponse response = webException.Response;
                    // Headers are excluded here and listed one per line below, each under its own
                    // try so a failure is written as a line instead of escaping.
                    string responseText = Reflections.DumpObject(response, new StringList("Headers"));
                    messages.AppendLine(responseText.ChangeIndentation(2, 4));
                    try
                    {
                        if (response.SupportsHeaders &&
                            response.Headers != null &&
                            response.Headers.AllKeys.Length != 0)
                        {
                            foreach (string key in response.Headers.AllKeys)
                            {
                                string value = response.Headers[key];
                                messages.AppendLine("  " + key + " = " + value.ToSymbolString());
                            }
                            messages.AppendLine();
                        }
                    }
                    catch (Exception headerException)
                    {
                        messages.AppendLine("  *** Exception getting the headers: " + headerException);
                    }
                    try
                    {
                        // The body is read only when a positive length is declared and the content
                        // type starts with "text/"; any failure here, including a missing content
                        // type, is written as a line instead.
                        if (response.ContentLength > 0 && response.ContentType.StartsWith("text/"))
                        {
                            Stream stream = webException.Response.GetResponseStream();
                            if (stream != null)
                            {
                                string content = null;
                                if (stream.CanRead)
                                {
                                    // Reading consumes the stream and disposing the reader closes
                                    // it, so the body can be read this way only once.
                                    using (StreamReader sr = new StreamReader(stream))
                                    {
                                        content = sr.ReadToEnd();
                                    }
                                }
                                else if (stream is MemoryStream)
                                {
                                    // A closed MemoryStream still returns its bytes through
                                    // ToArray; they are decoded as UTF-8, then as ASCII, and shown
                                    // as hex bytes only if both decodings throw.
                                    byte[] bytes = ((MemoryStream) stream).ToArray();
                                    string encodingName = null;
                                    if (encodingName != null)
                                    {
                                        try
                                        {
                                            content = Encoding.GetEncoding(encodingName).GetString(bytes, 0, bytes.Length);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (content == null)
                                    {
                                        try
                                        {
                                            content = Encoding.GetEncoding("UTF-8").GetString(bytes, 0, bytes.Length);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (content == null)
                                    {
                                        try
                                        {
                                            content = Encoding.GetEncoding("ASCII").GetString(bytes, 0, bytes.Length);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (content == null)
                                    {
                                        content = bytes.ToString("Bytes ", " ", "", "{0:X2}");
                                    }
                                }
                                if (content != null)
                                {
                                    messages.AppendLine("  Content = ");
                                    messages.AppendLine(content.ChangeIndentation(4, 4));
                                }
                            }
                        }
                    }
                    catch (Exception contentException)
                    {
                        messages.AppendLine("  *** Exception getting the content: " + contentException);
                    }
                }

                // FaultException<T> holds the typed fault in its Detail property, which is read by
                // reflection because T is not known here.
                if (exception is FaultException && exception.GetType().GetTypeInfo().IsGenericType)
                {
                    FaultException fe = (FaultException) exception;
                    PropertyInfo detailInfo = fe.GetType().GetTypeInfo().GetDeclaredProperty("Detail");
                    if (detailInfo != null)
                    {
                        string content = Reflections.DumpObject(detailInfo.GetValue(fe, null), excludedProperties);
                        // The detail section is added only when IsVisible accepts the dumped text.
                        if (content.IsVisible())
                        {
                            messages.AppendLine();
                            messages.AppendLine("FaultException Data:");
                            messages.AppendLine(content.ChangeIndentation(2, 4));
                        }
                    }
                }
            }
            if (showStackTrace)
            {
                // The inserts run in the order line break, frames, line break, type name, "---> ",
                // so each block reads "---> TypeName" and then its frames. Each block lands before
                // those already present, so for A wrapping B the text shows B's block, then A's.
                stackTrace.Insert(0, Environment.NewLine);
                DumpStackTrace(exception, ef, stackTrace);
                stackTrace.Insert(0, Environment.NewLine);
                stackTrace.Insert(0, exception.GetType().Name);
                stackTrace.Insert(0, "---> ");
            }
            // An AggregateException's InnerException is its first InnerExceptions entry, dumped below.
            if (exception.InnerException != null && !(exception is AggregateException))
            {
                // The shared builders and exclusion list make the inner dump continue the same
                // output.
                DumpException(exception.InnerException, ef, showStackTrace, showData, messages, stackTrace, excludedProperties);
            }

            // Every child of an AggregateException is dumped in order, each with its own separator
            // and stack block.
            AggregateException aggregateException = exception as AggregateException;
            if (aggregateException != null && aggregateException.InnerExceptions != null)
            {
                foreach (Exception inner in aggregateException.InnerExceptions)
                {
                    DumpException(inner, ef, showStackTrace, showData, messages, stackTrace, excludedProperties);
                }
            }
        }
		

        /// <summary>
        /// Inserts at position 0 instead of appending, which the prepend-based ordering in
        /// DumpException depends on.
        /// </summary>
        public static void DumpStackTrace(this Exception exception, IExceptionFormatter ef, StringBuilder stackTrace)
        {
            if (ef != null)
            {
                // Each formatter frame becomes its stack line followed by " +" and the offset in
                // hex; e.g. offset 42 ends the line with "+2A".
                StackData[] stackFrames = ef.BuildStackTrace(exception);
                StringBuilder sb = new StringBuilder();
                if (stackFrames != null)
                {
                    foreach (StackData stackElement in stackFrames)
                    {
                        sb.Append(stackElement.StackLine);
                        sb.Append(" +");
                        sb.AppendLine(stackElement.Offset.ToString("X"));
                    }
                    stackTrace.Insert(0, sb.ToString());
                }
                else
                {
                    // When the formatter gives no frames, or there is no formatter, the raw
                    // StackTrace is inserted; it is null for an exception never thrown, and
                    // inserting null adds nothing.
                    stackTrace.Insert(0, exception.StackTrace);
                }
            }
            else
            {
                stackTrace.Insert(0, exception.StackTrace);
            }
        }

        /// <summary>
        /// Returns the same text as the builder overload, using a fresh builder.
        /// </summary>
        public static string DumpStackTrace(this Exception exception, IExceptionFormatter ef)
        {
            StringBuilder stackTrace = new StringBuilder();
            DumpStackTrace(exception, ef, stackTrace);
            return stackTrace.ToString();
        }

        /// <summary>
        /// Starts with the top message and adds each inner message on its own line, indented by two
        /// spaces; "Save failed" wrapping "Timeout" gives "Save failed", a line break, then "
        /// Timeout".
        /// </summary>
        public static string ToUserText(this Exception exception)
        {
            Exception e = exception;
            StringBuilder sb = new StringBuilder(exception.Message);
            while (e.InnerException != null)
            {
                // Stops at an exception of the type named here: its message is already in the
                // text, but its inner exceptions are left out.
                if (e.GetType().FullName == "VistaDB.Diagnostic.VistaDBException")
                {
                    break;
                }
                e = e.InnerException;
                sb.AppendLine();
                // When IsVisible rejects an inner message, the exception's type name is written
                // instead so the line is not empty.
                if (e.Message.IsVisible())
                {
                    sb.Append("  " + e.Message);
                }
                else
                {
                    sb.Append("  " + e.GetType()?.ToString());
                }
            }
            return sb.ToString();
        }
    }
}
