/*
 * An internal bit set of synchronization steps; PerSessionFlag sits at 0x4000, apart from the step
 * bits.
 */
namespace RenriVel.CalDav
{
    using System;

    [Flags]
    internal enum SynchronizeActions : int
    {
        CreateFolder = 0x00000001,
        UploadItems = 0x00000002,
        SynchronizeItems = 0x00000004,
        CopyItems = 0x00000008,
        PerSessionFlag = 0x00004000,
    }
}
