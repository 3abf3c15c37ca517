/*
 * Standard square image sizes for an image list. Each value equals the edge length in pixels, so
 * (int)Size32x32 is 32, and the Description attributes hold the display text.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace RenriVel.Common.UI.ImageList
{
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

        /// <summary>
        /// Custom is zero, so it is the default value of an uninitialised ImageListSize.
        /// </summary>
        [Description("Custom size")]
        Custom = 0
    }
}
