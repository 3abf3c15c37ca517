using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Licensing.Restrictions;
using RenriVel.Protocols.AI;
using RenriVel.Remote;
using RenriVel.UI;
using Microsoft.Extensions.DependencyInjection;
using MessageBox = RenriVel.Common.UI.MessageBox;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.Licensing;

/// <summary>
/// The licence source of the zaltaVik brand: a licence activated with a key on the brand's licence
/// server (<see cref="IRemoteCalls"/>), kept signed in the settings, or the demo period. Only a
/// licence that verifies with the server key is used; without one, and once the demo is over, the
/// accounts stay forced offline.
/// </summary>
public class zaltaVikLicenseSource : ILicenseSource, IDisposable, IAIErrorDialogInteraction
{
    private const int DemoDays = 30;

    private readonly LicensingManager licensingManager;
    private readonly IForcedOfflineController accountManager;
    private readonly object licenseLock = new();

    private License? license;
    private List<Subscription> subscriptions = new();
    private List<Restriction> restrictions = new();

    /// <summary>
    /// The outcome of a licence check against the licence or update server.
    /// </summary>
    public class UpdateResult
    {
        public enum ResultState
        {
            Updated,
            Failed,
        }

        public UpdateResult(ResultState result, string error)
        {
            Result = result;
            Error = error;
        }

        public ResultState Result { get; }

        public string Error { get; }
    }

    public zaltaVikLicenseSource(LicensingManager licensingManager, IForcedOfflineController accountManager)
    {
        this.licensingManager = licensingManager;
        this.accountManager = accountManager;

        // The demo period starts with the first run; it is never started again.
        if (Program.Settings.FirstExecution || !Program.Settings.LicensingExists)
        {
            if (!DemoMode)
            {
                DemoModeStart = DateTime.Now;
            }

            Program.Settings.LicensingExists = true;
            Program.Settings.ForceSave();
        }

        LoadLicense();
    }

    /// <summary>
    /// The licence in use, or null when none was activated or the stored one does not verify.
    /// </summary>
    public License? License
    {
        get
        {
            lock (licenseLock)
            {
                return license;
            }
        }
    }

    public List<Subscription> Subscriptions
    {
        get
        {
            lock (licenseLock)
            {
                return subscriptions;
            }
        }
    }

    public bool IsV8Trial => Subscriptions.Any(s => s.Type == SubscriptionType.V8Trial);

    public bool IsV9Trial => Subscriptions.Any(s => s.Type == SubscriptionType.V9Trial);

    /// <summary>
    /// True while no licence was activated since the demo period started.
    /// </summary>
    public bool DemoMode => Program.Settings.LicenseDemoStart != 0L;

    public DateTime DemoModeStart
    {
        get => DateTime.FromBinary(Program.Settings.LicenseDemoStart);
        private set
        {
            Program.Settings.LicenseDemoStart = value.ToBinary();
            Program.Settings.ForceSave();
        }
    }

    public DateTime DemoModeExpiration => DemoModeStart.AddDays(DemoDays);

    private static IRemoteCalls RemoteCalls => Program.ServiceProvider.GetService<IRemoteCalls>();

    private static string ApplicationGuid => LicensingManager.GetHwGuidOld(LicensingManager.HwGuid);

    public void Dispose()
    {
    }

    public void SetInitialOnlineState()
    {
        if ((!DemoMode && License == null) || (DemoMode && DemoModeExpiration < DateTime.Now))
        {
            accountManager.ForcedOffline = true;
        }
    }

    public void Validate(CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        Validate();
    }

    /// <summary>
    /// Fetches the licence of this computer from the licence server and checks it; lifts the
    /// licence-imposed offline state only for a licence that verifies or a running demo.
    /// </summary>
    public virtual void Validate()
    {
        var (result, data) = RemoteCalls.RetrieveLicenseXml(BrandingUtils.BrandName, ApplicationGuid, LicensingManager.HwGuid, Program.Settings.LicenseClientTag);
        if (result == RetrieveLicenseResult.Success && StoreLicense(data.EncryptedLicenseXml))
        {
            Program.Settings.LicenseLastRetrieval = DateTime.UtcNow.ToBinary();
            Program.Settings.ForceSave();
        }

        bool valid = License != null ? !License.Expired : DemoMode && DemoModeExpiration >= DateTime.Now;
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => accountManager.ForcedOffline = !valid);
    }

    /// <summary>
    /// Activates a licence key on the licence server; the licence it answers is used only when it
    /// verifies.
    /// </summary>
    public bool Activate(string activationKey, bool verify, bool showResult)
    {
        var (result, data) = RemoteCalls.ActivateLicenseFromApplication(ApplicationGuid, LicensingManager.HwGuid, activationKey, BrandingUtils.BrandName, BrandingUtils.ShortVersion);
        bool activated = result == LicenseActivationResult.Success && StoreLicense(data.RsaLicense);
        if (activated)
        {
            Program.Settings.LastActivationKey = activationKey;
            Program.Settings.LicenseDemoStart = 0L;
            Program.Settings.ForceSave();
            if (verify)
            {
                Validate();
            }
        }

        if (showResult)
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => MessageBox.Show(
                UIUtils.FindTopLevelForm(),
                activated ? string.Format(Resources.Licensing_base.zaltaVikLicenseActivated, License!.ExpirationDate) : string.Format(Resources.Licensing_base.zaltaVikLicenseActivationFailed, result),
                BrandingUtils.BrandFullName,
                MessageBoxButtons.OK,
                activated ? MessageBoxIcon.Information : MessageBoxIcon.Warning));
        }

        return activated;
    }

    /// <summary>
    /// Releases the licence of this computer on the licence server and drops it here; the accounts
    /// go offline.
    /// </summary>
    public bool Deactivate(bool silent)
    {
        var result = RemoteCalls.DeactivateLicense(BrandingUtils.BrandName, ApplicationGuid, LicensingManager.HwGuid);
        if (result == LicenseDeactivationResult.Success)
        {
            lock (licenseLock)
            {
                license = null;
                subscriptions = new List<Subscription>();
                Program.Settings.LicenseInfo = string.Empty;
                Program.Settings.ForceSave();
            }

            accountManager.ForcedOffline = true;
        }

        if (!silent)
        {
            MessageBox.Show(
                UIUtils.FindTopLevelForm(),
                result == LicenseDeactivationResult.Success ? Resources.Licensing_base.zaltaVikLicenseDeactivated : string.Format(Resources.Licensing_base.zaltaVikLicenseDeactivationFailed, result),
                BrandingUtils.BrandFullName);
        }

        return result == LicenseDeactivationResult.Success;
    }

    public virtual void OpenGetLicenseLink() => UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.UpsellUrl));

    public void ShowLicenseForm()
    {
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
        {
            using var form = new RenriVel.UI.Forms.formLicense(this);
            form.ShowDialog(UIUtils.FindTopLevelForm());
        });
    }

    public IEnumerable<Restriction> Restrictions
    {
        get
        {
            lock (licenseLock)
            {
                return restrictions.ToList();
            }
        }
    }

    public TRestrictionType GetRestriction<TRestrictionType>() where TRestrictionType : Restriction
        => Restrictions.OfType<TRestrictionType>().FirstOrDefault()!;

    public void ShowRestrictedFeatureMessage(IWin32Window owner, FeatureRestriction.RestrictedFeature feature)
    {
        Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
        {
            var taskDialog = new Common.UI.TaskDialog.TaskDialog
            {
                WindowTitle = Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
                MainInstruction = string.Format(Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedDescriptionLineWithFeature, GetFeatureText(feature)),
                Content = Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedMoreInformation,
                MainIcon = MessageBoxIcon.Warning,
                CustomMainIconList = GetCustomIconForRestrictedFeature(feature),
            };
            taskDialog.Show(owner);
        });
    }

    public void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount)
    {
        var taskDialog = new Common.UI.TaskDialog.TaskDialog
        {
            WindowTitle = Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
            MainInstruction = Resources.Licensing_base.zaltaVikTaskDialogAccountCountRestrictionDescriptionLine,
            Content = string.Format(Resources.Licensing_base.zaltaVikTaskDialogAccountCountRestrictionMoreInformationWithBrandNameAndCount, BrandingUtils.BrandFullName, accountCount),
            MainIcon = MessageBoxIcon.Warning,
        };
        taskDialog.Show(owner ?? UIUtils.FindTopLevelForm());
    }

    /// <summary>
    /// Asks the licence server for a free trial of this computer; the program stays unlicensed
    /// when it is refused.
    /// </summary>
    public void RequestTrial()
    {
        if (RemoteCalls.ActivateFreeTrial(BrandingUtils.BrandName, ApplicationGuid, LicensingManager.HwGuid, BrandingUtils.ShortVersion))
        {
            Validate();
        }
    }

    public void ShowAIError(IWin32Window owner, AIException exception) => AIErrorDialogInteraction.ShowAIError(this, owner, exception);

    public string GetAIErrorMessage(AIException exception) => AIErrorDialogInteraction.GetAIErrorMessage(this, exception);

    /// <summary>
    /// The query parameters that tie a purchase page to the activated licence (none without one).
    /// </summary>
    public static (string Name, string Value)[] GetActivatedLicenseAdditionalParameters()
    {
        if (LicensingManager.Instance?.Source is zaltaVikLicenseSource { License: { } license })
        {
            return [("name", license.Name), ("organization", license.Organization), ("hwguid", LicensingManager.HwGuid)];
        }

        return [];
    }

    /// <summary>
    /// Tells that the AI features need a licence that includes them.
    /// </summary>
    public static void ShowAIFeatureRestrictedDialog(IWin32Window owner)
        => LicensingManager.Instance.Source.ShowRestrictedFeatureMessage(owner, FeatureRestriction.RestrictedFeature.AI);

    /// <summary>
    /// The name of a feature for the restriction messages, from its enum name ("SendLater" gives
    /// "Send Later").
    /// </summary>
    public static string GetFeatureText(FeatureRestriction.RestrictedFeature feature)
        => Regex.Replace(feature.ToString(), "(?<=[a-z])(?=[A-Z])", " ");

    /// <summary>
    /// The image of the feature for the restriction dialog, or null to keep the warning icon.
    /// </summary>
    public static ImageList? GetCustomIconForRestrictedFeature(FeatureRestriction.RestrictedFeature feature) => feature switch
    {
        FeatureRestriction.RestrictedFeature.AI => MultiResImageResources.AI,
        FeatureRestriction.RestrictedFeature.AttachmentView => MultiResImageResources.Attachment,
        FeatureRestriction.RestrictedFeature.Snooze => MultiResImageResources.Snooze,
        FeatureRestriction.RestrictedFeature.SendLater => MultiResImageResources.SendLater,
        FeatureRestriction.RestrictedFeature.ThreadView => MultiResImageResources.ThreadView,
        FeatureRestriction.RestrictedFeature.MCP => MultiResImageResources.MCP,
        FeatureRestriction.RestrictedFeature.RulesLibrary => MultiResImageResources.RulesLibrary,
        _ => null,
    };

    /// <summary>
    /// Reads the signed licence kept in the settings; a licence that does not verify is not used.
    /// </summary>
    private void LoadLicense()
    {
        lock (licenseLock)
        {
            license = Decode(Program.Settings.LicenseInfo);
            subscriptions = string.IsNullOrEmpty(Program.Settings.SubscriptionInfo)
                ? new List<Subscription>()
                : Subscription.ParseMultipleFromXml(Program.Settings.SubscriptionInfo);
        }
    }

    /// <summary>
    /// Keeps a licence answered by the server when it verifies and is bound to this computer.
    /// </summary>
    private bool StoreLicense(string signedLicense)
    {
        var newLicense = Decode(signedLicense);
        if (newLicense == null)
        {
            return false;
        }

        lock (licenseLock)
        {
            license = newLicense;
            Program.Settings.LicenseInfo = signedLicense;
            Program.Settings.ForceSave();
        }

        return true;
    }

    private static License? Decode(string signedLicense)
    {
        if (string.IsNullOrEmpty(signedLicense))
        {
            return null;
        }

        var decrypter = new DecryptAndVerify(BrandingUtils.ServerPublicKey, BrandingUtils.ClientPrivateKey);
        try
        {
            return decrypter.DecryptAndVerifyString(signedLicense, out var xml) ? License.ParseFromXml(xml) : null;
        }
        catch (FormatException)
        {
            return null;
        }
        catch (System.Security.Cryptography.CryptographicException)
        {
            return null;
        }
    }
}
