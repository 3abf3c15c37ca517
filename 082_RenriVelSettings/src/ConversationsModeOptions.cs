/*
 * Enumerates three conversation modes, with Disable as the zero default value.
 */
namespace RenriVel.Settings;

public enum ConversationsModeOptions
{
    Disable = 0,
    MessageDetail = 1,
    Everywhere = 2
}
