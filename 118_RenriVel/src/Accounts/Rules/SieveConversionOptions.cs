using System;

namespace RenriVel.Accounts.Rules;

/// <summary>
/// Bit flags; the value 8 is not assigned, so RemoveAccountIdFromFolderPath is 16.
/// </summary>
[Flags]
public enum SieveConversionOptions
{
    NoNestedTests             = 1,
    UseIceWarpExtensions      = 2,

    /// <summary>
    /// Client does not support 'mark', 'flag', 'addheader' or 'deleteheader' instructions
    /// </summary>
    NoClientProcessing        = 4,
    /// <summary>
    /// The rule is converted as it stands, without the checks for its targets (used when rules are imported).
    /// </summary>
    DisableCheckRoutines      = 8,
    RemoveAccountIdFromFolderPath = 16,
    NoWildcardSupport = 32,
    EmExtensions = 64
}
