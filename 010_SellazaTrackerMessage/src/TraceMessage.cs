/*
 * Carries one trace entry with user, login domain, token and text fields, and keeps its string
 * fields from being null. Convert casts any object to this type and, changing that same instance,
 * replaces each null string with empty text, including the inherited Message, Method and Module.
 */
using System;

namespace Sellaza.Tracker.Message
{
    public class TraceMessage : TraceMessageBase
    {
        public Guid UserId { get; set; }

        public Guid LoginDomainId { get; set; }

        public string Token { get; set; }

        public string Detail { get; set; }

        public string MessageType { get; set; }

        public string Server { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// Token is left null here; only Convert fills it with empty text.
        /// </summary>
        public TraceMessage()
        {
            this.Message = "";
            MessageType = "";
            Method = "";
            Module = "";
            Detail = "";
            Server = "";
            Source = "";
        }


        public static TraceMessage Convert(object o)
        {
            // A null or non-matching o gives null, which is returned untouched.
            TraceMessage message = o as TraceMessage;
            if (message != null)
            {
                if (message.Detail == null) message.Detail = "";
                if (message.MessageType == null) message.MessageType = "";
                if (message.Message == null) message.Message = "";
                if (message.Method == null) message.Method = "";
                if (message.Module == null) message.Module = "";
                if (message.Token == null) message.Token = "";
                if (message.Server == null) message.Server = "";
                if (message.Source == null) message.Source = "";
            }
            return message;
        }
    }
}
