using System.Text.Json;

namespace RenriVel.Interop.NamedPipe
{
    /// <summary>
    /// One request or reply on the pipe: a single line of JSON, so data holding line breaks stays
    /// in one message.
    /// </summary>
    public class NamedPipeMessage
    {
        public string? Method { get; set; }
        public string? Data { get; set; }
        public string? Result { get; set; }
        public string? Error { get; set; }

        public string ToLine() => JsonSerializer.Serialize(this);

        public static NamedPipeMessage? FromLine(string? line) =>
            line == null ? null : JsonSerializer.Deserialize<NamedPipeMessage>(line);
    }
}
