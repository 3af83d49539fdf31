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
        /// Text fields start empty so consumers need no null checks, except Token, which stays null
        /// until set.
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


        /// <summary>
        /// Returns null when o is not a TraceMessage. On a match it changes the same instance,
        /// replacing null text fields with empty strings; Token is included even though the
        /// constructor leaves it null.
        /// </summary>
        public static TraceMessage Convert(object o)
        {
            TraceMessage c = o as TraceMessage;
            if (c != null)
            {
                if (c.Detail == null) c.Detail = "";
                if (c.MessageType == null) c.MessageType = "";
                if (c.Message == null) c.Message = "";
                if (c.Method == null) c.Method = "";
                if (c.Module == null) c.Module = "";
                if (c.Token == null) c.Token = "";
                if (c.Server == null) c.Server = "";
                if (c.Source == null) c.Source = "";
            }
            return c;
        }
    }
}
