/*
 * Turns an exception, or a WCF ExceptionDetail, into an XML tree and reads such a tree back. Each
 * constructor that starts from an exception builds its tree in a lambda that is invoked at once,
 * because the base XElement copy constructor needs a finished element. The root is named after the
 * type, with a Message child, an optional StackTrace, an optional Data list, and the inner
 * exception nested as a child element of the same shape. With a cryptographer, message text is
 * encrypted and flagged by an encrypt attribute. The XElement-taking constructor walks the same
 * nesting and decrypts flagged messages, so both sides need a matching cryptographer.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Schema;
using Sellaza.Epayment.DotNetExtensions.Interfaces;
using Sellaza.Epayment.DotNetExtensions;

using System.ServiceModel;

namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    /// <summary>
    /// An instance is itself the root element, so calling ToString on it yields the whole XML
    /// document for the exception chain.
    /// </summary>
    public class ExceptionXElement : XElement
    {
        /// <summary>
        /// Matches any character that is not an ASCII letter, digit or underscore, so a type name
        /// becomes a legal element name; e.g. System.IO.IOException becomes System_IO_IOException.
        /// </summary>
        private static readonly Regex specialChars = new Regex("[^0-9a-zA-Z_]");

        /// <summary>
        /// Keeps the stack trace and data and encrypts nothing.
        /// </summary>
        public ExceptionXElement(Exception exception, IExceptionFormatter ef) : this(exception, false, false, null, ef)
        {
        }
        /// <summary>
        /// Keeps the stack trace and encrypts nothing.
        /// </summary>
        public ExceptionXElement(ExceptionDetail exception) : this(exception, false, null)
        {
        }
        /// <summary>
        /// omitStackTrace and omitData drop those sections at every level, because the same flags,
        /// cryptographer and formatter are handed to the nested element built for the inner
        /// exception.
        /// </summary>
        public ExceptionXElement(Exception exception, bool omitStackTrace, bool omitData, ICryptographer crypt, IExceptionFormatter ef) : base(
            new Func<XElement>(() =>
            {
                if (exception == null)
                {
                    // Thrown inside the lambda, so it surfaces from the constructor before any
                    // base element exists.
                    throw new ArgumentNullException("exception");
                }
                XElement top = new XElement(specialChars.Replace(exception.GetType().ToString(), "_"));
                if (exception.Message != null)
                {
                    XElement messageElement;
                    // The encrypt attribute records which form the text is in;
                    // DecryptMessageContent only decrypts messages marked true.
                    if (crypt == null)
                    {
                        messageElement = new XElement("Message", exception.Message);
                        messageElement.Add(new XAttribute("encrypt", false));
                    }
                    else
                    {
                        messageElement = new XElement("Message", crypt.Encrypt(exception.Message));
                        messageElement.Add(new XAttribute("encrypt", true));
                    }
                    top.Add(messageElement);
                }
                // An exception that was never thrown has no stack trace, so the section is left
                // out for it.
                if (!omitStackTrace && (exception.StackTrace != null))
                {
                    if (ef != null)
                    {
                        // Each formatter frame becomes a Frame element with its offset in hex
                        // (offset 255 gives "FF"), and double quotes in the location are replaced
                        // by the text &quot;.
                        StackData[] stackFrames = ef.BuildStackTrace(exception);
                        top.Add(new XElement("StackTrace",
                            from x in (from stackElement in stackFrames
                                       select new
                                       {
                                           stackElement,
                                           frameXelement = new XElement("Frame", 
                                                                    new XElement("Location", stackElement.StackLine.Replace("\"", "&quot;")),
                                                                    new XElement("Offset", stackElement.Offset.ToString("X")),
                                                                    new XElement("FileName", stackElement.FileName),
                                                                    new XElement("LineNumber", stackElement.LineNumber),
                                                                    new XElement("ColumnNumber", stackElement.ColumnNumber)
                                                               )
                                       })
                            select x.frameXelement
                        ));
                    }
                    else
                    {
                        // Without a formatter, the runtime's stack trace text is stored as a
                        // single value.
                        top.Add(new XElement("StackTrace", exception.StackTrace));
                    }
                }
                // Each Data entry becomes an Entry element whose key and value are attributes,
                // with double quotes replaced by &quot; and a null value written as "null".
                if (!omitData && exception.Data.Count > 0)
                {
                    top.Add(new XElement("Data",
                        from x in (from entry in exception.Data.Cast<DictionaryEntry>()
                                   select new
                                   {
                                       entry,key=entry.Key.ToString().Replace("\"", "&quot;")
                                   })
                        select
                            new XElement("Entry",
                                new XAttribute("key", x.key),
                                new XAttribute("value", x.entry.Value == null ? "null" : x.entry.Value.ToString().Replace("\"","&quot;")
                                    )
                                )
                        )
                    );
                }
                // Only the single InnerException is followed; its element is appended after
                // Message, StackTrace and Data, which is where DecryptMessageContent looks for it.
                if (exception.InnerException != null)
                {
                    top.Add(new ExceptionXElement(exception.InnerException, omitStackTrace, omitData, crypt, ef));
                }
                return top;
            })())
        {

        }
        /// <summary>
        /// Same layout for a WCF ExceptionDetail, without a Data section; the root element name
        /// comes from the runtime type of the detail object.
        /// </summary>
        public ExceptionXElement(ExceptionDetail exception, bool omitStackTrace, ICryptographer crypt)
            : base(new Func<XElement>(() =>
            {
                if (exception == null)
                {
                    throw new ArgumentNullException("exception");
                }
                XElement top = new XElement(specialChars.Replace(exception.GetType().ToString(), "_"));
                if (exception.Message != null)
                {
                    XElement messageElement;
                    if (crypt == null)
                    {
                        messageElement = new XElement("Message", exception.Message);
                        messageElement.Add(new XAttribute("encrypt", false));
                    }
                    else
                    {
                        messageElement = new XElement("Message", crypt.Encrypt(exception.Message));
                        messageElement.Add(new XAttribute("encrypt", true));
                    }
                    top.Add(messageElement);
                }
                if (!omitStackTrace && (exception.StackTrace != null))
                {
                    top.Add(new XElement("StackTrace", exception.StackTrace));
                }
                if (exception.InnerException != null)
                {
                    // Recurses through the detail's own InnerException chain with the same
                    // settings.
                    top.Add(new ExceptionXElement(exception.InnerException, omitStackTrace, crypt));
                }
                return top;
            })())
        {

        }
        /// <summary>
        /// Copies a parsed tree; when a cryptographer is given, encrypted messages in the copy are
        /// replaced with plain text, and the passed element itself is left as it was.
        /// </summary>
        public ExceptionXElement(XElement xElement, ICryptographer crypt = null) : base(xElement)
        {
            if (crypt != null)
            {
                DecryptMessageContent(this, crypt);
            }
        }

        /// <summary>
        /// Walks one level at a time: it handles this element's Message, then recurses into the
        /// nested exception element, and stops when there is none.
        /// </summary>
        private void DecryptMessageContent(XElement top, ICryptographer crypt)
        {
            if (top == null)
            {
                return;
            }
            // Only the first Message child is considered.
            XElement messageElement = (from el in top.Elements("Message") select el).FirstOrDefault();
            if (messageElement != null)
            {
                XName encryptAttributeName = XName.Get("encrypt", "");
                XAttribute attr = (from a in messageElement.Attributes(encryptAttributeName) select a).FirstOrDefault();
                if (attr != null)
                {
                    // Converting the attribute to bool throws a FormatException if its text is not
                    // a valid XML boolean.
                    if ((bool)attr)
                    {
                        string content = messageElement.Value;
                        string decryptedContent = crypt.Decrypt(content);
                        // Replaces the text in place, so the attribute still reads true after
                        // decryption.
                        messageElement.SetValue(decryptedContent);
                    }
                }
            }

            // The nested exception is taken to be the first child element that is not Message,
            // StackTrace or Data, since its element name varies with the exception type.
            XElement innerExceptionElement = (from node in (from el in top.Nodes() select new { el, xname = el as XElement == null ? null : ((XElement)el).Name })
                               let name = node.xname == null ? null : node.xname.ToString()
                               where name != null && name != "Message" && name != "StackTrace" && name != "Data"
                               select node.el).FirstOrDefault() as XElement;
            // A null argument ends the recursion at the innermost exception.
            DecryptMessageContent(innerExceptionElement, crypt);
        }
    }
}
