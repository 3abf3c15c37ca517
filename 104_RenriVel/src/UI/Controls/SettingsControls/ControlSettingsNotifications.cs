using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.UI.Notifications;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// The notification pages the settings window names besides the mail one: "NotificationsGeneral" (the
/// defaults of every handler that is neither a mail nor a chat one) and "NotificationsChat" (the chat
/// handlers, for all accounts or overridden for one chat account, chosen in the account selector).
/// One row per handler: its name and its basic choices (popup, taskbar icon, sound).
/// </summary>
public class ControlSettingsNotifications : ControlSettingsBase
{
	private readonly ControlNotificationAccountSelector? accountSelector;
	private readonly List<(INotificationHandler Handler, ControlNotificationSettingsBasics Basics)> rows = new();
	private readonly Dictionary<INotificationHandler, NotificationSetting> defaultSettings = new();
	private readonly Dictionary<IAccount, Dictionary<INotificationHandler, NotificationSetting>> accountSettings = new();
	private IAccount? shownAccount;

	/// <param name="accountType">The accounts whose settings the page can override; null for the defaults only.</param>
	public ControlSettingsNotifications(ControlNotificationAccountSelector.AccountSelectorType? accountType)
	{
		var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 1 };
		table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

		if (accountType is { } type)
		{
			accountSelector = new ControlNotificationAccountSelector { Name = "accountSelector", Dock = DockStyle.Top };
			if (!UIUtils.DesignMode)
				accountSelector.AccountType = type;
			accountSelector.SelectedAccountChanged += (s, account) => Show(account);
			table.Controls.Add(accountSelector);
		}

		IEnumerable<INotificationHandler> handlers = accountType == ControlNotificationAccountSelector.AccountSelectorType.Chat
			? NotificationUtils.GetChatNotificationHandlersForSettings()
			: Notifier.Instance.NotificationHandlers.Except(NotificationUtils.GetMailNotificationHandlersForSettings())
				.Except(NotificationUtils.GetChatNotificationHandlersForSettings())
				.Where(h => h is not IMParticularStatusNotificationHandler);

		foreach (var handler in handlers)
		{
			var label = new Label { Text = handler.DisplayName, AutoSize = true, Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold), Margin = new Padding(3, 9, 3, 3) };
			var basics = new ControlNotificationSettingsBasics { Name = "notificationBasics" + handler.SettingsName, Dock = DockStyle.Top };
			basics.SetIconAndPopupVisibility(handler);
			table.Controls.Add(label);
			table.Controls.Add(basics);
			rows.Add((handler, basics));
		}

		Controls.Add(table);
		AutoSize = true;
		AutoSizeMode = AutoSizeMode.GrowAndShrink;
	}

	public override void LoadSettings()
	{
		foreach (var (handler, _) in rows)
			defaultSettings[handler] = NotificationSettingsControlUtils.GetDefaultNotificationSettings(handler);
		shownAccount = accountSelector?.SelectedAccount;
		Fill(shownAccount);
	}

	public override void SaveSettingsInternal()
	{
		Store();
		foreach (var (handler, _) in rows)
		{
			NotificationSettingsControlUtils.NormalizeNotificationSetting(defaultSettings[handler]);
			NotificationSettingsControlUtils.SaveDefaultNotificationSettings(handler, defaultSettings[handler]);
		}

		// Only the accounts opened in the selector were changed.
		foreach (var (account, settings) in accountSettings)
		{
			foreach (var (handler, setting) in settings)
			{
				NotificationSettingsControlUtils.NormalizeNotificationSetting(setting);
				NotificationSettingsControlUtils.GetAccountNotificationSettings(handler, account).UpdateFrom(setting);
			}
		}
	}

	/// <summary>Keeps what the rows show for the account shown, then shows the other account's.</summary>
	private void Show(IAccount? account)
	{
		Store();
		shownAccount = account;
		Fill(account);
	}

	private Dictionary<INotificationHandler, NotificationSetting> GetSettings(IAccount? account)
	{
		if (account is null)
			return defaultSettings;

		if (!accountSettings.TryGetValue(account, out var settings))
		{
			settings = rows.Where(r => r.Handler.IsCompatibleAccount(account))
				.ToDictionary(r => r.Handler, r => new NotificationSetting(NotificationSettingsControlUtils.GetAccountNotificationSettings(r.Handler, account)));
			accountSettings[account] = settings;
		}

		return settings;
	}

	private void Fill(IAccount? account)
	{
		var settings = GetSettings(account);
		foreach (var (handler, basics) in rows)
		{
			basics.Enabled = settings.ContainsKey(handler);
			if (settings.TryGetValue(handler, out var setting))
				NotificationSettingsControlUtils.FillNotificationSettingsControl(basics, setting, account is null ? null : defaultSettings.GetValueOrDefault(handler));
		}
	}

	private void Store()
	{
		var settings = GetSettings(shownAccount);
		foreach (var (handler, basics) in rows)
		{
			if (settings.TryGetValue(handler, out var setting))
				NotificationSettingsControlUtils.UpdateNotificationSettingFromControl(basics, setting);
		}
	}
}
