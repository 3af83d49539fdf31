/*
 * Defines fields common to trace messages, plus a separate holder for token, login domain and
 * user.
 */
using System;

namespace Sellaza.Tracker.Message
{
    public abstract class TraceMessageBase
    {
        public TraceMessageBase()
        {
            // This is local time, not UTC; Id is a fresh random Guid per instance, while
            // CorrelationId stays Guid.Empty until set.
            TimeStamp = DateTime.Now;
            Id = Guid.NewGuid();
        }

        public Guid Id { get; set; }        

        public string Module { get; set; }
        public string Method { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Message { get; set; }
        public Guid CorrelationId { get; set; }
    }

    public class MessageInfo
    {
        public string Token { get; set; }
        public Guid LoginDomainId { get; set; }
        public Guid UserId { get; set; }

        public MessageInfo() { }
    }
}
