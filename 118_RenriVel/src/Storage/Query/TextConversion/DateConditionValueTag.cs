using System;

namespace RenriVel.Storage.Query.TextConversion;

/// <summary>
/// Affects only text conversion, NOT the query logic
/// 
/// Note: inclusiveness is valid within the same day; we cannot tell if someone explicitly wrote
/// '23:59:59.999' or just '/: to :/', so by default we do it non-inclusively (omit to: therefore)
/// </summary>
[Flags]
public enum DateConditionValueTag
{
    /// <summary>
    /// Inclusive only affects text output; None is 0 and cannot be tested with HasFlag.
    /// </summary>
    None = 0x0,
    Inclusive = 0x1,
    Relative = 0x2
}
