/*
 * Shows and edits the online meeting providers on a settings page. A grid lists the standalone
 * meeting configurations held by Program.OnlineMeetingManager together with accounts whose
 * built-in meeting support is switched on, and an Add drop-down and a Remove button change those
 * sets. ReloadOnlineMeetingProviders is the one rebuild path: it replaces every grid row and
 * rebuilds the Add menu. It runs after each local change, and whenever the manager's configuration
 * collection or the account list changes, through handlers subscribed in OnLoad and unsubscribed
 * in OnHandleDestroyed. Each row is a UIOnlineMeetingProvider that works out its name, user and
 * icon from its configuration when read.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Forms;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.Protocols.OnlineMeeting.GoToMeeting;
using RenriVel.Protocols.OnlineMeeting.KMeet;
using RenriVel.Protocols.OnlineMeeting.Meetn;
using RenriVel.Protocols.OnlineMeeting.MicrosoftTeams;
using RenriVel.Protocols.OnlineMeeting.NextcloudTalk;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.OnlineMeeting.Webex;
using RenriVel.Protocols.OnlineMeeting.Zoom;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls;

public class ControlSettingsOnlineMeetings : ControlSettingsBase
{
	private IContainer? components;

	private TableLayoutPanel tableLayoutMain;

	private SeparatorBox group_OnlineMeeting_Providers;

	private FlowLayoutPanelEx flowLayouPanelOnlineMeetingProvidersButtons;

	private ControlButton controlButton_Add;

	private ToolStripMenuItemEx menuItem_Add_Custom;

	private ControlButton controlButton_Remove;

	private ControlDataGrid dataGrid_OnlineMeeting_Providers;

	/// <summary>
	/// Configurations added from this page, whether through a provider menu entry or the custom
	/// dialog; the set is cleared when the handle is destroyed.
	/// </summary>
	private readonly HashSet<IOnlineMeetingAccountConfiguration> newConfigurations = new HashSet<IOnlineMeetingAccountConfiguration>();

	/// <summary>
	/// Rows bound to the grid. This control owns them, so each row is disposed before the list is
	/// refilled.
	/// </summary>
	private readonly BindableList<UIOnlineMeetingProvider> onlineMeetingProviders = new BindableList<UIOnlineMeetingProvider>();

	/// <summary>
	/// Teams configurations listed here are taken out of the manager's collection when the handle
	/// is destroyed.
	/// </summary>
	private readonly HashSet<MicrosoftTeamsAccountConfiguration> removeOnClose = new HashSet<MicrosoftTeamsAccountConfiguration>();

	public ControlSettingsOnlineMeetings()
	{
		InitializeComponent();
	}

	public override void LoadSettings()
	{
		ReloadOnlineMeetingProviders();
	}

	public override void SaveSettingsInternal()
	{
	}

	public override void Reload()
	{
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// Subscriptions and column setup are skipped in the designer, so design-time hosting never
		// touches Program's managers.
		if (!UIUtils.DesignMode)
		{
			BorderlessForm.EqualizeButtonWidths(controlButton_Add, controlButton_Remove);
			SetOnlineMeetingProvidersColumns();
			// These two subscriptions must be matched by the removals in OnHandleDestroyed, or the
			// shared collections would keep calling into a destroyed control.
			Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged += OnlineMeetingProvidersConfigurations_CollectionChanged;
			Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
		}
	}

	private void Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e)
	{
		// The handler goes through Marshalling.SafeBeginInvoke on this control, so the rebuild
		// runs on the UI thread whatever thread raised the change.
		Marshalling.SafeBeginInvoke(this, (Action)ReloadOnlineMeetingProviders);
	}

	protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
	{
		base.ScaleControl(factor, specified);
		// Rescaling changes the size the Icon getter asks for (24x24 passed through ScaleUtils for
		// this control), so any image a row holds is disposed.
		foreach (UIOnlineMeetingProvider onlineMeetingProvider in onlineMeetingProviders)
		{
			onlineMeetingProvider.ClearIcon();
		}
	}

	protected override void OnBackColorChanged(EventArgs e)
	{
		base.OnBackColorChanged(e);
		Reload();
	}

	private void OnlineMeetingProvidersConfigurations_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IOnlineMeetingAccountConfiguration> e)
	{
		Marshalling.SafeBeginInvoke(this, (Action)ReloadOnlineMeetingProviders);
	}

	private void ReloadOnlineMeetingProviders()
	{
		// The old rows are disposed before Clear so the icon images they hold are released.
		foreach (UIOnlineMeetingProvider onlineMeetingProvider in onlineMeetingProviders)
		{
			onlineMeetingProvider.Dispose();
		}
		onlineMeetingProviders.Clear();
		foreach (IOnlineMeetingAccountConfiguration onlineMeetingProvidersConfiguration in Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations)
		{
			// A Meetn configuration shows its room name in the Username column instead of a
			// credential user name.
			if (onlineMeetingProvidersConfiguration is MeetnAccountConfiguration meetnAccountConfiguration)
			{
				onlineMeetingProviders.Add(new UIOnlineMeetingProvider(onlineMeetingProvidersConfiguration, this, meetnAccountConfiguration.RoomName));
			}
			else
			{
				onlineMeetingProviders.Add(new UIOnlineMeetingProvider(onlineMeetingProvidersConfiguration, this));
			}
		}
		// Then come the accounts that support meetings and have them enabled, with their meeting
		// user name. The query is materialised with ToList before rows are added.
		foreach (IOnlineMeetingProvider item in (from o in Program.AccountManager.AllAccounts.OfType<IOnlineMeetingProvider>()
			where o.SupportsOnlineMeeting && o.OnlineMeetingEnabled
			select o).ToList())
		{
			onlineMeetingProviders.Add(new UIOnlineMeetingProvider(((IAccount)item).Configuration, this, item.OnlineMeetingUsername));
		}
		dataGrid_OnlineMeeting_Providers.SetDataSource(onlineMeetingProviders);
		dataGrid_OnlineMeeting_Providers.SelectFirst();
		// Clearing also drops the designer's Custom entry, which is added back after the loops
		// below.
		controlButton_Add.DropDownItems.Clear();
		foreach (IOnlineMeetingAccountConfiguration newConfiguration in Program.OnlineMeetingManager.GetNewConfigurations())
		{
			// Each menu handler captures its own configuration, so a click acts on the entry that
			// was clicked.
			IOnlineMeetingAccountConfiguration configuration = newConfiguration;
			ToolStripMenuItemEx toolStripMenuItemEx = new ToolStripMenuItemEx(((IAccountConfiguration)configuration).AccountName);
			toolStripMenuItemEx.Click += delegate
			{
				if (configuration is MeetnAccountConfiguration meetnAccountConfiguration2)
				{
					using FormInputBox formInputBox = new FormInputBox(Resources.UI.Forms.SettingsOnlineMeetingsMeetnRoomNameTitle, Resources.UI_base.SettingsOnlineMeetingsMeetnRoomNameDescription);
					if (formInputBox.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(formInputBox.Result))
					{
						return;
					}
					Match match = Regex.Match(formInputBox.Result, "meetn.com\\/(.*)");
					if (match.Success)
					{
						meetnAccountConfiguration2.RoomName = match.Groups[1].Value;
					}
					else
					{
						meetnAccountConfiguration2.RoomName = formInputBox.Result;
					}
				}
				else if (configuration is SmarterMailAccountConfiguration smarterMailAccountConfiguration)
				{
					using FormInputBox formInputBox2 = new FormInputBox(Resources.UI.Forms.SettingsOnlineMeetingsSmarterMailServerTitle, Resources.UI_base.SettingsOnlineMeetingsSmarterMailServerDescription, "https://");
					if (formInputBox2.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(formInputBox2.Result))
					{
						return;
					}
					// Text that is not an absolute URI ends the click silently and adds nothing.
					// When it parses, the raw typed text is what gets stored, not the parsed Uri.
					if (!Uri.TryCreate(formInputBox2.Result, UriKind.Absolute, out var result))
					{
						return;
					}
					smarterMailAccountConfiguration.ServerRoot = formInputBox2.Result;
				}
				else if (configuration is NextCloudTalkAccountConfiguration nextCloudTalkAccountConfiguration)
				{
					using FormInputBox formInputBox3 = new FormInputBox(Resources.UI.Forms.SettingsOnlineMeetingsNextcloudTalkServerTitle, Resources.UI_base.SettingsOnlineMeetingsNextcloudTalkServerDescription, "https://");
					if (formInputBox3.ShowDialog() != DialogResult.OK || string.IsNullOrWhiteSpace(formInputBox3.Result))
					{
						return;
					}
					if (!Uri.TryCreate(formInputBox3.Result, UriKind.Absolute, out var result2))
					{
						return;
					}
					nextCloudTalkAccountConfiguration.ServerRoot = formInputBox3.Result;
				}
				// Each dialog branch above returns early on cancel or bad input, so only a
				// completed entry reaches the add. Adding to the manager's collection also queues
				// a rebuild through its CollectionChanged handler, on top of the direct call
				// below.
				newConfigurations.Add(configuration);
				Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Add(configuration);
				FindForm()?.Restore();
				ReloadOnlineMeetingProviders();
			};
			controlButton_Add.DropDownItems.Add(toolStripMenuItemEx);
		}
		// Accounts that could hold meetings but have them switched off become menu entries.
		// Clicking one turns the feature on, which moves the account into the grid.
		foreach (IOnlineMeetingProvider item2 in (from o in Program.AccountManager.AllAccounts.OfType<IOnlineMeetingProvider>()
			where o.SupportsOnlineMeeting && !o.OnlineMeetingEnabled
			select o).ToList())
		{
			IOnlineMeetingProvider account = item2;
			ToolStripMenuItemEx toolStripMenuItemEx2 = new ToolStripMenuItemEx(account.OnlineMeetingProviderNameWithUsername);
			toolStripMenuItemEx2.Click += delegate
			{
				account.OnlineMeetingEnabled = true;
				ReloadOnlineMeetingProviders();
			};
			controlButton_Add.DropDownItems.Add(toolStripMenuItemEx2);
		}
		// The designer's Custom entry (a provider on a server of one's own) stays last in the rebuilt menu.
		controlButton_Add.DropDownItems.Add(menuItem_Add_Custom);
		controlButton_Add.PerformLayout();
		controlButton_Add.Invalidate();
	}

	private void SetOnlineMeetingProvidersColumns()
	{
		dataGrid_OnlineMeeting_Providers.BeginUpdate();
		dataGrid_OnlineMeeting_Providers.Columns.Clear();
		// The column name "Icon" is the key that dataGrid_OnlineMeeting_Providers_CellNeedImage
		// checks. It has an empty header, and its images come from that event rather than from a
		// binding.
		DataGridColumn dataGridColumn = new DataGridColumn("Icon", string.Empty, 45)
		{
			UseBindingImages = true,
			HorizontalAlign = HorizontalAlignment.Center,
			ContentVerticalAlign = VerticalAlignment.Center
		};
		dataGrid_OnlineMeeting_Providers.Columns.Add(dataGridColumn);
		dataGridColumn = new DataGridColumn(Resources.UI.Forms.SettingsOnlineMeetingsProviderName, 150);
		dataGridColumn.SetBinding((UIOnlineMeetingProvider item) => item.Name);
		dataGrid_OnlineMeeting_Providers.Columns.Add(dataGridColumn);
		dataGridColumn = new DataGridColumn(Resources.UI.Forms.SettingsOnlineMeetingsProviderUsername, 300);
		dataGridColumn.SetBinding((UIOnlineMeetingProvider item) => item.Username);
		dataGrid_OnlineMeeting_Providers.Columns.Add(dataGridColumn);
		dataGrid_OnlineMeeting_Providers.EndUpdate();
	}

	private void dataGrid_OnlineMeeting_Providers_CellNeedImage(object? sender, DataGridCellNeedValueEventArgs e)
	{
		// Only the Icon column gets an image; the other columns read Name and Username through
		// their bindings.
		if (e.Column?.Name == "Icon")
		{
			e.Value = ((UIOnlineMeetingProvider)e.BoundObject).Icon;
		}
	}

	private void controlButton_Add_DropDownOpening(object sender, CancelEventArgs e)
	{
		// With an empty menu, opening the drop-down goes straight to the custom-provider dialog
		// instead of showing nothing.
		if (controlButton_Add.DropDownItems.Count == 0)
		{
			menuItem_Add_Custom_Click(sender, e);
		}
	}

	private void menuItem_Add_Custom_Click(object? sender, EventArgs e)
	{
		using FormAddCloudStorageProvider formAddCloudStorageProvider = new FormAddCloudStorageProvider();
		// Of the providers the form offers, Nextcloud (index 2) holds meetings: its Talk on the
		// server typed.
		if (formAddCloudStorageProvider.ShowDialog() != DialogResult.OK || formAddCloudStorageProvider.comboBoxProvider.SelectedIndex != 2)
		{
			return;
		}
		// The new configuration gets a fresh GUID as its UID, a UTC creation time and the host
		// text from the dialog as its server root.
		NextCloudTalkAccountConfiguration configuration = new NextCloudTalkAccountConfiguration { ConfigurationUID = Guid.NewGuid().ToString(), CreationTime = DateTime.UtcNow, ServerRoot = formAddCloudStorageProvider.textServerHost.Text };
		newConfigurations.Add(configuration);
		Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Add(configuration);
		ReloadOnlineMeetingProviders();
	}

	private void controlButton_Remove_Click(object? sender, EventArgs e)
	{
		if (!dataGrid_OnlineMeeting_Providers.SelectedItems.Any())
		{
			return;
		}
		if (MessageBox.Show(this, Resources.UI.Controls_base.RemoveSettingsItemsDescription, Resources.UI.Controls_base.RemoveSettingsItemsTItle, MessageBoxButtons.YesNo) != DialogResult.Yes)
		{
			return;
		}
		// The selection is copied to a list before the loop, because the removals below change the
		// collections that feed the grid.
		List<UIOnlineMeetingProvider> list = dataGrid_OnlineMeeting_Providers.SelectedItems.Cast<UIOnlineMeetingProvider>().ToList();
		foreach (UIOnlineMeetingProvider item in list)
		{
			IAccountConfiguration configuration = item.Configuration;
			// A Zoom configuration has its access token revoked through its provider before it is
			// removed.
			if (configuration is ZoomAccountConfiguration configuration2)
			{
				(Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(configuration2.ConfigurationUID) as ZoomOnlineMeetingProvider).RevokeAccessToken(OAuthHelper.ZOOM_APPLICATION_KEY, OAuthHelper.ZOOM_SECRET_KEY);
			}
			// Configurations that are bound, with a non-null BindingConfigurationUID, and plain
			// account configurations are never deleted; their account's meeting feature is
			// switched off. Only unbound standalone meeting configurations are taken out of the
			// manager's collection.
			if (configuration is IBindableAccountConfiguration { BindingConfigurationUID: not null })
			{
				(Program.AccountManager.GetAccountById(configuration.ConfigurationUID) as IOnlineMeetingProvider).OnlineMeetingEnabled = false;
			}
			else if (configuration is IOnlineMeetingAccountConfiguration configuration3)
			{
				Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Remove(configuration3);
			}
			else
			{
				(Program.AccountManager.GetAccountById(configuration.ConfigurationUID) as IOnlineMeetingProvider).OnlineMeetingEnabled = false;
			}
		}
		ReloadOnlineMeetingProviders();
	}

	protected override void OnHandleDestroyed(EventArgs e)
	{
		Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
		Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.CollectionChanged -= OnlineMeetingProvidersConfigurations_CollectionChanged;
		// The subscriptions go first so the Teams removals below do not queue a rebuild on a
		// control whose handle is going away.
		newConfigurations.Clear();
		foreach (MicrosoftTeamsAccountConfiguration item in removeOnClose)
		{
			Program.OnlineMeetingManager.OnlineMeetingProvidersConfigurations.Remove(item);
		}
		base.OnHandleDestroyed(e);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Besides layout, the designer wires CellNeedImage to fill the Icon column, DropDownOpening
	/// and the Custom entry to the custom-provider dialog, and Click on Remove. The Custom entry
	/// starts as the only Add item.
	/// </summary>
	private void InitializeComponent()
	{
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsOnlineMeetings));
        this.tableLayoutMain = new System.Windows.Forms.TableLayoutPanel();
        this.group_OnlineMeeting_Providers = new RenriVel.Common.UI.Controls.SeparatorBox();
        this.dataGrid_OnlineMeeting_Providers = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
        this.flowLayouPanelOnlineMeetingProvidersButtons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
        this.controlButton_Add = new RenriVel.Common.UI.Controls.ControlButton();
        this.menuItem_Add_Custom = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
        this.controlButton_Remove = new RenriVel.Common.UI.Controls.ControlButton();
        this.tableLayoutMain.SuspendLayout();
        this.group_OnlineMeeting_Providers.SuspendLayout();
        this.flowLayouPanelOnlineMeetingProvidersButtons.SuspendLayout();
        this.SuspendLayout();
        // 
        // tableLayoutMain
        // 
        resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
        this.tableLayoutMain.Controls.Add(this.group_OnlineMeeting_Providers, 0, 0);
        this.tableLayoutMain.Name = "tableLayoutMain";
        // 
        // group_OnlineMeeting_Providers
        // 
        resources.ApplyResources(this.group_OnlineMeeting_Providers, "group_OnlineMeeting_Providers");
        this.group_OnlineMeeting_Providers.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Flat;
        this.group_OnlineMeeting_Providers.Controls.Add(this.dataGrid_OnlineMeeting_Providers);
        this.group_OnlineMeeting_Providers.Controls.Add(this.flowLayouPanelOnlineMeetingProvidersButtons);
        this.group_OnlineMeeting_Providers.Name = "group_OnlineMeeting_Providers";
        this.tableLayoutMain.SetRowSpan(this.group_OnlineMeeting_Providers, 2);
        // 
        // dataGrid_OnlineMeeting_Providers
        // 
        this.dataGrid_OnlineMeeting_Providers.AllowGroupHeaderSelection = false;
        this.dataGrid_OnlineMeeting_Providers.AutomaticallyResizeColumnsToFit = true;
        this.dataGrid_OnlineMeeting_Providers.FullRowSelect = true;
        resources.ApplyResources(this.dataGrid_OnlineMeeting_Providers, "dataGrid_OnlineMeeting_Providers");
        this.dataGrid_OnlineMeeting_Providers.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.dataGrid_OnlineMeeting_Providers.Name = "dataGrid_OnlineMeeting_Providers";
        this.dataGrid_OnlineMeeting_Providers.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.dataGrid_OnlineMeeting_Providers_CellNeedImage);
        // 
        // flowLayouPanelOnlineMeetingProvidersButtons
        // 
        resources.ApplyResources(this.flowLayouPanelOnlineMeetingProvidersButtons, "flowLayouPanelOnlineMeetingProvidersButtons");
        this.flowLayouPanelOnlineMeetingProvidersButtons.Controls.Add(this.controlButton_Add);
        this.flowLayouPanelOnlineMeetingProvidersButtons.Controls.Add(this.controlButton_Remove);
        this.flowLayouPanelOnlineMeetingProvidersButtons.Name = "flowLayouPanelOnlineMeetingProvidersButtons";
        // 
        // controlButton_Add
        // 
        this.controlButton_Add.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Add_Custom});
        this.controlButton_Add.DropDownSplit = false;
        resources.ApplyResources(this.controlButton_Add, "controlButton_Add");
        this.controlButton_Add.Name = "controlButton_Add";
        this.controlButton_Add.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.controlButton_Add_DropDownOpening);
        // 
        // menuItem_Add_Custom
        // 
        this.menuItem_Add_Custom.Name = "menuItem_Add_Custom";
        resources.ApplyResources(this.menuItem_Add_Custom, "menuItem_Add_Custom");
        this.menuItem_Add_Custom.Click += new System.EventHandler(this.menuItem_Add_Custom_Click);
        // 
        // controlButton_Remove
        // 
        resources.ApplyResources(this.controlButton_Remove, "controlButton_Remove");
        this.controlButton_Remove.Name = "controlButton_Remove";
        this.controlButton_Remove.Click += new System.EventHandler(this.controlButton_Remove_Click);
        // 
        // ControlSettingsOnlineMeetings
        // 
        this.Controls.Add(this.tableLayoutMain);
        this.Name = "ControlSettingsOnlineMeetings";
        resources.ApplyResources(this, "$this");
        this.tableLayoutMain.ResumeLayout(false);
        this.tableLayoutMain.PerformLayout();
        this.group_OnlineMeeting_Providers.ResumeLayout(false);
        this.group_OnlineMeeting_Providers.PerformLayout();
        this.flowLayouPanelOnlineMeetingProvidersButtons.ResumeLayout(false);
        this.flowLayouPanelOnlineMeetingProvidersButtons.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

	}

	/// <summary>
	/// One grid row. It keeps only the configuration, an optional display user name and the control
	/// used for scaling; the other values it shows are looked up again on each read.
	/// </summary>
	private class UIOnlineMeetingProvider : IDisposable
	{
		private readonly string? username;

		private readonly Control parentControl;

		private Image? icon;

		public IAccountConfiguration Configuration { get; private set; }

		public string Name
		{
			get
			{
				// The UID is tried first as a standalone meeting provider and then as an account
				// id, giving an empty string when neither gives a provider.
				IOnlineMeetingProvider? account = Program.OnlineMeetingManager.GetOnlineMeetingProviderForConfigurationUid(Configuration.ConfigurationUID);
				if (account == null)
				{
					account = Program.AccountManager.GetAccountById(Configuration.ConfigurationUID) as IOnlineMeetingProvider;
				}
				return account?.OnlineMeetingProviderName ?? string.Empty;
			}
		}

		/// <summary>
		/// A user name given at construction, such as a Meetn room name or an account's meeting
		/// user name, wins over the configuration's credentials.
		/// </summary>
		public string Username => username ?? Configuration.Credentials.Username;

		public Image? Icon
		{
			get
			{
				// An image already held is returned as is. Otherwise one is chosen from the
				// configuration's type, and both Teams and MSGraph configurations map to the Teams
				// icon.
				if (icon != null)
				{
					return icon;
				}
				ImageList? image;
				switch (Configuration)
				{
				case GdataCalendarAccountConfiguration:
					image = MultiResImageResources.GoogleMeet;
					break;
				case GoToMeetingAccountConfiguration:
					image = MultiResImageResources.GoToMeeting;
					break;
				case MeetnAccountConfiguration:
					image = MultiResImageResources.Meetn;
					break;
				case NextCloudTalkAccountConfiguration:
					image = MultiResImageResources.NextcloudTalk;
					break;
				case WebexAccountConfiguration:
					image = MultiResImageResources.Webex;
					break;
				case ZoomAccountConfiguration:
					image = MultiResImageResources.ZoomOnlineMeetingProviderIcon;
					break;
				case SmarterMailAccountConfiguration:
					image = MultiResImageResources.SmarterMail;
					break;
				case MicrosoftTeamsAccountConfiguration:
					image = MultiResImageResources.MSTeamsIcon;
					break;
				case KMeetAccountConfiguration:
					image = MultiResImageResources.KMeet;
					break;
				case MSGraphAccountConfiguration:
					image = MultiResImageResources.MSTeamsIcon;
					break;
				default:
					image = null;
					break;
				}
				ImageList? imageList = image;
				// A CalDAV account whose meetings are ZaltaVex (IceWarp chat) ones gets the IceWarp icon whatever the type
				// switch chose.
				if (Configuration is CalDavAccountConfiguration && (Program.AccountManager.GetAccountById(Configuration.ConfigurationUID) as CalDavAccount).OnlineMeetingProvider == CalDavAccount.OnlineMeetingProviderType.ZaltaVex)
				{
					imageList = MultiResImageResources.IceWarpOnlineMeeting;
				}
				if (imageList == null)
				{
					return null;
				}
				// The image list is asked for its best image for 24x24 scaled to the parent
				// control; a configuration type with no icon yields null.
				Size size = new Size(24, 24);
				return imageList.GetSuitableImageForSize(ScaleUtils.Scale(this.parentControl, size));
			}
		}

		public UIOnlineMeetingProvider(IAccountConfiguration configuration, Control parentControl, string? username = null)
		{
			Configuration = configuration;
			this.parentControl = parentControl;
			this.username = username;
		}

		public void ClearIcon()
		{
			if (icon != null)
			{
				icon.Dispose();
				icon = null;
			}
		}

		/// <summary>
		/// Disposing a row only releases its icon image; the configuration belongs to the managers.
		/// </summary>
		public void Dispose()
		{
			ClearIcon();
		}
	}
}
