using System;

namespace RenriVel.Licensing.Drameza
{
    /// <summary>
    /// What the licensing library reports about the licence of this computer.
    /// </summary>
    public sealed record DramezaLicense
    {
        public string ComputerId { get; init; }

        public int LicenseStatus { get; init; }

        public uint LicenseType { get; init; }

        public uint ActivationType { get; init; }

        public bool IsTrial { get; init; }

        public bool IsSubscription { get; init; }

        /// <summary>
        /// When the trial or subscription ends; null for a licence without an end.
        /// </summary>
        public DateTime? ExpiresOn { get; init; }

        public int MaxActivations { get; init; }

        public int AvailableActivations { get; init; }
    }
}
