/*
 * Builds a settings-export page that offers a checkbox for each kind of data found on the device,
 * then exports the chosen set in one of two ways: as a server upload shown as a QR code, or as a
 * shared XML file. The constructor adds only the checkboxes whose data exists, so several fields
 * can stay null, and every later read of them is null-conditional. Parent checkbox callbacks
 * disable and clear their dependent options, then re-check whether the custom password entries
 * should be enabled. The Export button builds a SettingsExport from the current checkbox states
 * through GetExporter, then branches on the mode fixed at construction.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Markup;
using RenriVel.Filters;
using RenriVel.Filters.UserRules;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.Utils;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.Exporters.Settings;
using Acr.UserDialogs;
using RenriVel.Security;
using Microsoft.Maui.Controls;
using RenriVel.Accounts;
using Microsoft.Maui.ApplicationModel;
using System.Linq;
using RenriVel.Storage.Rule;
using RenriVel.Resources;
using RenriVel.Mobile.UI.Views.Buttons;
using RenriVel.Utils.Threading;
using System.Xml;
using System.Net.Http;
using System.Net;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using QRCodeExport = RenriVel.Resources.UI.QRCodeExport;


namespace RenriVel.Mobile.UI.Settings.Pages;

internal class SettingsExportPage : SettingsSubPage
{
	/// <summary>
	/// Only this field and checkIncludeTags are always assigned. Every other checkbox field stays
	/// null when the constructor found nothing of its kind to offer.
	/// </summary>
	private readonly CheckboxSectionItem checkIncludeSettings;
	private readonly CheckboxSectionItem checkIncludeAccounts;
	private readonly CheckboxSectionItem checkIncludeAccountPasswords;
	private readonly CheckboxSectionItem checkIncludeAccountAvatars;
	private readonly CheckboxSectionItem checkIncludeTags;
	private readonly CheckboxSectionItem checkIncludeCertificates;
	private readonly CheckboxSectionItem checkIncludePrivateKeys;
	private readonly CheckboxSectionItem checkIncludeTemplates;
	private readonly CheckboxSectionItem checkIncludeSignatures;
	private readonly CheckboxSectionItem checkIncludeQuicktexts;
	private readonly CheckboxSectionItem checkIncludeSearchFolders;
	private readonly CheckboxSectionItem checkIncludeBlacklist;
	/// <summary>
	/// Both entries are created only in XML mode, and only when passwords or private keys can be
	/// included. CheckCustomPasswordEnabled returns early while either one is null.
	/// </summary>
	private readonly SettingsEntryEditItem entryPassword;
	private readonly SettingsEntryEditItem entryConfirmPassword;

	public SettingsExportPage(bool useQRCode) :
		base(true)
	{
		// QR mode adds a description and a learn-more link under its title; XML mode only sets the
		// title.
		if (useQRCode)
		{
			Title = QRCodeExport.Settings_Title;

			Children.Add(new LabelEx
			{
				Text = QRCodeExport.Settings_Description
			}.Margins(20, 5));

			Children.Add(new ContentView
			{
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 50,
				Content = new LinkLabel(true)
				{
					Text = RenriVel.Mobile.Resources.UI.Pages.LearnMore,
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				}.Margins(20, 0, 0, 0)
			}.
				NativeTouchEffect(ThemeColors.ItemListSelected).Margins(0, 0, 0, 10).
				TouchEffectOnTapWithDebounce(QRCodeLearnMore));
		}
		else
		{
			Title = RenriVel.Mobile.Resources.UI.Settings.ExportSettingsToXML;
		}

		Children.Add(checkIncludeSettings = new CheckboxSectionItem(QRCodeExport.Settings_IncludeSettingsOption, isChecked: true));

		if (App.AccountManager.Accounts.Any())
		{
			// The callback receives the new checked value v. The password and avatar checkboxes
			// are assigned after this one is created, so the null checks cover a callback firing
			// before they exist and the case where the avatar option is never added.
			Children.Add(checkIncludeAccounts = new CheckboxSectionItem(QRCodeExport.Settings_IncludeAccountsOption, null, true, null, v =>
			{
				if (checkIncludeAccountPasswords is not null)
				{
					checkIncludeAccountPasswords.IsEnabled = v;

					if (!v)
						checkIncludeAccountPasswords.IsChecked = false;
				}

				if (checkIncludeAccountAvatars is not null)
				{
					checkIncludeAccountAvatars.IsEnabled = v;

					if (!v)
						checkIncludeAccountAvatars.IsChecked = false;
				}

				CheckCustomPasswordEnabled();
			}));
			// Shown indented under accounts and checked by default. Toggling it only re-evaluates
			// whether the password entries are enabled.
			Children.Add(
				new CheckboxSectionItem(QRCodeExport.Account_IncludePasswordsOption, null, true, null,
				_ =>
				{
					CheckCustomPasswordEnabled();
				}
				).Assign(out checkIncludeAccountPasswords).
				Paddings(20, 0, 0, 0)
				);

			// The avatar option appears only if at least one account configuration exposes a
			// non-null avatar.
			if (App.AccountManager.Accounts.Any(a => a.Configuration is IAccountConfigurationWithAvatar c && c.Avatar is not null))
			{
				Children.Add(
					new CheckboxSectionItem(QRCodeExport.Account_IncludeAvatarsOption, isChecked: true).Assign(out checkIncludeAccountAvatars).
					Paddings(20, 0, 0, 0)
					);
			}
		}

		Children.Add(checkIncludeTags = new CheckboxSectionItem(QRCodeExport.Settings_IncludeTagsOption));

		if (App.SecurityManager.AllCertificates.Any())
		{
			// This callback returns before the password re-check when no private-key option was
			// added, so it only affects the password entries when private keys are offered.
			Children.Add(checkIncludeCertificates = new CheckboxSectionItem(QRCodeExport.Settings_IncludeCertificatesOption, null, true, null, v =>
			{
				if (checkIncludePrivateKeys is null)
					return;

				checkIncludePrivateKeys.IsEnabled = v;

				if (!v)
					checkIncludePrivateKeys.IsChecked = false;

				CheckCustomPasswordEnabled();
			}));

			if (App.SecurityManager.AllCertificates.Any(c => c.HasPrivateKey))
			{
				// Unlike the other options, private keys start unchecked, so secret key material
				// is left out unless the user opts in.
				Children.Add(
					new CheckboxSectionItem(QRCodeExport.Settings_IncludePrivateKeysOption, null, false, null,
					_ =>
					{
						CheckCustomPasswordEnabled();
					}
					).Assign(out checkIncludePrivateKeys).
					Paddings(20, 0, 0, 0)
					);
			}
		}

		if (App.Templates.Count > 0)
		{
			Children.Add(checkIncludeTemplates = new CheckboxSectionItem(QRCodeExport.Settings_IncludeTemplatesOption, isChecked: true));
		}

		// Only signatures not tied to an account make this option appear.
		if (App.Snippets.Signatures.Any(s => s.Account is null))
		{
			Children.Add(checkIncludeSignatures = new CheckboxSectionItem(QRCodeExport.Settings_IncludeSignaturesOption, isChecked: true));
		}

		if (App.Snippets.QuickTexts.Any())
		{
			Children.Add(checkIncludeQuicktexts = new CheckboxSectionItem(QRCodeExport.Settings_IncludeQuicktextsOption, isChecked: true));
		}

		if (App.AccountManager.GetSearchFolderRoot(ItemType.Email).Subfolders.Any())
		{
			Children.Add(checkIncludeSearchFolders = new CheckboxSectionItem(QRCodeExport.Settings_IncludeSearchFoldersOption, isChecked: true));
		}

		var MFManager = MailFilterManager.Instance;

		// The blacklist option appears only when several conditions all hold. The first rule with
		// sender type, sender scope and list-dependent invocation must be a LocalRule, its
		// ComposeRuleXml must be a string, and that string must deserialize to a UIRule with at
		// least one fromPeopleData entry.
		if ((MFManager.UserRules.GetRules().FirstOrDefault(r => r.Type == RuleType.Sender && r.Scope == RuleScope.Sender && r.Invocation == RuleInvocation.ListDependent) is LocalRule localRule) &&
			localRule.ComposeRuleXml is string uiRuleString &&
			UIRule.Deserialize(uiRuleString) is var uIRule && uIRule.fromPeopleData is { Length: > 0 })
		{
			Children.Add(checkIncludeBlacklist = new CheckboxSectionItem(QRCodeExport.Settings_IncludeBlacklistOption, isChecked: true));
		}

		if (!useQRCode)
		{
			// The password prompt and entries are added only if an option that carries secrets
			// exists on the page.
			if (checkIncludeAccountPasswords is not null || checkIncludePrivateKeys is not null)
			{
				Children.Add(
					new LabelEx() { Text = RenriVel.Mobile.Resources.UI.Settings.ExportDoYouWantToEncryptWithCustomPassword }.
					Margins(20, 15, 20, 5));

				Children.Add(
					new SettingsEntryEditItem(
						RenriVel.Mobile.Resources.UI.Settings.Password)
					{
						IsPassword = true
					}.Assign(out entryPassword)
				);

				Children.Add(
					new SettingsEntryEditItem(
						RenriVel.Mobile.Resources.UI.Settings.ConfirmPassword)
					{
						IsPassword = true
					}.Assign(out entryConfirmPassword)
				);
			}
		}

		Children.Add(
			new ButtonWithMinWidth { Text = RenriVel.Mobile.Resources.UI.Settings.Export, MinWidth = 250 }.
			SetByThemeColor(Button.TextColorProperty, ThemeColors.PrimaryText).
			SetByThemeColor(BackgroundColorProperty, ThemeColors.Primary).
			Margins(0, 10, 0, 15).
			TouchEffectOnTapWithDebounce(async () =>
				{
					var exporter = GetExporter();

					if (useQRCode)
					{
						// In QR mode no custom password applies. Stored passwords use the Platform
						// form when included and Placeholder otherwise, and refresh tokens follow
						// the same checkbox.
						exporter.IncludePassword = checkIncludeAccountPasswords?.IsChecked == true ? PasswordExport.Platform : PasswordExport.Placeholder;
						exporter.IncludeOAuthRefreshToken = checkIncludeAccountPasswords?.IsChecked == true;

						// The loading dialog's cancel action cancels this source, whose token is
						// passed to the upload.
						var cts = new CancellationTokenSource();

						using (UserDialogs.Instance.Loading(RenriVel.Mobile.Resources.UI.Settings.Exporting, () => cts.CancelSafely()))
						{
							try
							{
								using var client = App.InteractionController.CreateHttpClient(includeBearerToken: false, configureHandler: false);

								// The upload returns a result id plus a key and an IV. The escaped
								// id is formatted into the transfer URL, and the format version,
								// key and IV are added as query values.
								var (resultId, key, iv) =
									await exporter.ExportToDravaNorAsync(client,
										BrandingUtils.QRCodeExportApiUrl, BrandingUtils.ShortBrandName, BrandingUtils.ShortVersion, App.PlatformUtils.GetDeviceIdentifier(), cts.Token);

								var url = UIUtils.AddStandardUrlQuery(
									string.Format(BrandingUtils.QRCodeExportTransferUrl, Uri.EscapeDataString(resultId)),
									("v", RenriVel.Settings.Transformation.CurrentFormatVersion.ToString()),
									("key", key),
									("iv", iv));

								// A failure to open the QR page is shown as an alert here,
								// separately from upload errors.
								try
								{
									var qrExport = new QRExportPage(url.AbsoluteUri);

									await Navigation.PushAsync(qrExport);
								}
								catch (Exception ex)
								{
									await UserDialogs.Instance.AlertAsync(ex.Message, UI_base.ErrorTitle);
								}
							}
							catch (OperationCanceledException) when (cts.IsCancellationRequested)
							{
								return;
							}
							catch (HttpRequestException ex)
							{
								// An HTTP 413 response gets a dedicated payload-too-large message;
								// other HTTP errors show the exception text.
								if (ex.StatusCode == HttpStatusCode.RequestEntityTooLarge)
									await UserDialogs.Instance.AlertAsync(QRCodeExport.ExportedPayloadTooLargeMessage, UI_base.ErrorTitle);
								else
									await UserDialogs.Instance.AlertAsync(ex.Message, UI_base.ErrorTitle);

								return;
							}
							catch (Exception ex)
							{
								await UserDialogs.Instance.AlertAsync(ex.Message, UI_base.ErrorTitle);

								return;
							}
						}
					}
					else
					{
						// In XML mode a custom password is used only when passwords or private
						// keys are checked.
						if (checkIncludeAccountPasswords?.IsChecked == true ||
							checkIncludePrivateKeys?.IsChecked == true)
						{
							// Missing entries read as empty strings, so the match check still
							// works when the entries were never created.
							var password = entryPassword?.Value ?? string.Empty;
							var confirmPassword = entryConfirmPassword?.Value ?? string.Empty;

							if (password != confirmPassword)
							{
								await UserDialogs.Instance.AlertAsync(RenriVel.Mobile.Resources.UI.Settings.PasswordsDoNotMatch);
								return;
							}

							// A blank password becomes null. For example, both fields left empty
							// give Password null while IncludePassword is still Custom.
							if (string.IsNullOrEmpty(password))
								password = null;

							exporter.IncludePassword = PasswordExport.Custom;
							exporter.IncludeOAuthRefreshToken = true;
							exporter.Password = password;
						}
						else
						{
							exporter.IncludePassword = PasswordExport.Placeholder;
						}

						try
						{
							// The exporter writes XML into the stream that the share call
							// provides. The using declaration disposes the writer, flushing its
							// output before the callback returns. The page closes only after a
							// successful share.
							await App.PlatformUtils.ShareFileAsync("settings.xml", "application/xml", false,
								stream =>
								{
									using var xw = XmlWriter.Create(stream, SettingsExport.DefaultXmlWriterSettings);
									exporter.Export(xw);

									return Task.CompletedTask;
								});

							await Navigation.PopModalOrNonmodalAsync();
						}
						catch (Exception ex)
						{
							// On failure the error names settings.xml and the exception message,
							// and the page stays open so the user can retry.
							UserDialogs.Instance.Alert(String.Format(UI_base.ErrorWhenSaving, "settings.xml", ex.Message), null, null);
						}
					}
				})
			);
	}

	/// <summary>
	/// Both entries are enabled when either secret-bearing option is checked. For example,
	/// passwords unchecked and private keys checked still enables them.
	/// </summary>
	void CheckCustomPasswordEnabled()
	{
		if (entryPassword is null || entryConfirmPassword is null)
			return;

		if (checkIncludeAccountPasswords?.IsChecked == true || checkIncludePrivateKeys?.IsChecked == true)
		{
			entryPassword.IsEnabled = true;
			entryConfirmPassword.IsEnabled = true;
		}
		else
		{
			entryPassword.IsEnabled = false;
			entryConfirmPassword.IsEnabled = false;
		}
	}

	async Task QRCodeLearnMore()
	{
		// Opens the QR export information URL in the browser after standard query values are added
		// to it.
		await Browser.OpenAsync(UIUtils.AddStandardUrlQuery(BrandingUtils.QRCodeExportInfoUrl));
	}

	/// <summary>
	/// Maps the current checkbox states onto a new SettingsExport, treating absent checkboxes as
	/// unchecked. Certificates become ExportSet.Public or None. Signatures and templates share one
	/// set that is Public if either is checked, with separate Include flags choosing between them.
	/// Search folders are limited to email.
	/// </summary>
	SettingsExport GetExporter()
	{
		return new SettingsExport()
		{
			ExportSettings = checkIncludeSettings.IsChecked,
			ExportAccounts = checkIncludeAccounts?.IsChecked == true,
			IncludeAvatars = checkIncludeAccountAvatars?.IsChecked == true,
			ExportTags = checkIncludeTags.IsChecked,
			ExportCertificates = checkIncludeCertificates?.IsChecked == true ? ExportSet.Public : ExportSet.None,
			ExportPrivateKeys = checkIncludePrivateKeys?.IsChecked == true,
			ExportSignaturesAndTemplates = (checkIncludeSignatures?.IsChecked == true || checkIncludeTemplates?.IsChecked == true) ? ExportSet.Public : ExportSet.None,
			IncludeSignatures = checkIncludeSignatures?.IsChecked == true,
			IncludeTemplates = checkIncludeTemplates?.IsChecked == true,
			ExportQuickTexts = checkIncludeQuicktexts?.IsChecked == true,
			ExportSearchFolders = checkIncludeSearchFolders?.IsChecked == true,

			SearchFoldersTypes = FolderType.Email,

			ExportBlacklist = checkIncludeBlacklist?.IsChecked == true,
		};
	}
}
