using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace RenriVel.Utils
{
    /// <summary>
    /// The program's own log of what is hard to follow afterwards: the end-of-session messages
    /// Windows sends to the main window, and the steps of the mail classification. It writes to
    /// the trace listeners of the program's log.
    /// </summary>
    public class DesktopLogger
    {
        private const int WM_QUERYENDSESSION = 0x0011;
        private const int WM_ENDSESSION = 0x0016;

        private Form? mainForm;

        public void SetMainForm(Form form)
        {
            this.mainForm = form;
        }

        /// <summary>
        /// Logs a window message (the session-end ones by name).
        /// </summary>
        public void LogMessage(Message message)
        {
            string name = message.Msg switch
            {
                WM_QUERYENDSESSION => "WM_QUERYENDSESSION",
                WM_ENDSESSION => "WM_ENDSESSION",
                _ => "0x" + message.Msg.ToString("X4"),
            };
            bool toMainForm = this.mainForm != null && !this.mainForm.IsDisposed && this.mainForm.IsHandleCreated && message.HWnd == this.mainForm.Handle;
            Trace.WriteLine($"{DateTime.Now:O} {name} wParam={message.WParam} lParam={message.LParam}{(toMainForm ? " (main window)" : string.Empty)}");
        }

        /// <summary>
        /// Writes one entry of the mail classification log, made by the caller.
        /// </summary>
        public void ForMailClassification(Action<ClassificationLogEntry> write)
        {
            var entry = new ClassificationLogEntry();
            write(entry);
            Trace.WriteLine(entry.ToString(), "MailClassification");
        }

        /// <summary>
        /// An entry of the mail classification log: a message and named values.
        /// </summary>
        public class ClassificationLogEntry
        {
            private readonly StringBuilder text = new StringBuilder();
            private LogLevel level = LogLevel.Information;

            public void LogInformation(string message)
            {
                this.text.Append(message);
            }

            /// <summary>
            /// Adds a named value; a sensitive one is logged only as present.
            /// </summary>
            public void Log(string name, object value, LogLevel level, bool sensitive)
            {
                if (level > this.level)
                {
                    this.level = level;
                }

                this.text.Append(' ').Append(name).Append('=').Append(sensitive ? "***" : value?.ToString());
            }

            public override string ToString() => $"{DateTime.Now:O} [{this.level}] {this.text}";
        }
    }
}
