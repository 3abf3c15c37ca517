/*
 * Declares a gate that reports whether a licensed feature, Snooze or WatchForReply, is restricted,
 * and shows a message about it for an owner window.
 */
namespace RenriVel.Abstractions.Licensing;

public enum LicensedFeature
{
    Snooze = 0,
    WatchForReply = 1,
}

public interface ILicensedFeatureGate
{
    bool IsRestricted(LicensedFeature feature);
    void ShowRestrictedFeatureMessage(object ownerWindow, LicensedFeature feature);
}
