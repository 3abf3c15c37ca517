/*
 * Enumerates three conversation action defaults, with Ask as the zero default value.
 */
namespace RenriVel.Settings;

public enum ConversationActionDefault
{
    Ask = 0,
    CurrentFolder = 1,
    All = 2,
}
