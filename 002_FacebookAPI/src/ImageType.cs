/*
 * Picture sizes for the image methods; Default sends no type parameter, and Square maps to square.
 */
namespace FacebookAPI
{
    public enum ImageType
    {
        Square,
        Small,
        Normal,
        Large,
        Default
    }
}
