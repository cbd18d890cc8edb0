/*
 * Sends a template message over HTTP using settings held in static properties. SetConfigration
 * stores the access key, ChanelId, template Namespace and TemplateName, and the base Link; it must
 * run before Send. Send starts SendWhatsAppMessage, which builds a JSON body, posts it to v1/send
 * under Link, and returns the response text.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Draveza.ClassLib
{
    public static class WhatsApp
    {
        private static string AccessKey { get; set; }
        private static string ChanelId { get; set; }
        private static string Namespace { get; set; }
        private static string TemplateName { get; set; }
        private static string Link { get; set; } = "https://conversations.messagebird.com/";
        public static void SetConfigration(string AccessKey, string ChanelId, string Namespace, string TemplateName, string Link = "https://conversations.messagebird.com/")
        {
            WhatsApp.AccessKey = AccessKey;
            WhatsApp.ChanelId = ChanelId;
            WhatsApp.Namespace = Namespace;
            WhatsApp.TemplateName = TemplateName;
            WhatsApp.Link = Link;
        }
        public static void Send(string message, string phone, string lang = "en")
        {
            try
            {
                // The task is discarded rather than awaited, so Send returns before the request
                // completes and the response text goes unused.
                _ = SendWhatsAppMessage(lang, phone, message);
            }
            catch { }
        }
        private static async Task<string> SendWhatsAppMessage(string Lang, string Phone, string Message)
        {
            // Line breaks "\r\n" in Message become spaces, and a null Lang falls back to "en". The
            // @ prefix lets the namespace keyword serve as the JSON property name.
            var request = new
            {
                type = "hsm",
                to = Phone,
                from = ChanelId,
                content = new
                {
                    hsm = new
                    {
                        @namespace = Namespace,
                        templateName = TemplateName,
                        language = new
                        {
                            code = Lang?.ToLower() ?? "en"
                        },
                        components = new[] {
                                new { text = Message.Replace("\r\n", " ") }
                            }
                    }
                }
            };
            using (var client = new HttpClient())
            {
                // The key is sent in the Authorization header as "AccessKey " followed by the
                // stored key.
                client.DefaultRequestHeaders.Add("Authorization", "AccessKey " + AccessKey);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                client.BaseAddress = new Uri(Link);
                var response = await client.PostAsync("v1/send", content);
                // A non-success status throws HttpRequestException, which faults the returned
                // task.
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
