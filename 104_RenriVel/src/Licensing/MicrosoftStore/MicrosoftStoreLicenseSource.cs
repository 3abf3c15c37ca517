/*
 * Keeps the license state for Microsoft Store builds and stores it as JSON in
 * Settings.MicrosoftStoreLicense, encrypted through the master password manager. Validation asks
 * MicrosoftStoreAPI for the active and subscription flags, and LicenseRetrieved applies them. It
 * forces accounts offline when there is no license and picks the restriction set from the
 * subscription flag. That set may then be replaced by verified licensing data from the update
 * server. When the restrictions change it cycles the accounts offline and back, and it then shows
 * the subscription advert, saves the license and raises OnLicenseUpdate. The restriction dialogs
 * offer a purchase, and a successful purchase runs LicenseRetrieved again with both flags true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Licensing.Restrictions;
using RenriVel.Security;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.Updates;
using RenriVel.Utils;

namespace RenriVel.Licensing.MicrosoftStore;

[SupportedOSPlatform("windows10.0.14393.0")]
public class MicrosoftStoreLicenseSource : ILicenseSource, IDisposable, IAIErrorDialogInteraction
{
	private readonly IForcedOfflineController accountManager;
	private readonly LicensingManager licensingManager;
	private readonly IMasterPasswordManager masterPasswordManager;

	public LicenseInfo license { get; private set; }

	public IEnumerable<Restriction> Restrictions => license.Restrictions;

	public event EventHandler<LicenseChangesEventArgs> OnLicenseUpdate;

	/// <summary>
	/// The subscription re-encrypts the stored license under a changed master password. Any load
	/// failure, such as unreadable JSON, leaves the default license, so license is set once the
	/// constructor returns.
	/// </summary>
	public MicrosoftStoreLicenseSource(LicensingManager licensingManager, IForcedOfflineController accountManager, IMasterPasswordManager masterPasswordManager)
	{
		this.licensingManager = licensingManager;
		this.accountManager = accountManager;
		this.masterPasswordManager = masterPasswordManager;
		this.masterPasswordManager.MasterPasswordChanged += MasterPasswordManager_MasterPasswordChanged;
		try
		{
			LoadLicense();
		}
		catch
		{
			license = LicenseInfo.GetDefaultLicense();
		}
	}

	private void MasterPasswordManager_MasterPasswordChanged(MasterPasswordChangedEventArgs args)
	{
		StoreCurrentLicense();
	}

	/// <summary>
	/// Falls back to LicenceSettingsKey when the store setting is empty. A null result from Decrypt
	/// gives the default license.
	/// </summary>
	private void LoadLicense()
	{
		string text = RenriVel.Program.Settings.MicrosoftStoreLicense;
		if (string.IsNullOrEmpty(text))
		{
			text = RenriVel.Program.Settings.LicenceSettingsKey;
		}
		string arg = masterPasswordManager.Decrypt(text);
		if (arg != null)
		{
			license = JsonSerializer.Deserialize<LicenseInfo>(arg, jsonOptions);
		}
		else
		{
			license = LicenseInfo.GetDefaultLicense();
		}
	}

	private void ShowTBoxAdvertisement()
	{
		Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
		{
            // The advert needs an inactive subscription and one of two cases. In the first, free
            // use hasn't been confirmed, the subscription was lost at least 25 days ago, and the
            // advert wasn't shown today (a different day of the month, or more than a day ago). In
            // the second, free use was confirmed at least 5 days ago and the advert hasn't been
            // shown since. Example: confirmed 6 days ago and last shown before then gives a
            // showing, after which BoxLastShown is later than the confirmation and the advert
            // isn't repeated.
            if (!license.IsSubscriptionActive && ((!license.ConfirmedFreeVersion.HasValue && (DateTime.Now - license.LostSubscription).Days >= 25 && (license.BoxLastShown.Day != DateTime.Now.Day || (DateTime.Now - license.BoxLastShown).Days > 1)) || (license.ConfirmedFreeVersion.HasValue && (DateTime.Now - license.ConfirmedFreeVersion.Value).Days >= 5 && license.BoxLastShown <= license.ConfirmedFreeVersion.Value)))
			{
				license.BoxLastShown = DateTime.Now;
				FormLicensesInfo.ShowBuyMicrosoftStoreSubscription(UIUtils.FindTopLevelForm());
			}
		});
	}

	public void Dispose()
	{
	}

	/// <summary>
	/// Returns the first restriction assignable to the type, or null.
	/// </summary>
	public TRestrictionType GetRestriction<TRestrictionType>() where TRestrictionType : Restriction
	{
		foreach (Restriction restriction in Restrictions)
		{
			if (restriction is TRestrictionType result)
			{
				return result;
			}
		}
		return null;
	}

	/// <summary>
	/// This only ever sets forced offline and never clears it.
	/// </summary>
	public void SetInitialOnlineState()
	{
		if (!license.IsActive)
		{
			accountManager.ForcedOffline = true;
		}
	}

	public void ShowLicenseForm()
	{
		UIUtils.OpenUrl("https://account.microsoft.com/services");
	}

	public void Validate(CancellationToken cancellationToken)
	{
		// Blocks on the async store query. ConfigureAwait(false) lets its continuation run without
		// the caller's synchronization context.
		var (isActive, isSubscriptionActive) = MicrosoftStoreAPI.GetMicrosoftStoreLicenseAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter().GetResult();
		LicenseRetrieved(isActive, isSubscriptionActive, cancellationToken);
	}

	public async Task ValidateAndCallUpdateRequestAsync()
	{
		var (isActive, isSubscriptionActive) = await MicrosoftStoreAPI.GetMicrosoftStoreLicenseAsync(CancellationToken.None);
		LicenseRetrieved(isActive, isSubscriptionActive, CancellationToken.None);
		UpdateManager.Instance.CheckAsync(false, false, UpdateReason.LicenseChange);
	}

	private void LicenseRetrieved(bool isActive, bool isSubscriptionActive, CancellationToken cancellationToken)
	{
		cancellationToken.ThrowIfCancellationRequested();
		// The previous subscription flag and restriction list are captured before they are
		// overwritten, so that subscription loss and restriction changes can be detected further
		// down.
		bool isSubscriptionActive2 = license.IsSubscriptionActive;
		List<Restriction> restrictions = license.Restrictions;
		license.IsActive = isActive;
		license.IsSubscriptionActive = isSubscriptionActive;
		if (!license.IsActive)
		{
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
			{
				RenriVel.Program.LongOperationService.InitOperation(RenriVel.Resources.UI.Forms.GoingOffline, delegate ()
				{
					accountManager.ForcedOffline = true;
				});
				Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), string.Format(RenriVel.Resources.Licensing_base.zaltaVikTaskDialogNoLicenseMoreInformationWithBrandName, BrandingUtils.BrandFullName), BrandingUtils.BrandFullName, MessageBoxButtons.OK);
			});
		}
		// An active subscription clears all restrictions, and otherwise the fixed non-subscription
		// set applies.
		if (license.IsSubscriptionActive)
		{
			license.Restrictions = new List<Restriction>();
		}
		else if (!license.IsSubscriptionActive)
		{
			license.Restrictions = LicenseInfo.NonSubscriptionRestrictions;
		}
		// Only a change from subscribed to unsubscribed stamps LostSubscription and clears the
		// free-version confirmation, which restarts the 25-day advert rule.
		if (isSubscriptionActive2 && !license.IsSubscriptionActive)
		{
			license.LostSubscription = DateTime.Now;
			license.ConfirmedFreeVersion = null;
		}
		// Waits, with cancellation, for a pending update check. Restrictions from licensing data
		// are applied only when the server was reached, and they may replace the set chosen above.
		if (UpdateManager.Instance.UpdateCheckPending)
		{
			UpdateManager.Instance.UpdateFinishedEvent.WaitOne(cancellationToken);
			if (UpdateManager.Instance.UpdateServerReached)
			{
				ProcessLicenseRestrictions();
			}
		}
		if (RestrictionsChanged(restrictions, license.Restrictions))
		{
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
			{
				// This holds the ForcedOffline value from before the reset, and it is restored
				// afterwards. Example: false becomes true during the reset and then false again.
				bool wasOnline = accountManager.ForcedOffline;
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.GoingOffline, delegate ()
				{
					accountManager.ForcedOffline = true;
				});
				licensingManager.ResetRestrictions();
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.GoingOnline, delegate ()
				{
					accountManager.ForcedOffline = wasOnline;
				});
			});
		}
		ShowTBoxAdvertisement();
		StoreCurrentLicense();
		this.OnLicenseUpdate?.Invoke(this, new LicenseChangesEventArgs(this));
	}

	/// <summary>
	/// Compares the lists by their JSON form with the restriction converter, so separate lists with
	/// equal content count as unchanged.
	/// </summary>
	private bool RestrictionsChanged(List<Restriction> oldRestrictions, List<Restriction> newRestrictions)
	{
		string text = JsonSerializer.Serialize(oldRestrictions, jsonOptions);
		string text2 = JsonSerializer.Serialize(newRestrictions, jsonOptions);
		return text != text2;
	}

	private void ProcessLicenseRestrictions()
	{
		try
		{
			// Restrictions are taken only from data that decodes and verifies and has exactly one
			// restrictions element, and only when the parsed list isn't empty. Any exception keeps
			// the current list.
			if (LicenseVerificationService.TryDecodeAndVerifyLicense(UpdateManager.Instance.LicensingData, out var licenseLicenseData))
			{
				System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
				xmlDocument.LoadXml(licenseLicenseData);
				System.Xml.XmlNodeList elementsByTagName = xmlDocument.GetElementsByTagName("restrictions");
				if (elementsByTagName.Count == 1)
				{
					List<Restriction> list = licensingManager.ParseRestrictionsXml(elementsByTagName[0].OuterXml, RestrictionSource.License);
					if (list.Count > 0)
					{
						license.Restrictions = list;
					}
				}
			}
		}
		catch
		{
		}
	}

	private void StoreCurrentLicense()
	{
		string arg = JsonSerializer.Serialize(license, jsonOptions);
		string text = masterPasswordManager.Encrypt(arg);
		// A null encryption result is stored as an empty string, which LoadLicense treats as
		// missing and replaces with LicenceSettingsKey.
		RenriVel.Program.Settings.MicrosoftStoreLicense = text ?? string.Empty;
	}

	public void PurchaseSubscription()
	{
		Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
		{
			// Blocks the UI-thread delegate until the purchase completes. If the purchase doesn't
			// succeed, the license is left as it is.
			if (MicrosoftStoreAPI.PurchaseSubscriptionAsync().ConfigureAwait(continueOnCapturedContext: false).GetAwaiter()
				.GetResult())
			{
				LicenseRetrieved(isActive: true, isSubscriptionActive: true, CancellationToken.None);
				UpdateManager.Instance.CheckAsync(false, false, UpdateReason.LicenseChange);
			}
		});
	}

	public void ConfirmFreeVersion()
	{
		// Stamping the confirmation switches the advert to its 5-day rule, and the value is saved
		// right away.
		license.ConfirmedFreeVersion = DateTime.Now;
		StoreCurrentLicense();
	}

	public void ShowRestrictedFeatureMessage(IWin32Window owner, FeatureRestriction.RestrictedFeature feature)
	{
		Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
		{
			Common.UI.TaskDialog.TaskDialog taskDialog = new Common.UI.TaskDialog.TaskDialog
			{
				WindowTitle = RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
				MainInstruction = string.Format(RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedDescriptionLineWithFeature, zaltaVikLicenseSource.GetFeatureText(feature)),
				Content = RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedMoreInformation,
				MainIcon = MessageBoxIcon.Warning,
				CustomMainIconList = zaltaVikLicenseSource.GetCustomIconForRestrictedFeature(feature),
                Buttons =
                [
					new(100, RenriVel.Resources.Licensing_base.zaltaVikBuyMSStoreSubscription),
					new(101, RenriVel.Common.UI.Resources.TaskDialog.CloSe)
				]
            };
            // Button id 100 is the buy button and starts the purchase flow. Without an owner, the
            // top-level form is used.
            if (taskDialog.Show(owner ?? UIUtils.FindTopLevelForm()) == 100)
			{
				PurchaseSubscription();
			}
		});
	}

	public void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount)
	{
		Common.UI.TaskDialog.TaskDialog taskDialog = new Common.UI.TaskDialog.TaskDialog
		{
			WindowTitle = RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
			MainInstruction = RenriVel.Resources.Licensing_base.zaltaVikTaskDialogAccountCountRestrictionDescriptionLine,
			Content = string.Format(RenriVel.Resources.Licensing_base.zaltaVikTaskDialogAddAccountCountRestrictionMoreInformationWithBrandNameAndCount, BrandingUtils.BrandFullName, accountCount),
			MainIcon = MessageBoxIcon.Warning,
            Buttons =
            [
				new(100, RenriVel.Resources.Licensing_base.zaltaVikBuyMSStoreSubscription),
				new(101, RenriVel.Resources.UI.Forms.Close)
			]
        };
        // Unlike the feature message, this dialog runs on the calling thread without marshalling.
        if (taskDialog.Show(owner ?? UIUtils.FindTopLevelForm()) == 100)
		{
			PurchaseSubscription();
		}
	}

	public void RequestTrial()
	{
	}

	public void ShowAIError(IWin32Window owner, Protocols.AI.AIException exception)
	{
		try
		{
			// AI errors are shown as the AI feature restriction, and any exception from showing it
			// is discarded.
			ShowRestrictedFeatureMessage(owner, FeatureRestriction.RestrictedFeature.AI);
		}
		catch
		{
		}
	}

	public string GetAIErrorMessage(Protocols.AI.AIException exception)
	{
		// The same restriction text is returned whatever the exception.
		return string.Format(RenriVel.Resources.Licensing_base.zaltaVikTaskDialogFeatureRestrictedDescriptionLineWithFeature, zaltaVikLicenseSource.GetFeatureText(FeatureRestriction.RestrictedFeature.AI));
	}

	/// <summary>
	/// Shared by load, store and comparison. The converter lets the Restriction subtypes in the
	/// list round-trip through JSON.
	/// </summary>
	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions
	{
		Converters = { new JsonRestrictionConverter() }
	};
}
