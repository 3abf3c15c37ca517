/*
 * Enumerates attachment click options, with PlatformDefault as the zero default value.
 */
namespace RenriVel.Settings;

public enum DownloadAndOpenAttachmentMouseClickOptions
{
    PlatformDefault = 0,

    SingleClick = 1,
    DoubleClick = 2,
}
