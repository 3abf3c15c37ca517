/*
 * Outcome of loading a chat archive: none, access denied, or unknown.
 */
namespace RenriVel;

public enum IMChatArchiveLoadError
{
    None,
    AccessDenied,
    Unknown
}
