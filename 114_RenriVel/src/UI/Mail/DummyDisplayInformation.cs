/*
 * Placeholder display information. With text, it reports a UTF-8 plain text body; without text, it
 * reports an empty application/octet-stream body.
 */
using System.Text;
using System.IO;
using RenriVel.Streams;

namespace RenriVel.UI.Mail
{
    public class DummyDisplayInformation : IDisplayInformation
    {
        private readonly string text;
        private ScatteredMemoryStream stream;

        public DummyDisplayInformation() : this(null) { }

        public DummyDisplayInformation(string text)
        {
            this.text = text;
        }

        public string ContentType => text == null ? "application/octet-stream" : "text/plain; charset=utf-8";

        public string MediaType => text == null ? "application/octet-stream" : "text/plain";
        /// <summary>
        /// True only when text was given, since MediaType is then text/plain.
        /// </summary>
        public bool IsPlain => MediaType.Equals("text/plain", StringComparison.OrdinalIgnoreCase);

        public string CharSet => text == null ? null : "utf-8";

        /// <summary>Never chosen as an alternative: it stands in when no alternative could be shown.</summary>
        public double AlternativeScore => 0;

        /// <summary>
        /// The stream is made once and reused, so a second read gets the same stream at whatever
        /// position the first read left it.
        /// </summary>
        public Stream ContentStream => stream ??= text == null ? new() : new(Encoding.UTF8.GetBytes(text));
    }
}
