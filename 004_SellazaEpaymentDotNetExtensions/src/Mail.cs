/*
 * Builds one mail message and sends it over SMTP, with host, port, sender, a testing recipient and
 * timeout read from the AppSettings keys MailHost, MailPort, MailSender, MailTestTo and
 * MailTimeout. Call CreateMail first, because the attachment and recipient methods and Send all
 * work on the message it stores. Send disposes that message, so each further mail needs a new
 * CreateMail. While TestingTo is visible, CreateMail puts that address in To in place of the given
 * one, and AddRecipient adds nothing.
 */
using System.Linq;
using System.Configuration;
using System.Net.Mail;
using System.IO;
using System.Net.Mime;


namespace Sellaza.Epayment.DotNetExtensions
{
    public class Mail
    {
        public enum RecipientType
        {
            To,
            CC,
            BCC
        }


        /// <summary>
        /// Set by the constructor only when the chosen value is visible, so otherwise it stays
        /// null.
        /// </summary>
        private string host;

        private int port;

        
        private string sender;


        private int timeout;


        private string testingTo;


        private MailMessage mail;


        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string Sender
        {
            get { return sender; }
            set { sender = value; }
        }

        public int Timeout
        {
            get { return timeout; }
            set { timeout = value; }
        }

        public string TestingTo
        {
            get { return testingTo; }
            set { testingTo = value; }
        }


        /// <summary>
        /// Port and timeout start at 25 and 30000 ms and keep those values when their settings are
        /// missing. A MailSender or MailTestTo setting that is missing sets the field to null.
        /// </summary>
        public Mail(string host = "")
        {
            port = 25;
            timeout = 30000;

            // The string overload of TryGetValue sets its ref argument to null on a miss, so the
            // argument is kept here and restored.
            string defaultHost = host;
            if (!NameValueCollections.TryGetValue(ConfigurationManager.AppSettings, "MailHost", ref  host))
                host = defaultHost;
            NameValueCollections.TryGetValue(ConfigurationManager.AppSettings, "MailPort", ref port);
            NameValueCollections.TryGetValue(ConfigurationManager.AppSettings, "MailSender", ref sender);
            NameValueCollections.TryGetValue(ConfigurationManager.AppSettings, "MailTestTo", ref testingTo);
            NameValueCollections.TryGetValue(ConfigurationManager.AppSettings, "MailTimeout", ref timeout);


            // Inside this constructor, host is the parameter, not the field.
            if (host.IsVisible())
                Host = host;
        }


        public void CreateMail(string from, string to, string subject, string body)
        {
            mail = new MailMessage();

            mail.From = new MailAddress(from);

            if (Sender.IsVisible())
                mail.Sender = new MailAddress(Sender);

            // A visible TestingTo takes the place of the to argument rather than adding to it.
            if (TestingTo.IsVisible())
                mail.To.Add(TestingTo);
            else if (to.IsVisible())
                mail.To.Add(to);

            mail.Subject = subject;

            mail.Body = body;
        }


        /// <summary>
        /// These throw NullReferenceException if CreateMail has not run.
        /// </summary>
        public void AddAttachment(Stream attachment, string name)
        {
            Attachment a = new Attachment(attachment, name);

            mail.Attachments.Add(a);
        }

        public void AddAttachment(string fileName)
        {
            Attachment a = new Attachment(fileName);

            mail.Attachments.Add(a);
        }


        public void AddRecipient(string recipient, string recipientDisplayName, Mail.RecipientType recipientType = Mail.RecipientType.To)
        {
            AddRecipient(GetAddress(recipient, recipientDisplayName), recipientType);
        }

        public void AddRecipient(string recipient, Mail.RecipientType recipientType = Mail.RecipientType.To)
        {
            // Under a testing address, every To, CC or BCC recipient is dropped, so only TestingTo
            // receives the mail.
            if (TestingTo.IsInvisible())
            {
                switch (recipientType)
                {
                    case RecipientType.To:
                    default:
                        mail.To.Add(recipient);
                        break;

                    case RecipientType.CC:
                        mail.CC.Add(recipient);
                        break;

                    case RecipientType.BCC:
                        mail.Bcc.Add(recipient);
                        break;
                }
            }
        }


        public void Send()
        {
            SmtpClient smtp = new SmtpClient(Host, Port);

            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtp.Timeout = Timeout;

            smtp.Send(mail);
            // The message is disposed once sending succeeds; if Send throws, it stays undisposed.
            mail.Dispose();
        }


        /// <summary>
        /// For example, GetAddress("x", "Name") returns "Name &lt;x&gt;".
        /// </summary>
        public static string GetAddress(string email, string displayName)
        {
            return string.Format("{0} <{1}>", displayName, email);
        }
    }
}
