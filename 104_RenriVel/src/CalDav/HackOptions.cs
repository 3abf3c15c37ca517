namespace RenriVel.CalDav
{
    using System;

    /// <summary>
    /// Hack options useful for some buggy or unknown/undocumented servers
    /// which require some special treatment
    /// </summary>
    [Flags]
    public enum HackOptions
    {
        /// <summary>
        /// Per-server workarounds. More than one may be set.
        /// </summary>
        NestedCalendars = 0x01,
        NestedAddressbooks = 0x02,
        AvoidSupportedReportSet = 0x04,
        GoDaddy = 0x08,
        NoAddressLookup = 0x10,
        HomesetAsBaseUri = 0x20,
        BrokenBaseUris = 0x40,
    }
}
