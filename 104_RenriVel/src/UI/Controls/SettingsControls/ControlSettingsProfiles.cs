/*
 * Lists the start-up profiles known to ProfileManager in a list box and keeps them current.
 * LoadSettings subscribes to the manager's change event and fills the list, and each later change
 * refills it on the page's UI thread. Dispose removes that subscription. Double-clicking a row or
 * pressing Start launches the selected profile, and the manage dialog can also launch one.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Profiles;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// The "Profiles" settings page that the profile menu's "Manage profiles" opens: the start-up
/// profiles of <see cref="ProfileManager"/>, the one in use first marked, with buttons to start the
/// chosen one, to create one (<see cref="wizardAddProfile"/>) and to rename or delete them
/// (<see cref="FormProfileManager"/>). The list is kept by the profile manager as it changes.
/// </summary>
public class ControlSettingsProfiles : ControlSettingsBase
{
	private readonly ListBox listProfiles;
	private readonly Button buttonStart;
	private readonly Button buttonCreate;
	private readonly Button buttonManage;

	public ControlSettingsProfiles()
	{
		listProfiles = new ListBox { Name = "listProfiles", Width = 360, Height = 160, IntegralHeight = false };
		listProfiles.DoubleClick += (s, e) => StartSelected();
		buttonStart = new Button { Name = "buttonStart", Text = "Start", AutoSize = true };
		buttonStart.Click += (s, e) => StartSelected();
		buttonCreate = new Button { Name = "buttonCreate", Text = "Create profile...", AutoSize = true };
		buttonCreate.Click += buttonCreate_Click;
		buttonManage = new Button { Name = "buttonManage", Text = Resources.UI.Forms.ManageProfiles + "...", AutoSize = true };
		buttonManage.Click += buttonManage_Click;

		var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
		buttons.Controls.AddRange([buttonStart, buttonCreate, buttonManage]);
		var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
		table.Controls.Add(listProfiles, 0, 0);
		table.Controls.Add(buttons, 1, 0);
		Controls.Add(table);
		AutoSize = true;
	}

	public override void LoadSettings()
	{
		// Until LoadSettings runs the list is empty and does not follow the manager. Dispose
		// removes exactly one subscription made here.
		ProfileManager.Instance.ProfilesChanged += ProfileManager_ProfilesChanged;
		FillProfiles();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
			ProfileManager.Instance.ProfilesChanged -= ProfileManager_ProfilesChanged;
		base.Dispose(disposing);
	}

	private sealed class ProfileItem(StartupProfile profile)
	{
		public StartupProfile Profile { get; } = profile;

		/// <summary>
		/// The list box shows items through ToString, e.g. "Work *  (D:\Work)" for the profile in
		/// use.
		/// </summary>
		public override string ToString() => ProfileManager.Instance.GetProfileDisplayName(Profile)
			+ (Profile.IsCurrent() ? " *" : string.Empty) + "  (" + Profile.Path + ")";
	}

	private void FillProfiles()
	{
		listProfiles.Items.Clear();
		// AddRange takes object[], hence the cast of each wrapper.
		listProfiles.Items.AddRange(ProfileManager.Instance.Profiles.Select(p => (object)new ProfileItem(p)).ToArray());
	}

	private void ProfileManager_ProfilesChanged(object? sender, EventArgs e)
	{
		// The refill is posted through SafeBeginInvoke so that it runs on the page's thread,
		// whichever thread raised the change.
		this.SafeBeginInvoke(FillProfiles);
	}

	private void StartSelected()
	{
		// With nothing selected, both Start and double-click do nothing.
		if (listProfiles.SelectedItem is ProfileItem item)
			ProfileManager.LaunchProfile(this, item.Profile, string.Empty);
	}

	private void buttonCreate_Click(object? sender, EventArgs e)
	{
		using var wizard = new wizardAddProfile();
		wizard.ShowDialog(this);
	}

	private void buttonManage_Click(object? sender, EventArgs e)
	{
		using var form = new FormProfileManager();
		// Only OK launches, using the profile chosen in that dialog; Cancel launches nothing.
		if (form.ShowDialog(this) == DialogResult.OK)
			ProfileManager.LaunchProfile(this, form.SelectedProfile, string.Empty);
	}
}
