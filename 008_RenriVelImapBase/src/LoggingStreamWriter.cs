/*
 * Works like a normal StreamWriter on the given stream and encoding, but passes each piece of text
 * it writes to a log callback first.
 */
#region Using Directives

using System;
using System.IO;
using System.Text;

#endregion

namespace RenriVel.Imap.Base
{
    internal class LoggingStreamWriter : StreamWriter
    {
        private Action<string> log;

        public LoggingStreamWriter(Stream stream, Encoding encoding, Action<string> log)
            : base(stream, encoding)
        {
            // The callback is required, so a null one fails when the writer is built rather than
            // on its first write.
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            this.log = log;
        }

        public override void Write(char value)
        {
            // Each override logs before writing, so the text reaches the log even if the base
            // write then throws.
            log(new string(value, 1));
            base.Write(value);
        }

        public override void Write(char[] buffer)
        {
            log(new string(buffer));
            base.Write(buffer);
        }

        public override void Write(char[] buffer, int index, int count)
        {
            log(new string(buffer, index, count));
            base.Write(buffer, index, count);
        }

        public override void Write(string value)
        {
            log(value);
            base.Write(value);
        }
    }
}
