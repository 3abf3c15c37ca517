/*
 * Supplies display content for a fixed string, or for no content when built without text. The
 * content type reports UTF-8 plain text when text was given and octet-stream otherwise. The stream
 * is built on first access and the same instance is returned afterwards, so its read position
 * carries over between readers.
 */
using System.Text;
using RenriVel.Streams;
using System.IO;

namespace RenriVel.UI.Mail
{
    public class DummyDisplayInformation : IDisplayInformation
    {
        private string text;
        private ScatteredMemoryStream stream;

        public DummyDisplayInformation()
            : this(null)
        {
        }

        public DummyDisplayInformation(string text)
        {
            this.text = text;
        }

        public string ContentType
        {
            get
            {
                if (this.text == null)
                {
                    return "application/octet-stream";
                }

                else
                {
                    return "text/plain; charset=utf-8";
                }
            }
        }

        public Stream ContentStream
        {
            get
            {
                if (this.stream == null)
                {
                    if (this.text == null)
                    {
                        this.stream = new ScatteredMemoryStream();
                    }

                    else
                    {
                        // The text is encoded as UTF-8 to match the charset that ContentType
                        // reports.
                        this.stream = new ScatteredMemoryStream(Encoding.UTF8.GetBytes(text));
                    }
                }

                return this.stream;
            }
        }
    }
}
