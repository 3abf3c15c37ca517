/*
 * Defines feature switches as single bits of a 64-bit value, so features are combined and tested
 * with bitwise operators. None, zero, means no feature. Bits 15, 19, 28, 29 and 30 are still
 * unused.
 */
namespace RenriVel;

[Flags]
public enum ApplicationFeatures : long
{
    None = 0,

    LicenseMenuItem = 1 << 0,

    ShowTeamChatInLeftSpine = 1 << 1,

    ShowFileSyncInLeftSpine = 1 << 2,

    EmSignature = 1 << 4,

    InjectWelcomeMail = 1 << 8,

    ShowInviteFriendMenuItem = 1 << 9,

    TranslationsSupport = 1 << 10,

    KeybookSupport = 1 << 11,

    ShowStickers = 1 << 12,

    DownloadInviteFriendDialogFromServer = 1 << 13,

    SendUpdateRequestEveryDay = 1 << 16,

    UsePrimarilyColorOfCalendar = 1 << 17,

    EnableTracking = 1 << 18,

    ExplicitProviderBrandMatch = 1 << 20,

    HideHelpAndContent = 1 << 21,

    ShowUpdateLoggingOptionInSettings = 1 << 22,

    ShowCheckForUpdateMenuItem = 1 << 23,

    EmActivateNotification = 1 << 24,

    EmDownloadHolidays = 1 << 25,

    SpellCheckerDownloadMore = 1 << 26,

    EmUpdateManager = 1 << 27,

    /// <summary>
    /// From bit 31 up, the shift starts from a long literal. As an int, 1 &lt;&lt; 31 is negative
    /// and would sign-extend into every upper bit, and 1 &lt;&lt; 32 would wrap back to bit 0.
    /// </summary>
    Classification = 1L << 31,

    AI = 1L << 32,

    Chat = 1L << 33,

    // The features the forms ask for as well (in bits the list above leaves free).
    QuickActions = 1 << 3,

    DataAccounts = 1 << 5,

    FolderColors = 1 << 6,

    BelvaRex = 1 << 7,

    Weather = 1 << 14,
}
