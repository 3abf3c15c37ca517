using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace RenriVel.Common.UI.ImageList
{
    /// <summary>
    /// Each value equals the icon's edge length in pixels, so casting to int gives the size
    /// (Size32x32 gives 32).
    /// </summary>
    [TypeConverter(typeof(ImageListSizeConverter))]
    public enum ImageListSize
    {
        [Description("16 x 16")]
        Size16x16 = 16,

        [Description("20 x 20")]
        Size20x20 = 20,

        [Description("24 x 24")]
        Size24x24 = 24,

        [Description("32 x 32")]
        Size32x32 = 32,

        [Description("48 x 48")]
        Size48x48 = 48,

        [Description("64 x 64")]
        Size64x64 = 64,

        [Description("80 x 80")]
        Size80x80 = 80,

        [Description("96 x 96")]
        Size96x96 = 96,

        [Description("128 x 128")]
        Size128x128 = 128,

        [Description("256 x 256")]
        Size256x256 = 256,

        [Description("512 x 512")]
        Size512x512 = 512,

        // The same sizes under the names other generations of the image lists use (aliases of the values above).
        Size16 = 16, Size20 = 20, Size24 = 24, Size32 = 32, Size48 = 48, Size64 = 64, Size80 = 80, Size96 = 96, Size128 = 128, Size256 = 256,
        S16x16 = 16, S20x20 = 20, S24x24 = 24, S32x32 = 32, S48x48 = 48, S64x64 = 64, S128x128 = 128,
        _16x16 = 16, _20x20 = 20, _24x24 = 24, _32x32 = 32, _48x48 = 48, _64x64 = 64, _80x80 = 80, _96x96 = 96, _128x128 = 128, _256x256 = 256,
        X16 = 16, X20 = 20, X24 = 24, X32 = 32, X48 = 48, X64 = 64, X128 = 128,
        x16 = 16, x20 = 20, x24 = 24, x32 = 32, x48 = 48, x64 = 64, x80 = 80, x96 = 96, x128 = 128, x256 = 256,
        I16 = 16, I20 = 20, I24 = 24, I32 = 32, I48 = 48, I64 = 64, I128 = 128, I256 = 256,
        Icon16 = 16, Icon20 = 20, Icon24 = 24, Icon32 = 32, Icon48 = 48, Icon64 = 64, Icon128 = 128,
        width_64 = 64, width_80 = 80, width_96 = 96, width_128 = 128, width_256 = 256, Px128 = 128, Font32 = 32,
        Small16 = 16, Small20 = 20, Small24 = 24, Medium20 = 20, Medium24 = 24, Medium32 = 32, Large24 = 24, Large48 = 48, Large64 = 64, Large128 = 128,
        ExtraLarge32 = 32, ExtraLarge64 = 64, ExtraLarge128 = 128, Huge48 = 48, Bigger64 = 64, Biggest128 = 128,

        /// <summary>
        /// Custom is 0, so a cast to int gives no usable size; the real size must come from
        /// elsewhere.
        /// </summary>
        [Description("Custom size")]
        Custom = 0
    }
}
