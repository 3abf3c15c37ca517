/*
 * Enumerates three signature targets, with Undefined as the zero default value.
 */
namespace RenriVel.Settings;

public enum SignatureTargetType
{
    Undefined = 0,
    Primary = 1,
    All = 2,
}
