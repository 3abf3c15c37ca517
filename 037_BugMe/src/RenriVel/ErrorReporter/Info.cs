/*
 * Exception that captures a stack trace with file info at construction, skipping framesToSkip
 * frames, so it carries a trace without being thrown; StackTrace returns that capture as text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RenriVel.ErrorReporter
{
    class Info : Exception
    {
        private readonly StackTrace stackTrace;

        public Info(string message, int framesToSkip)
            : base(message)
        {
            stackTrace = new StackTrace(framesToSkip, true);
        }

        public override string StackTrace
        {
            get
            {
                return stackTrace.ToString();
            }
        }
        
        public StackTrace Stack
        {
            get
            {
                return stackTrace;
            }
        }
    }
}
