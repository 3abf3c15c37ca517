/*
 * Shared security trace switch and an optional callback that receives exceptions handled quietly
 * elsewhere; when null, nothing is reported.
 */
using System;
using RenriVel.Logging;

namespace RenriVel.Security.Utils
{
    public class Tracing
    {
        public static System.Diagnostics.TraceSwitch SecurityTrace = TraceSwitches.SecurityTrace;

        public static Action<Exception>? SilentErrorReport { get; set; }
    }
}
