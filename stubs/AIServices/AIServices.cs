// A plain stand-in for the AI and translation services, which cannot be reached here (no language model and no
// translation service can be had on this machine). It serves, on 127.0.0.1:
//   GET  .../prompt-catalog            the prompt catalog (prompt-catalog.json): the instructions, limits and answer
//                                       formats of the AI actions, as the AI service serves it;
//   GET  .../models                    the OpenAI-compatible model list: the one stand-in model, "stand-in";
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
        private readonly TcpListener listener;

        /// <summary>Starts on 127.0.0.1 at the port (0: a free one).</summary>
        public AIServices(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Root = new Uri($"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/");
            // Its own thread answers the requests one by one, so no request waits for the thread pool.
            new System.Threading.Thread(Serve) { IsBackground = true, Name = "AIServices" }.Start();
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

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                using (client)
                {
                    try
                    {
                        OnRequest(client.GetStream());
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        /// <summary>One HTTP/1.1 request (request line, headers, a body of Content-Length bytes), one answer.</summary>
        private void OnRequest(NetworkStream stream)
        {
            var head = new StringBuilder();
            while (!head.ToString().EndsWith("\r\n\r\n", StringComparison.Ordinal))
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return;
                head.Append((char)b);
            }

            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None);
            var target = new Uri(Root, lines[0].Split(' ')[1]);
            int length = lines.Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                .Select(l => int.Parse(l.Substring(15).Trim(), CultureInfo.InvariantCulture)).FirstOrDefault();
            var bytes = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(bytes, read, length - read);
                if (n <= 0)
                    return;
                read += n;
            }

            if (lines.Any(l => l.StartsWith("Transfer-Encoding:", StringComparison.OrdinalIgnoreCase) && l.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0))
                bytes = ReadChunked(stream);
            string body = Encoding.UTF8.GetString(bytes);
            var (status, contentType, answer) = Dispatch(target, body);
            var answerBytes = Encoding.UTF8.GetBytes(answer);
            var header = Encoding.ASCII.GetBytes($"HTTP/1.1 {status} {(status == 200 ? "OK" : "Error")}\r\nContent-Type: {contentType}; charset=utf-8\r\nContent-Length: {answerBytes.Length}\r\nConnection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
            stream.Write(answerBytes, 0, answerBytes.Length);
            stream.Flush();
        }

        /// <summary>A chunked body: hexadecimal sizes on lines of their own, each followed by its bytes, up to a size of 0.</summary>
        private static byte[] ReadChunked(NetworkStream stream)
        {
            string ReadLine()
            {
                var line = new StringBuilder();
                int b;
                while ((b = stream.ReadByte()) >= 0 && b != '\n')
                    if (b != '\r')
                        line.Append((char)b);
                return line.ToString();
            }

            var body = new MemoryStream();
            int size;
            while ((size = int.Parse(ReadLine().Split(';')[0].Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture)) > 0)
            {
                var chunk = new byte[size];
                for (int read = 0; read < size;)
                    read += stream.Read(chunk, read, size - read);
                body.Write(chunk, 0, size);
                ReadLine();
            }

            ReadLine();
            return body.ToArray();
        }

        private (int Status, string ContentType, string Body) Dispatch(Uri target, string body)
        {
            try
            {
                string path = target.AbsolutePath;
                if (path.EndsWith("/prompt-catalog", StringComparison.Ordinal))
                {
                    using var catalog = typeof(AIServices).Assembly.GetManifestResourceStream("prompt-catalog.json");
                    return (200, "application/json", new StreamReader(catalog).ReadToEnd());
                }

                if (path.EndsWith("/models", StringComparison.Ordinal))
                    return (200, "application/json", new JsonObject { ["object"] = "list", ["data"] = new JsonArray(new JsonObject { ["id"] = "stand-in", ["object"] = "model", ["owned_by"] = "stand-in" }) }.ToJsonString());
                if (path.EndsWith("/chat/completions", StringComparison.Ordinal))
                    return ChatCompletion(body);
                if (path.EndsWith("/languages", StringComparison.Ordinal))
                    return Languages();
                if (path.EndsWith("/translate", StringComparison.Ordinal))
                    return Translate(target, body);
                return (404, "text/plain", "not found");
            }
            catch (Exception e)
            {
                return (400, "application/json", new JsonObject { ["error"] = new JsonObject { ["message"] = e.Message, ["code"] = "bad_request" } }.ToJsonString());
            }
        }

        private (int, string, string) ChatCompletion(string body)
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
                return (200, "text/event-stream", events.ToString());
            }
            else
            {
                return (200, "application/json", new JsonObject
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

        private static (int, string, string) Languages()
        {
            var translation = new JsonObject();
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.TwoLetterISOLanguageName.Length == 2).GroupBy(c => c.TwoLetterISOLanguageName).Select(g => g.First()))
                translation[culture.TwoLetterISOLanguageName] = new JsonObject { ["name"] = culture.EnglishName, ["nativeName"] = culture.NativeName, ["dir"] = culture.TextInfo.IsRightToLeft ? "rtl" : "ltr" };
            return (200, "application/json", new JsonObject { ["translation"] = translation }.ToJsonString());
        }

        private static (int, string, string) Translate(Uri target, string body)
        {
            string to = System.Web.HttpUtility.ParseQueryString(target.Query)["to"] ?? throw new InvalidOperationException("The target language is missing.");
            var answer = new JsonArray();
            foreach (var item in JsonNode.Parse(body)!.AsArray())
                answer.Add(new JsonObject { ["translations"] = new JsonArray(new JsonObject { ["to"] = to, ["text"] = "[" + to + "] " + (string)item!["Text"]! }) });
            return (200, "application/json", answer.ToJsonString());
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
