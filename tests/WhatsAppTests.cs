/*
 * Starts the MessageBird Conversations stub on localhost:5080 and points WhatsApp at it. It then
 * checks the template message that WhatsApp.Send posts: the access key and channel become the
 * sender, the namespace and template name are passed through, the language code is lowercased or
 * defaults to en, and a line break in the text becomes a space.
 */
using System;
using System.Diagnostics;
using System.Text.Json;
using System.Threading;
using Draveza.ClassLib.Stubs;
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class WhatsAppTests
    {
        /// <summary>
        /// The stub handles requests on a background task, so this polls the Accepted queue every
        /// 50 ms and fails the test after 10 seconds with no message.
        /// </summary>
        private static JsonElement NextAccepted(ConversationsStub conversations)
        {
            var watch = Stopwatch.StartNew();
            JsonElement message;
            while (!conversations.Accepted.TryDequeue(out message))
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "the Conversations stand-in accepted no message");
                Thread.Sleep(50);
            }
            return message;
        }

        [Fact]
        public void SendPostsATemplateMessage()
        {
            var conversations = new ConversationsStub("http://localhost:5080/", "live_key");
            conversations.Start();
            try
            {
                // The access key must match the stub's key; otherwise the stub answers 401 and
                // nothing reaches Accepted.
                WhatsApp.SetConfigration("live_key", "channel-1", "draveza_ns", "invoice_ready", "http://localhost:5080/");
                WhatsApp.Send("Your invoice\r\nis ready", "+966501234567", "AR");
                var message = NextAccepted(conversations);
                var hsm = message.GetProperty("content").GetProperty("hsm");
                Assert.Equal("hsm", message.GetProperty("type").GetString());
                Assert.Equal("+966501234567", message.GetProperty("to").GetString());
                Assert.Equal("channel-1", message.GetProperty("from").GetString());
                Assert.Equal("draveza_ns", hsm.GetProperty("namespace").GetString());
                Assert.Equal("invoice_ready", hsm.GetProperty("templateName").GetString());
                Assert.Equal("ar", hsm.GetProperty("language").GetProperty("code").GetString());
                // The CR LF in the text sent above comes back as a single space.
                Assert.Equal("Your invoice is ready", hsm.GetProperty("components")[0].GetProperty("text").GetString());

                // A null language gives the code en.
                WhatsApp.Send("Paid", "+966501234567", null);
                hsm = NextAccepted(conversations).GetProperty("content").GetProperty("hsm");
                Assert.Equal("en", hsm.GetProperty("language").GetProperty("code").GetString());
            }
            finally
            {
                // Stopping in finally frees port 5080 even when an assertion fails.
                conversations.Stop();
            }
        }
    }
}
