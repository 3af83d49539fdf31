/*
 * Turns an XML form of an exception back into readable text. Built from an existing element
 * without the encryptMessage flag, it copies that element and walks down its chain of nested
 * exception elements. At each level it replaces a Message text marked encrypt="True" with its
 * decrypted value. Decryption goes through a Cryptographer held per thread, so concurrent
 * constructions never share one instance.
 */
namespace Sellaza.Epayment.DotNetExtensions.Exceptions
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using System.Threading;
    using System.Diagnostics;
    using System.Text.RegularExpressions;

    public partial class ExceptionXElement : XElement
    {
        #region Constructors and Destructors

        /// <summary>
        /// Forwards to the four-argument overload with every flag false.
        /// </summary>
        public ExceptionXElement(Exception exception)
            : this(exception, false, false, false)
        {
        }

        /// <summary>
        /// base(xElement) builds a copy, so the decryption below changes only this instance and
        /// leaves the caller's element as it was; passing true keeps the Message text exactly as
        /// received.
        /// </summary>
        public ExceptionXElement(XElement xElement, bool encryptMessage = false)
            : base(xElement)
        {
            if (!encryptMessage)
            {
                DecryptMessageContent(this);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Recursive: handles one level, then descends into the next nested exception element, and
        /// stops once no such child exists and null is passed in.
        /// </summary>
        private void DecryptMessageContent(XElement top)
        {
            if (top == null) {

            }
            else
            {
                // Only a Message element directly under this level is considered; deeper levels
                // are handled by the recursion.
                XElement messageElement = (from el in top.Elements("Message")
                                     select el).FirstOrDefault();
                if (messageElement != null)
                {
                    XAttribute encryptAttribute = messageElement.Attributes(XName.Get("encrypt", "")).FirstOrDefault();
                    // The comparison is case-sensitive against "True", so an attribute value of
                    // "true" leaves the text encrypted.
                    if (encryptAttribute != null && encryptAttribute.Value == true.ToString())
                    {
                        string encryptedMsg = messageElement.Value;
                        string decryptedMsg = localCryptographer.Value.Decrypt(encryptedMsg);
                        messageElement.SetValue(decryptedMsg);
                    }    
                }

                // For <E><Message/><StackTrace/><Inner/></E> this picks Inner; text and other
                // non-element nodes are skipped because they carry no name.
                XElement innerExceptionElement = (from a in
                                        (from el in top.Nodes()
                                         select new
                                         {
                                             el,
                                             xname = (el is XElement ? (el as XElement).Name : null),
                                         })
                                   let name = a.xname == null ? null : a.xname.ToString()
                                   where
                                   name != null && 
                                   name != "Message" && 
                                   name != "StackTrace" && 
                                   name != "Data"
                                   select a.el).FirstOrDefault() as XElement;

                DecryptMessageContent(innerExceptionElement);
            }
        }

        #endregion

        #region Static Fields

        /// <summary>
        /// Each thread builds its own Cryptographer lazily on first use, from the same three
        /// values.
        /// </summary>
        private static readonly ThreadLocal<Cryptographer> localCryptographer =  new ThreadLocal<Cryptographer>(() =>
                                                                           {
                                                                               string passPhrase = "PASSPHRASE_PLACEHOLDER";
                                                                               string saltValue = "SALT_PLACEHOLDER";
                                                                               int passwordIterations = 1000;
                                                                               return new Cryptographer(passPhrase, saltValue, passwordIterations);
                                                                           });
        /// <summary>
        /// Matches any single character other than an ASCII letter, digit or underscore.
        /// </summary>
        private static readonly Regex specialChars = new Regex(@"[^0-9a-zA-Z_]");

        #endregion

        #region Other Methods

        /// <summary>
        /// Pairs a line of stack trace text with its StackFrame.
        /// </summary>
        private struct StackData
        {
            public string StackLine;

            public StackFrame StackFrame;
        }
        #endregion
    }
}
