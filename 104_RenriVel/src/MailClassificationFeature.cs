using System;
using RenriVel.Accounts;
using RenriVel.Filters;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// Whether mails are classified (the classification tabs) and may be reclassified by hand:
    /// the brand must have classification, the licence must not disable it, and the user must have
    /// the classification tabs on. The mail filters classify only while it is enabled.
    /// </summary>
    public class MailClassificationFeature
    {
        private const string ShowMailClassificationTabsKey = "ShowMailClassificationTabs";

        private readonly global::RenriVel.Settings.Settings settings;
        private readonly MailFilterManager mailFilterManager;
        private bool enabled;

        public MailClassificationFeature(global::RenriVel.Settings.Settings settings, MailFilterManager mailFilterManager)
        {
            this.settings = settings;
            this.mailFilterManager = mailFilterManager;
            this.enabled = ComputeEnabled();
            this.mailFilterManager.MailClassificationFeatureEnabled = this.enabled;
            this.settings.ValueStored += Settings_ValueStored;
        }

        /// <summary>
        /// Raised when <see cref="Enabled"/> changed.
        /// </summary>
        public event EventHandler EnabledChanged;

        public bool Enabled => this.enabled;

        public bool ReclassificationEnabled => this.enabled && !(Restriction?.ReclassificationDisabled ?? false);

        /// <summary>
        /// Reclassifying a mail of the account also tells its server, so the account must be
        /// online unless the caller does not need the server.
        /// </summary>
        public bool ReclassificationEnabledForAccount(IAccount account, bool evenOffline)
        {
            return ReclassificationEnabled && account != null && (evenOffline || account.IsOnline);
        }

        private static ClassificationRestriction Restriction => Program.LicensingManager?.GetClassificationRestriction();

        private bool ComputeEnabled()
        {
            return BrandingUtils.Features.HasFlag(ApplicationFeatures.Classification)
                && !(Restriction?.ClassificationDisabled ?? false)
                && this.settings.ShowMailClassificationTabs;
        }

        /// <summary>
        /// Takes a change of the setting or of the licence into account.
        /// </summary>
        public void Update()
        {
            bool newValue = ComputeEnabled();
            if (newValue != this.enabled)
            {
                this.enabled = newValue;
                this.mailFilterManager.MailClassificationFeatureEnabled = newValue;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Settings_ValueStored(object sender, global::RenriVel.Storage.Data.KeyValueStore.ValueStoredEventArgs e)
        {
            if (e.Key == ShowMailClassificationTabsKey)
            {
                Update();
            }
        }
    }
}
