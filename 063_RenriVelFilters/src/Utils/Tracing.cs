/*
 * Exposes one shared static switch that gates tracing of filters and rules.
 */
using System.Diagnostics;


namespace RenriVel.Filters.Utils
{
    public class Tracing
    {
        public static System.Diagnostics.TraceSwitch FiltersTrace = new TraceSwitch("filterstrace", "Trace filters and rules");
    }
}
