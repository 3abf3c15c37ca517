namespace NalpeironLicensing
{
    /// <summary>
    /// The product's identifiers and the three authentication values that Init uses to compute
    /// the security offset of the library's results.
    /// </summary>
    public record ShaferSecurityParams
    {
        public int CustomerID { get; init; }

        public int ProductID { get; init; }

        public uint XAuth { get; init; }

        public uint YAuth { get; init; }

        public uint ZAuth { get; init; }
    }
}
