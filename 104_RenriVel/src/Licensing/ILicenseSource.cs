using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.Licensing
{
    /// <summary>
    /// Where the licence of the program comes from (the licensing server of a brand, a store, a
    /// partner server); the <see cref="LicensingManager"/> asks it what the program may do.
    /// </summary>
    public interface ILicenseSource
    {
        /// <summary>
        /// Called before the accounts go online: without a valid licence the accounts stay
        /// forced offline.
        /// </summary>
        void SetInitialOnlineState();

        /// <summary>
        /// Checks the licence with its server in the background; lifts the licence-imposed
        /// offline state only when the licence verifies.
        /// </summary>
        void Validate(CancellationToken cancellationToken);

        IEnumerable<Restriction> Restrictions { get; }

        TRestrictionType GetRestriction<TRestrictionType>() where TRestrictionType : Restriction;

        void ShowRestrictedFeatureMessage(IWin32Window owner, FeatureRestriction.RestrictedFeature feature);

        void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount);

        void RequestTrial();

        void ShowAIError(IWin32Window owner, Protocols.AI.AIException exception);

        string GetAIErrorMessage(Protocols.AI.AIException exception);
    }
}
