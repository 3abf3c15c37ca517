/*
 * Combinable bit flags that tune contact conversion, with one bit per option.
 */
namespace RenriVel.Contact
{
    using System;

    [Flags]
    public enum ContactConvertOptions
    {
        PreserveOptions = 0x01,
        IceWarpGroups = 0x02,
        IceWarpTypes = 0x04,
        ICloudTypes = 0x08
    }
}
