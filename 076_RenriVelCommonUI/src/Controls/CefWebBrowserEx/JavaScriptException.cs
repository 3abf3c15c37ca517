/*
 * Carries a script error as an exception, replacing Message and StackTrace with the script's
 * message and with its source line followed by its stack.
 */
using System;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class JavaScriptException : Exception
    {
        private string mess;
        private string jsstacktrace;
        private string sourceLine;

        public override string Message
        {
            get { return mess; }
        }
        
        public override string StackTrace
        {
            get { return jsstacktrace; }
        }

        public string SourceLine
        {
            get { return sourceLine; }
        }

        /// <summary>
        /// The base constructor gets no message, so only the overridden Message reports one.
        /// </summary>
        public JavaScriptException(string message, string sourceLine, string stacktrace)
        {
            mess = message;
            // For example, source line "a()" and stack "at f" give "a()", a newline, then "at f";
            // a null source line just leaves the first line empty.
            jsstacktrace = sourceLine + Environment.NewLine + stacktrace;
            this.sourceLine = sourceLine;
        }
    }
}
