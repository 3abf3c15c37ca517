/*
 * Exposes one process-wide trace switch that gates IMAP diagnostic output.
 */
namespace RenriVel.Imap {
    public class Tracing
    {
        /// <summary>
        /// Configured under the name "imaptrace"; its level is Off unless configuration sets one.
        /// </summary>
        public static System.Diagnostics.TraceSwitch ImapTrace = new
            System.Diagnostics.TraceSwitch("imaptrace", "Trace imap");
    }
}
