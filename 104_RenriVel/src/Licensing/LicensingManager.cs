using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using RenriVel.Common.UI;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.Licensing
{
    /// <summary>
    /// What the licence lets the program do: it holds the licence source of the brand and the
    /// restrictions of the licence and of the user's own settings, applies them to the account
    /// manager, and answers whether a feature is restricted. It never lifts a restriction itself;
    /// only the source does, from a licence that verifies.
    /// </summary>
    public class LicensingManager
    {
        /// <summary>
        /// Separates the old part of the hardware id from the newer one.
        /// </summary>
        private const char HwGuidSeparator = ':';

        private static string? hwGuid;

        private readonly object restrictionsLock = new object();
        private List<Restriction> appliedRestrictions = new List<Restriction>();

        public LicensingManager()
        {
            Instance = this;
        }

        /// <summary>
        /// The manager the program runs with (the last one made).
        /// </summary>
        public static LicensingManager Instance { get; private set; }

        /// <summary>
        /// The licence source; set once when the program starts.
        /// </summary>
        public ILicenseSource Source { get; set; }

        /// <summary>
        /// Raised after the restrictions were applied anew.
        /// </summary>
        public event EventHandler Reset;

        /// <summary>
        /// The control that licensing dialogs are shown on and invoked through (the UI thread).
        /// </summary>
        public Control InvokeControl => Marshalling.InvokeForm;

        /// <summary>
        /// The id of this computer that a licence is bound to: the old id (from the machine name)
        /// and, after a separator, a hash of the hardware.
        /// </summary>
        public static string HwGuid => hwGuid ??= ComputeHwGuid();

        /// <summary>
        /// True when the id has the old form only, without the hardware part.
        /// </summary>
        public static bool IsJustHwGuidOld(string guid)
        {
            return !string.IsNullOrEmpty(guid) && guid.IndexOf(HwGuidSeparator) < 0;
        }

        /// <summary>
        /// The old part of an id of either form.
        /// </summary>
        public static string GetHwGuidOld(string guid)
        {
            if (string.IsNullOrEmpty(guid))
            {
                return string.Empty;
            }

            int separator = guid.IndexOf(HwGuidSeparator);
            return separator < 0 ? guid : guid.Substring(0, separator);
        }

        private static string ComputeHwGuid()
        {
            string old = HashToGuid(Environment.MachineName.ToUpperInvariant()).ToString();
            string hardware = string.Join("|", Environment.MachineName.ToUpperInvariant(), Environment.ProcessorCount,
                Environment.Is64BitOperatingSystem, GetBoardSerial());
            return old + HwGuidSeparator + HashToGuid(hardware).ToString("N");
        }

        private static Guid HashToGuid(string text)
        {
            using var md5 = MD5.Create();
            return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        /// <summary>
        /// The serial number of the main board where the system tells it; empty otherwise.
        /// </summary>
        private static string GetBoardSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
                foreach (var board in searcher.Get())
                {
                    return board["SerialNumber"]?.ToString()?.Trim() ?? string.Empty;
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs the method with the arguments on the UI thread, without waiting.
        /// </summary>
        public void LicensingInvoke(Delegate method, params object[] args)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, method, args);
        }

        /// <summary>
        /// The restrictions in force: those of the licence and those of the user's settings.
        /// </summary>
        public IEnumerable<Restriction> Restrictions
        {
            get
            {
                var fromLicense = Source?.Restrictions ?? Enumerable.Empty<Restriction>();
                return fromLicense.Concat(GetCustomUserRestrictions());
            }
        }

        private IEnumerable<Restriction> GetCustomUserRestrictions()
        {
            string xml = Program.Settings?.RestrictionsCustomUserInfo;
            return string.IsNullOrEmpty(xml)
                ? Enumerable.Empty<Restriction>()
                : ParseRestrictionsXml(xml, RestrictionSource.CustomUserSettings);
        }

        /// <summary>
        /// Whether the licence restricts the feature; when it does and a promotion is wanted, the
        /// source tells the user.
        /// </summary>
        public bool IsFeatureRestricted(IWin32Window owner, FeatureRestriction.RestrictedFeature feature, bool showPromoDialog = true)
        {
            bool restricted = Restrictions.OfType<FeatureRestriction>().Any(r => (r.AllRestrictedFeatures & feature) != 0);
            if (restricted && showPromoDialog)
            {
                Source?.ShowRestrictedFeatureMessage(owner, feature);
            }

            return restricted;
        }

        /// <summary>
        /// Translation is offered where the brand has it.
        /// </summary>
        public bool CanOfferTranslate()
        {
            return BrandingUtils.Features.HasFlag(ApplicationFeatures.TranslationsSupport);
        }

        public ClassificationRestriction? GetClassificationRestriction()
        {
            return Restrictions.OfType<ClassificationRestriction>().FirstOrDefault();
        }

        /// <summary>
        /// Takes the applied restrictions off the account manager, applies the ones in force now
        /// and tells the listeners.
        /// </summary>
        public void ResetRestrictions()
        {
            var accountManager = Program.AccountManager;
            lock (this.restrictionsLock)
            {
                foreach (var restriction in this.appliedRestrictions)
                {
                    Unregister(restriction, accountManager);
                }

                this.appliedRestrictions = Restrictions.ToList();
                foreach (var restriction in this.appliedRestrictions)
                {
                    Register(restriction, accountManager);
                }
            }

            Reset?.Invoke(this, EventArgs.Empty);
        }

        private static void Register(Restriction restriction, Accounts.AccountManager accountManager)
        {
            switch (restriction)
            {
                case AccountCountRestriction r:
                    r.Register(accountManager);
                    break;
                case ChatRestriction r:
                    r.Register(accountManager);
                    break;
                case CalendarTasksContactsRestriction r:
                    r.Register(accountManager);
                    break;
            }
        }

        private static void Unregister(Restriction restriction, Accounts.AccountManager accountManager)
        {
            switch (restriction)
            {
                case AccountCountRestriction r:
                    r.Unregister(accountManager);
                    break;
                case ChatRestriction r:
                    r.Unregister(accountManager);
                    break;
                case CalendarTasksContactsRestriction r:
                    r.Unregister(accountManager);
                    break;
            }
        }

        /// <summary>
        /// Reads a restrictions element (&lt;restrictions&gt; with one child per restriction, named
        /// after its kind); kinds it does not know are skipped.
        /// </summary>
        public List<Restriction> ParseRestrictionsXml(string xml, RestrictionSource source)
        {
            var result = new List<Restriction>();
            var document = new XmlDocument();
            document.LoadXml(xml);
            if (document.DocumentElement is null)
            {
                return result;
            }

            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                if (node is not XmlElement element)
                {
                    continue;
                }

                Restriction? restriction = element.LocalName switch
                {
                    nameof(AccountCountRestriction) => new AccountCountRestriction(),
                    nameof(ChatRestriction) => new ChatRestriction(),
                    nameof(CalendarTasksContactsRestriction) => new CalendarTasksContactsRestriction(),
                    nameof(ClassificationRestriction) => new ClassificationRestriction(),
                    nameof(FeatureRestriction) => new FeatureRestriction(),
                    _ => null,
                };

                if (restriction is System.Xml.Serialization.IXmlSerializable serializable)
                {
                    using (var reader = XmlReader.Create(new System.IO.StringReader(element.OuterXml)))
                    {
                        reader.MoveToContent();
                        serializable.ReadXml(reader);
                    }

                    restriction.Source = source;
                    result.Add(restriction);
                }
            }

            return result;
        }
    }
}
