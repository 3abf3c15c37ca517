// A plain stand-in for the AI and translation services, which cannot be reached here (no language model and no
// translation service can be had on this machine). It serves, on 127.0.0.1:
//   GET  .../prompt-catalog            the prompt catalog (prompt-catalog.json): the instructions, limits and answer
//                                       formats of the AI actions, as the AI service serves it;
//   POST .../chat/completions          an OpenAI-compatible chat completion (whole or streamed as server-sent
//                                       events; JSON when a json_schema answer is asked): the answer is made from the
//                                       request's own input, with no model: the longest text of the user input,
//                                       quoted under a line that names the request's first instruction word;
//   GET  .../languages, POST .../translate   the Azure translator text API (version 3): the languages of the
//                                       program's cultures, and each text handed back as it came, marked with the
//                                       language asked for.
// Any path prefix serves: the program keeps its own paths after the addresses its settings name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AIServices
{
    public sealed class AIServices : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one).</summary>
        public AIServices(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Root = new Uri($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add(Root.AbsoluteUri);
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public Uri Root { get; }

        /// <summary>The request bodies of the chat completions asked so far.</summary>
        public List<string> ChatRequests { get; } = new List<string>();

        public static void Main(string[] args)
        {
            using var services = new AIServices(args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8766);
            Console.WriteLine("AI services on " + services.Root + " (chat: v1/, catalog: api/, translator: translator/)");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }

            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string path = context.Request.Url.AbsolutePath;
                if (path.EndsWith("/prompt-catalog", StringComparison.Ordinal))
                {
                    using var catalog = typeof(AIServices).Assembly.GetManifestResourceStream("prompt-catalog.json");
                    Answer(context, 200, "application/json", new StreamReader(catalog).ReadToEnd());
                }
                else if (path.EndsWith("/chat/completions", StringComparison.Ordinal))
                    ChatCompletion(context, body);
                else if (path.EndsWith("/languages", StringComparison.Ordinal))
                    Languages(context);
                else if (path.EndsWith("/translate", StringComparison.Ordinal))
                    Translate(context, body);
                else
                    Answer(context, 404, "text/plain", "not found");
            }
            catch (Exception e)
            {
                Answer(context, 400, "application/json", new JsonObject { ["error"] = new JsonObject { ["message"] = e.Message, ["code"] = "bad_request" } }.ToJsonString());
            }
        }

        private void ChatCompletion(HttpListenerContext context, string body)
        {
            lock (ChatRequests)
                ChatRequests.Add(body);
            var request = JsonNode.Parse(body)!.AsObject();
            var messages = request["messages"]!.AsArray();
            string instructions = messages.FirstOrDefault(m => (string)m!["role"]! == "system")?["content"]?.ToString() ?? string.Empty;
            string input = messages.LastOrDefault(m => (string)m!["role"]! == "user")?["content"]?.ToString() ?? string.Empty;
            string model = (string)request["model"]! ?? "stand-in";

            string content;
            if (request["response_format"]?["json_schema"]?["schema"] is JsonObject schema)
                content = FillSchema(schema, LongestText(input)).ToJsonString();
            else
                content = (instructions.Split(' ').FirstOrDefault() ?? string.Empty) + ":" + Environment.NewLine + Environment.NewLine
                    + string.Join(Environment.NewLine, LongestText(input).Split('\n').Select(line => "> " + line.TrimEnd('\r')));

            if (request["stream"]?.GetValue<bool>() == true)
            {
                var events = new StringBuilder();
                foreach (var piece in Pieces(content))
                    events.Append("data: ").Append(new JsonObject { ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, ["delta"] = new JsonObject { ["content"] = piece } }) }.ToJsonString()).Append("\n\n");
                events.Append("data: [DONE]\n\n");
                Answer(context, 200, "text/event-stream", events.ToString());
            }
            else
            {
                Answer(context, 200, "application/json", new JsonObject
                {
                    ["id"] = "chatcmpl-" + Guid.NewGuid().ToString("N"),
                    ["object"] = "chat.completion",
                    ["created"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    ["model"] = model,
                    ["choices"] = new JsonArray(new JsonObject { ["index"] = 0, ["message"] = new JsonObject { ["role"] = "assistant", ["content"] = content }, ["finish_reason"] = "stop" })
                }.ToJsonString());
            }
        }

        /// <summary>The longest string in the user input (JSON or plain text): the text the action works on.</summary>
        private static string LongestText(string input)
        {
            try
            {
                return Strings(JsonNode.Parse(input)).OrderByDescending(s => s.Length).FirstOrDefault() ?? string.Empty;
            }
            catch (JsonException)
            {
                return input;
            }
        }

        private static IEnumerable<string> Strings(JsonNode node) => node switch
        {
            JsonObject o => o.SelectMany(p => p.Value is null ? Enumerable.Empty<string>() : Strings(p.Value)),
            JsonArray a => a.Where(v => v != null).SelectMany(v => Strings(v!)),
            JsonValue v when v.TryGetValue(out string s) => new[] { s },
            _ => Enumerable.Empty<string>(),
        };

        /// <summary>An object holding every required property of the schema: text, false, 0, empty lists and objects.</summary>
        private static JsonObject FillSchema(JsonObject schema, string text)
        {
            var result = new JsonObject();
            var properties = schema["properties"] as JsonObject;
            foreach (var name in (schema["required"] as JsonArray)?.Select(n => (string)n!) ?? Enumerable.Empty<string>())
            {
                var property = properties?[name] as JsonObject;
                result[name] = ((string)property?["type"]!) switch
                {
                    "boolean" => false,
                    "integer" or "number" => 0,
                    "array" => new JsonArray(),
                    "object" => FillSchema(property!, text),
                    _ => text,
                };
            }

            return result;
        }

        private static IEnumerable<string> Pieces(string text)
        {
            for (int i = 0; i < text.Length; i += 16)
                yield return text.Substring(i, Math.Min(16, text.Length - i));
        }

        private static void Languages(HttpListenerContext context)
        {
            var translation = new JsonObject();
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.TwoLetterISOLanguageName.Length == 2).GroupBy(c => c.TwoLetterISOLanguageName).Select(g => g.First()))
                translation[culture.TwoLetterISOLanguageName] = new JsonObject { ["name"] = culture.EnglishName, ["nativeName"] = culture.NativeName, ["dir"] = culture.TextInfo.IsRightToLeft ? "rtl" : "ltr" };
            Answer(context, 200, "application/json", new JsonObject { ["translation"] = translation }.ToJsonString());
        }

        private static void Translate(HttpListenerContext context, string body)
        {
            string to = context.Request.QueryString["to"] ?? throw new InvalidOperationException("The target language is missing.");
            var answer = new JsonArray();
            foreach (var item in JsonNode.Parse(body)!.AsArray())
                answer.Add(new JsonObject { ["translations"] = new JsonArray(new JsonObject { ["to"] = to, ["text"] = "[" + to + "] " + (string)item!["Text"]! }) });
            Answer(context, 200, "application/json", answer.ToJsonString());
        }

        private static void Answer(HttpListenerContext context, int status, string contentType, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
