using System.Diagnostics;
using RenriVel.Logging;

namespace RenriVel.Import
{
    /// <summary>
    /// The importers' trace switch ("importtrace" in the configuration).
    /// </summary>
    public static class ImportTrace
    {
        public static TraceSwitch TraceSwitch => TraceSwitches.Import;

        public static bool TraceVerbose => TraceSwitch.TraceVerbose;
    }
}
