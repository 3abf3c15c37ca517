using System.Windows.Forms;
using RenriVel.Abstractions.Licensing;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.UI.CommandPalette
{
    /// <summary>
    /// Answers the shared mail operations' licence questions from the program's licensing
    /// manager: a feature is restricted when the licence's feature restriction names it.
    /// </summary>
    public class LicensedFeatureGate : ILicensedFeatureGate
    {
        public bool IsRestricted(LicensedFeature feature)
        {
            return Program.LicensingManager.IsFeatureRestricted(null!, ToRestrictedFeature(feature), showPromoDialog: false);
        }

        public void ShowRestrictedFeatureMessage(object ownerWindow, LicensedFeature feature)
        {
            Program.LicensingManager.IsFeatureRestricted((ownerWindow as IWin32Window)!, ToRestrictedFeature(feature), showPromoDialog: true);
        }

        private static FeatureRestriction.RestrictedFeature ToRestrictedFeature(LicensedFeature feature)
        {
            return feature == LicensedFeature.WatchForReply
                ? FeatureRestriction.RestrictedFeature.WatchForReply
                : FeatureRestriction.RestrictedFeature.Snooze;
        }
    }
}
