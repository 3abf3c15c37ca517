/*
 * Bit flags selecting import categories; each is a distinct power of two, so they combine with
 * bitwise OR.
 */
namespace RenriVel.Settings;

[Flags]
public enum SettingImport : int
{
    /// <summary>
    /// No member is zero, so an empty selection formats as "0".
    /// </summary>
    Settings = 1,
    Signatures = 2,
    Templates = 4,
    QuickTexts = 8,
    Restrictions = 16,
    Accounts = 32,
    Rules = 64,
    Categories = 128,
    InternetCalendars = 256,
    Certificates = 512,
    SearchFolders = 1024,
    QuickActions = 2048,
    Shortcuts = 4096
}
