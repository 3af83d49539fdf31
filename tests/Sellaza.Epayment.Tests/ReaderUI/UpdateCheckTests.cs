/*
 * Tests the reader program's update check helpers. The first test serves a fixed version text from
 * a local HTTP listener and checks that it counts as newer only when it exceeds the running
 * version, and that unparsable text never does. The second test checks when the notice is due,
 * using a fixed clock.
 */
namespace Sellaza.Epayment.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Threading.Tasks;
    using Sellaza.Epayment.Reader.UI.Utils;
    using Xunit;

    /// <summary>
    /// The update notice of the reader program (MainWindowModel.CheckForUpdate): the published
    /// version is read from the address in the settings, and the notice waits after "Later" but
    /// comes again after "Yes" (which stores a time 8 days back).
    /// </summary>
    public class UpdateCheckTests
    {
        [Fact]
        public async Task PublishedVersionIsComparedWithTheRunningOne()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped so that
            // HttpListener can claim that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            // HttpListener prefixes must end with a slash.
            string url = "http://localhost:" + ((IPEndPoint)port.LocalEndpoint).Port + "/version.txt/";
            port.Stop();

            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Task serve = Task.Run(async () =>
                {
                    // There are exactly two requests, one for each call below, because await serve
                    // would hang if a request never came.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext context = await listener.GetContextAsync();
                        // The trailing CRLF shows that the version text is accepted with a line
                        // break after it.
                        byte[] body = Encoding.ASCII.GetBytes("1.2.0.0\r\n");
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });

                Assert.True(await UpdateCheck.IsNewerVersionPublishedAsync(url, new Version(1, 1, 9, 0)));
                // An equal version is not newer.
                Assert.False(await UpdateCheck.IsNewerVersionPublishedAsync(url, new Version(1, 2, 0, 0)));
                await serve;
            }

            Assert.False(UpdateCheck.IsNewer("no version", new Version(1, 0)));
        }

        [Fact]
        public void NoticeWaitsAfterLaterAndComesAgainAfterYes()
        {
            DateTime now = new DateTime(2026, 3, 1, 9, 0, 0);

            // A stored time equal to now is not due, but one eight days earlier is.
            Assert.False(UpdateCheck.IsMessageDue(now, now));
            Assert.True(UpdateCheck.IsMessageDue(now.AddDays(-8), now));
        }
    }
}
