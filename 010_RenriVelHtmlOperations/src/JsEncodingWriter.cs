/*
 * Wraps another TextWriter and escapes everything written through it for a JavaScript string
 * literal, without adding surrounding quotes. Inherited string and array writes route down to the
 * Write(char) override. The formatting overloads pass this writer itself to WriteF, so output
 * produced through it is escaped as well. Line endings go straight to the inner writer as the
 * precomputed escaped newline. They bypass Write(char) so that its backslashes aren't doubled.
 */
using System.IO;
using System.Text;
using static RenriVel.Utils.Text.TextWriterExtensions;

namespace RenriVel.HtmlOperations
{
    /// <summary>
    /// Wraps a <see cref="TextWriter"/>, and uses Javascript encoding when writing
    /// strings: Quotes, escapes \t, \r and so on
    /// </summary>
    public class JsEncodingWriter : TextWriter
    {
        private readonly TextWriter baseWriter;
        private readonly bool useDoubleQuotesInsteadOfSingleQuotes;
        private readonly bool keepOpen;
        private string? encodedNewline;

        public override Encoding Encoding => baseWriter.Encoding;

        /// <summary>
        /// With NewLine set to CR LF this yields the text \r\n, meaning backslash, r, backslash, n.
        /// For other values each CR or LF is replaced, so a lone LF gives \n. The result is cached
        /// on first use, so a later change to NewLine is not reflected here.
        /// </summary>
        public string EncodedNewLine => encodedNewline ?? (encodedNewline = NewLine == "\r\n" ? "\\r\\n" : NewLine.Replace("\r", "\\r").Replace("\n", "\\n"));

        /// <summary>
        /// Wraps the builder in a new StringWriter; with keepOpen left false, disposing this writer
        /// also disposes that StringWriter.
        /// </summary>
        public JsEncodingWriter(StringBuilder sb, bool useDoubleQuotesInstedOfSingleQuotes = false)
            : this(new StringWriter(sb), useDoubleQuotesInstedOfSingleQuotes)
        {
        }

        /// <summary>
        /// Takes the inner writer's format provider so culture-sensitive formatting matches it.
        /// </summary>
        public JsEncodingWriter(TextWriter baseWriter, bool useDoubleQuotesInstedOfSingleQuotes = false, bool keepOpen = false)
            : base(baseWriter.FormatProvider)
        {
            this.baseWriter = baseWriter;
            useDoubleQuotesInsteadOfSingleQuotes = useDoubleQuotesInstedOfSingleQuotes;
            this.keepOpen = keepOpen;
        }

        public override void Close()
        {
            Dispose(true);
        }

        /// <summary>
        /// The inner writer is disposed unless keepOpen was set, so a caller that still needs it
        /// afterwards must pass keepOpen true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!keepOpen)
            {
                baseWriter.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the quote kind chosen at construction is escaped; the other kind passes through.
        /// With the default single quotes, ' becomes \' while " is written as is.
        /// </summary>
        public override void Write(char value)
        {
            switch (value)
            {
                case '\\':
                    baseWriter.Write(@"\\");
                    return;
                case '\r':
                    baseWriter.Write(@"\r");
                    return;
                case '\n':
                    baseWriter.Write(@"\n");
                    return;
                case '\t':
                    baseWriter.Write(@"\t");
                    return;
                case '\'' when !useDoubleQuotesInsteadOfSingleQuotes:
                    baseWriter.Write(@"\'");
                    return;
                case '"' when useDoubleQuotesInsteadOfSingleQuotes:
                    baseWriter.Write(@"\""");
                    return;
                case '\0':
                    baseWriter.Write(@"\0");
                    return;
            }

            if (value < ' ')
            {
                baseWriter.Write($@"\u{(int)value:x4}");
            }
            else
            {
                baseWriter.Write(value);
            }
        }

        public override void WriteLine()
        {
            baseWriter.Write(EncodedNewLine);
        }

        public override void Write(string format, object arg0)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0);
        }

        public override void Write(string format, object arg0, object arg1)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0, arg1);
        }

        public override void Write(string format, object arg0, object arg1, object arg2)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0, arg1, arg2);
        }

        public override void Write(string format, params object[] arg)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg);
        }

        public override void WriteLine(string format, object arg0)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0);
            baseWriter.Write(EncodedNewLine);
        }

        public override void WriteLine(string format, object arg0, object arg1)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0, arg1);
            baseWriter.Write(EncodedNewLine);
        }

        public override void WriteLine(string format, object arg0, object arg1, object arg2)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg0, arg1, arg2);
            baseWriter.Write(EncodedNewLine);
        }

        public override void WriteLine(string format, params object[] arg)
        {
            RenriVel.Utils.Text.TextWriterExtensions.WriteF(this, format, arg);
            baseWriter.Write(EncodedNewLine);
        }
    }
}
