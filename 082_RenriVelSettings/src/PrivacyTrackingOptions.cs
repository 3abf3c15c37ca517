/*
 * Enumerates three tracking choices numbered from 1, so a zero value names no member.
 */
namespace RenriVel.Settings;

public enum PrivacyTrackingOptions
{
    AlwaysAsk = 1,
    AlwaysBlock = 2,
    AlwaysAllow = 3
}
