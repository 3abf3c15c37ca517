/*
 * Converts an exception and its inner exceptions into a plain data tree of type, message, source,
 * stack frames and Data entries, built either from a live exception or from stored values. The
 * Thumbprint property derives an identifier by writing the source, the type and a prefix of the
 * stack frames into text, appending the inner exception's text recursively, and hashing the result
 * with SHA-1 into Base64, so that reports of the same failure can be grouped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;

namespace BugMe.Report
{
    /// <summary>
    /// ExceptionInformation represents the complete set of information from an exception.
    /// </summary>
    public class ExceptionInformation
    {
        public ExceptionInformation(Exception e)
        {
            Type = e.GetType().FullName ?? "";
            Message = e.Message;
            Source = e.Source ?? "";
            var frames = new List<StackFrameInformation>();
            // Frames are read with file information; frames with no method are dropped, and a null
            // frame array yields an empty trace.
            foreach (StackFrame frame in new StackTrace(e, fNeedFileInfo: true).GetFrames() ?? Array.Empty<StackFrame>())
            {
                if (frame.GetMethod() != null)
                    frames.Add(new StackFrameInformation(frame));
            }
            StackTrace = frames.ToArray();
            if (e.InnerException != null)
            {
                // The recursion mirrors the whole inner-exception chain, one level per nested
                // exception.
                InnerException = new ExceptionInformation(e.InnerException);
            }
            Data = new Dictionary<string, string>();
            foreach (System.Collections.DictionaryEntry entry in e.Data)
            {
                // Keys and values are stored as their ToString text, with null becoming an empty
                // string.
                Data.Add(entry.Key?.ToString() ?? string.Empty, entry.Value?.ToString() ?? string.Empty);
            }
        }

        public ExceptionInformation(string type, string message, string source, IEnumerable<StackFrameInformation> stackTrace, ExceptionInformation innerException, IDictionary<string, string> data)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            if (message == null)
                throw new ArgumentNullException("message");
            if (source == null)
                throw new ArgumentNullException("source");

            Type = type;
            Message = message;
            Source = source;
            // Both the frames and the Data dictionary are copied, so later changes to the caller's
            // collections do not affect this instance; null gives an empty array or dictionary.
            StackTrace = stackTrace != null ? (new List<StackFrameInformation>(stackTrace)).ToArray() : Array.Empty<StackFrameInformation>();
            if (innerException != null)
                InnerException = innerException;

            Data = data != null ? new Dictionary<string, string>(data) : new Dictionary<string, string>();
        }

        public string Type { get; }
        public string Message { get; }
        public string Source { get; }
        public StackFrameInformation[] StackTrace { get; }
        public ExceptionInformation? InnerException { get; }
        public IDictionary<string, string> Data { get; }

        private string UnhashedThumbprint
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                bool include = false;
                sb.AppendLine(Source);
                sb.AppendLine(Type);
                foreach (StackFrameInformation frame in StackTrace)
                {
                    sb.Append('[');
                    sb.Append(frame.Method.DeclaringType?.Assembly ?? "N/A");
                    sb.Append("] ");
                    sb.Append(frame.Method.DeclaringType?.FullName ?? "N/A");
                    sb.Append(".");
                    sb.Append(frame.Method.MethodName);
                    sb.Append(" (");
                    sb.Append(frame.ILOffset);
                    sb.AppendLine(")");

                    // Frames are appended until the first frame from an assembly other than
                    // mscorlib or a System.* assembly that follows an earlier framework frame or
                    // one with no declaring type; that frame is still written, then the loop
                    // stops. For app frames A and B, then System.X, then app frames C and D, the
                    // text holds A, B, System.X and C.
                    if (frame.Method.DeclaringType != null && frame.Method.DeclaringType.Assembly != "mscorlib" &&
                        !frame.Method.DeclaringType.Assembly.StartsWith("System."))
                    {
                        if (include)
                            break;
                    }
                    else
                    {
                        include = true;
                    }
                }
                if (InnerException != null)
                    sb.Append(InnerException.UnhashedThumbprint);

                return sb.ToString();
            }
        }

        public string Thumbprint
        {
            get
            {
                // Encoding.ASCII turns any non-ASCII character into '?', so names that differ only
                // in such characters hash the same.
                var hash = SHA1.HashData(Encoding.ASCII.GetBytes(UnhashedThumbprint));
                return Convert.ToBase64String(hash);
            }
        }
    }
}
