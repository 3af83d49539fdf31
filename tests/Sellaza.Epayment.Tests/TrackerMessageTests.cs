/*
 * Checks that TraceMessage.Convert returns the same instance with null Detail and Token replaced
 * by empty strings and Message kept, and returns null for an object that is not a message.
 */
namespace Sellaza.Epayment.Tests
{
    using Sellaza.Tracker.Message;
    using Xunit;

    public class TrackerMessageTests
    {
        [Fact]
        public void ConvertFillsNullTextsAndRefusesOtherObjects()
        {
            var message = new TraceMessage { Detail = null, Token = null, Message = "m" };
            Assert.Same(message, TraceMessage.Convert(message));
            Assert.Equal("", message.Detail);
            Assert.Equal("", message.Token);
            Assert.Equal("m", message.Message);
            Assert.Null(TraceMessage.Convert("no message"));
        }
    }
}
