/*
 * Defines five single-bit flags, valued 1 to 16, that combine freely; all five set give 31.
 */
using System;

namespace RenriVel.Settings;

[Flags]
public enum PrivacyExternalContentBlockExceptionsOptions
{
    Whitelist = 1 << 0,
    PeopleInContactList = 1 << 1,
    EmailTrackingDetected = 1 << 2,
    AllowOnlyDefaultGravatarIcon = 1 << 3,
    LoadAllHtmlImages = 1 << 4,
}
