/*
 * Bit flags choosing which email analyses to run; values can be combined.
 */
using System;

namespace RenriVel.UI.AI;

[Flags]
public enum EmailAnalysisTypes : byte
{
    None = 0,
    QuickReplySuggestions = 1 << 0,
    TaskDetection = 1 << 1,
    EventDetection = 1 << 2
}
