namespace RenriVel.CalDav
{
    using System;

    /// <summary>
    ///     Describes synchronizer behavior for different scenarios.
    /// </summary>
    [Flags]
    public enum SynchronizeFlags : int
    {
        /// <summary>
        /// Bit set, so Deleted | Modified = 0x03 covers both.
        /// </summary>
        Deleted = 0x01,
        Modified = 0x02
    }
}
