namespace NalpeironLicensing
{
    /// <summary>
    /// How much the Nalpeiron licensing library logs; stored in its parameter files as the number.
    /// </summary>
    public enum NalpeironLogLevel
    {
        None = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Debug = 4,
    }
}
