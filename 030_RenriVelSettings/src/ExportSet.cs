/*
 * Selects which items an export covers: none, all, or only account-referenced ones.
 */
namespace RenriVel.Settings;

public enum ExportSet
{
    None,
    All,
    ReferencedByAccountsOnly
}
