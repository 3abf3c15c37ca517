/*
 * Enumerates content options as 1, 2 and 3, where 3 equals 1 | 2 although the type has no Flags
 * attribute.
 */
namespace RenriVel.Settings;

public enum PrivacyExternalContentOption
{
    BlockExternalImages = 1 << 0,
    DisplayImagesWhenTrackingNotDetected = 1 << 1,
    AlwaysShowExternalContent = 3,
}
