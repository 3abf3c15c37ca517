/*
 * Reasons an update check runs, from normal checks to usage reporting or downloads.
 */
namespace RenriVel.Updates;

public enum UpdateReason
{
    Normal,
    ForceShowingBanner,
    ForceShowingInviteFriends,
    ReportUsageOnly,
    LicenseChange,
    ApplicationMenu,
    DownloadUpdate
}
