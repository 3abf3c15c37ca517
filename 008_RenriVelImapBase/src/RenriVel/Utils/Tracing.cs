/*
 * Holds one shared TraceSwitch, named imaptrace, for gating IMAP trace output.
 */
using System.Diagnostics;

namespace RenriVel.Utils
{
    internal class Tracing
    {
        
        /// <summary>
        /// Static, so every caller shares this single switch and its level.
        /// </summary>
        internal static TraceSwitch ImapTrace = new TraceSwitch("imaptrace", "Trace imap");

        public Tracing()
        {
        }
    }
}
