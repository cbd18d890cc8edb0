// Stand-in for the MessageBird Conversations API, for this machine only: it serves POST /v1/send,
// the call that WhatsApp.Send makes, and accepts WhatsApp template ("hsm") messages; nothing is delivered.
// Run: dotnet run --project stubs/MessageBird -- http://localhost:5080/ <access key>
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Draveza.ClassLib.Stubs
{
    public class ConversationsStub
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string accessKey;
        public ConcurrentQueue<JsonElement> Accepted { get; } = new ConcurrentQueue<JsonElement>();

        public ConversationsStub(string Url, string AccessKey)
        {
            listener.Prefixes.Add(Url);
            accessKey = AccessKey;
        }

        public static void Main(string[] args)
        {
            new ConversationsStub(args[0], args[1]).Start();
            Console.WriteLine("MessageBird stand-in listening at " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    Handle(await listener.GetContextAsync());
                }
            });
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var status = 404;
            var body = "{\"errors\":[{\"description\":\"not found\"}]}";
            if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/v1/send")
            {
                status = 401;
                body = "{\"errors\":[{\"description\":\"incorrect access key\"}]}";
                if (request.Headers["Authorization"] == "AccessKey " + accessKey)
                {
                    status = 400;
                    body = "{\"errors\":[{\"description\":\"not a valid hsm message\"}]}";
                    var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    if (TryReadHsm(text, out var message))
                    {
                        Console.WriteLine(JsonSerializer.Serialize(message));
                        Accepted.Enqueue(message);
                        status = 202;
                        body = JsonSerializer.Serialize(new { id = Guid.NewGuid().ToString("N"), status = "accepted" });
                    }
                }
            }
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static bool TryReadHsm(string text, out JsonElement message)
        {
            message = default;
            try
            {
                message = JsonDocument.Parse(text).RootElement.Clone();
                var hsm = message.GetProperty("content").GetProperty("hsm");
                // This stub answers any message that is not of type hsm with 400; the MessageBird
                // Conversations API also accepts other message types, such as text.
                return message.GetProperty("type").GetString() == "hsm"
                    && HasText(message, "to") && HasText(message, "from")
                    && HasText(hsm, "namespace") && HasText(hsm, "templateName")
                    && HasText(hsm.GetProperty("language"), "code")
                    && hsm.GetProperty("components").EnumerateArray().Any(x => HasText(x, "text"));
            }
            catch
            {
                return false;
            }
        }

        private static bool HasText(JsonElement element, string name)
        {
            return element.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String && value.GetString() != "";
        }
    }
}
