/*
 * What a URL block covers: nothing (the zero default), all images, or tracking pixels.
 */
namespace RenriVel.Mobile.UI.Web;

public enum UrlBlockedType
{
    None,
    AllImages,
    TrackingPixel
}
