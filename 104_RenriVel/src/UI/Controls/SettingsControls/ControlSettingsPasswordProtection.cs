/*
 * Shows a checkbox that turns startup password protection on or off, with two masked boxes for
 * entering and confirming a new password. LoadSettings reads the current protection state and,
 * when it is on, fills both boxes with the stored hash as a placeholder. The startupPasswordHash
 * field keeps that hash so later steps can tell an untouched box from new input. Focusing either
 * box clears the placeholder, and toggling the checkbox empties both boxes. CheckSettings rejects
 * mismatched or empty passwords and asks for the current password when a change is detected; it
 * and SaveSettingsInternal both pass GetRealStartupPassword's result to
 * Program.MasterPasswordManager.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Resources.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// The settings for the application login password.
/// </summary>
public class ControlSettingsPasswordProtection : ControlSettingsBase
{
	private IContainer components;
	private SeparatorBox group_PasswordProtection_PasswordProtectedStart;
	private LabelEx label_PasswordProtection_PasswordStartNote;
	private ControlCheckBox check_PasswordProtection_UsePassword;
	private TableLayoutPanelEx tableLayoutPanel2;
	private ControlTextBox startupPasswordMaskedTextBox_ConfirmPassword;
	private LabelEx label_PasswordProtection_Password;
	private LabelEx label_PasswordProtection_ConfirmPassword;
	private ControlTextBox startupPasswordMaskedTextBox_Password;
	private TableLayoutPanelEx tableLayoutPanelEx1;

	/// <summary>
	/// Read once in the constructor. When false, the password boxes stay disabled even while the
	/// checkbox is checked.
	/// </summary>
	private bool isChangingPasswordAllowed = true;
	/// <summary>
	/// Holds the stored hash shown as a placeholder. Comparing box text against it marks a box as
	/// untouched.
	/// </summary>
	private string startupPasswordHash = "";

	/// <summary>
	/// The settings for the application login password.
	/// </summary>
	public ControlSettingsPasswordProtection()
	{
		this.InitializeComponent();

		isChangingPasswordAllowed = ServerSettings.Instance.IsSettingAllowedToEdit("StartupPasswordHash");
	}

	/// <summary>
	/// Load the settings from program Settings to settings controls.
	/// </summary>
	public override void LoadSettings()
	{
		// Setting Checked can run CheckBoxPasswordProtectionUsePassword_CheckedChanged, which
		// clears both boxes. The hash is written after this line, so it is not wiped by that
		// handler.
		check_PasswordProtection_UsePassword.Checked = Program.MasterPasswordManager.IsStartupPasswordProtected;

		if (check_PasswordProtection_UsePassword.Checked)
		{
			startupPasswordHash = Program.Settings.StartupPasswordHash;
			startupPasswordMaskedTextBox_Password.Text = startupPasswordHash;
			startupPasswordMaskedTextBox_ConfirmPassword.Text = startupPasswordHash;
		}
		else
		{
			startupPasswordMaskedTextBox_Password.Enabled = false;
			startupPasswordMaskedTextBox_ConfirmPassword.Enabled = false;
		}
	}

	/// <summary>
	/// Save the settings from settings controls to program Settings.
	/// </summary>
	public override void SaveSettingsInternal()
	{
		// Passes null instead of the box text when the box still holds the loaded hash or is
		// empty.
		Program.MasterPasswordManager.UpdateMasterPasswordIfChanged(
			check_PasswordProtection_UsePassword.Checked,
			GetRealStartupPassword());
	}

	/// <summary>
	/// Get allowed controls per setting property name.
	/// </summary>
	/// <returns></returns>
	protected override Dictionary<string, Control[]> GetAllowedControls()
	{
		var allowedControls = new Dictionary<string, Control[]>();

		// Both setting names list the same three controls, so either name covers the checkbox and
		// both password boxes.
		allowedControls.Add("StartupPasswordHash",
			[
				check_PasswordProtection_UsePassword,
				startupPasswordMaskedTextBox_Password, 
				startupPasswordMaskedTextBox_ConfirmPassword,
			]);
		allowedControls.Add("UsePasswordProtectedStartup",
			[
				check_PasswordProtection_UsePassword,
				startupPasswordMaskedTextBox_Password,
				startupPasswordMaskedTextBox_ConfirmPassword,
			]);

		return allowedControls;
	}

	/// <summary>
	/// Check settings for their correctness before they will be saved.
	/// </summary>
	/// <returns>True if the settings are correct, otherwise false.</returns>
	public override bool CheckSettings()
	{
		// Until LoadSettings has filled the controls there is nothing to validate, so the check
		// passes.
		if (!IsLoaded)
		{
			return true;
		}

		// Compare passwords.
		if (check_PasswordProtection_UsePassword.Checked &&
			(startupPasswordMaskedTextBox_Password.Text != startupPasswordMaskedTextBox_ConfirmPassword.Text))
		{
			// The mismatch test runs before the empty test. For example, "abc" in one box and ""
			// in the other shows the mismatch message, not the empty one.
			MessageBox.Show(this, global::RenriVel.Resources.UI.Forms.ApplicationStartupPasswordsDontMatch, global::RenriVel.Resources.UI.Forms.PasswordsDontMatch, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
		// Check if password isn't empty.
		if (check_PasswordProtection_UsePassword.Checked &&
			(startupPasswordMaskedTextBox_Password.Text == "" ||
			startupPasswordMaskedTextBox_ConfirmPassword.Text == ""))
		{
			MessageBox.Show(this, global::RenriVel.Resources.UI.Forms.ApplicationStartupPasswordCannotBeEmpty, global::RenriVel.Resources.UI.Forms.EmptyPassword, MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}

		// Ask for the current password.
		if (Program.MasterPasswordManager.IsStartupPasswordProtected)
		{
			// Uses the same inputs that saving will use. A non-null result marks a change, which
			// triggers the prompt for the current password. This step runs only when protection is
			// currently on.
			var isMasterPasswordChanged = Program.MasterPasswordManager.IsMasterPasswordChanged(
				check_PasswordProtection_UsePassword.Checked,
				GetRealStartupPassword());

			if (isMasterPasswordChanged.HasValue)
			{
				// Ask for the current password only if the master password is being changed.
				if (!Program.MasterPasswordManager.AskForStartupPasswordBeforeItsChange())
				{
					return false; // Do not save anything if current password is not a valid password.
				}
			}
		}

		// Run other checks.
		return base.CheckSettings();
	}

	/// <summary>
	/// Returns the typed password only when it differs from the loaded hash and is not empty. For
	/// example, with hash "h": text "h" gives null, "" gives null, and "secret" gives "secret".
	/// </summary>
	private string? GetRealStartupPassword()
	{
		// Check if the current password is default password.
		var put = startupPasswordMaskedTextBox_Password.Text != startupPasswordHash ? startupPasswordMaskedTextBox_Password.Text : null;
		// Default password is always null.
		if (string.IsNullOrEmpty(put))
		{
			put = null;
		}

		return put;
	}

	/// <summary>
	/// Every toggle empties both boxes, which drops the placeholder. The boxes are enabled only
	/// when the option is checked and editing is allowed.
	/// </summary>
	private void CheckBoxPasswordProtectionUsePassword_CheckedChanged(object sender, EventArgs e)
	{
		var isChecked = check_PasswordProtection_UsePassword.Checked;

		startupPasswordMaskedTextBox_Password.Enabled = isChecked && isChangingPasswordAllowed;
		startupPasswordMaskedTextBox_Password.Text = string.Empty;

		startupPasswordMaskedTextBox_ConfirmPassword.Enabled = isChecked && isChangingPasswordAllowed;
		startupPasswordMaskedTextBox_ConfirmPassword.Text = string.Empty;
	}

	/// <summary>
	/// Shared by both boxes. Entering either one clears any box still showing the hash, so the user
	/// types a fresh password instead of editing the hash.
	/// </summary>
	private void startupPasswordMaskedTextBox_Enter(object sender, EventArgs e)
	{
		if (startupPasswordMaskedTextBox_ConfirmPassword.Text == startupPasswordHash)
		{
			startupPasswordMaskedTextBox_ConfirmPassword.Text = "";
		}
		if (startupPasswordMaskedTextBox_Password.Text == startupPasswordHash)
		{
			startupPasswordMaskedTextBox_Password.Text = "";
		}
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Both password boxes mask their input and are wired to the same Enter handler, and the
	/// checkbox is wired to the CheckedChanged handler.
	/// </summary>
	private void InitializeComponent()
	{
		components = new Container();
		var resources = new ComponentResourceManager(typeof(ControlSettingsPasswordProtection));
		group_PasswordProtection_PasswordProtectedStart = new SeparatorBox();
		tableLayoutPanelEx1 = new TableLayoutPanelEx();
		check_PasswordProtection_UsePassword = new ControlCheckBox();
		tableLayoutPanel2 = new TableLayoutPanelEx();
		label_PasswordProtection_Password = new LabelEx();
		startupPasswordMaskedTextBox_Password = new ControlTextBox();
		label_PasswordProtection_ConfirmPassword = new LabelEx();
		startupPasswordMaskedTextBox_ConfirmPassword = new ControlTextBox();
		label_PasswordProtection_PasswordStartNote = new LabelEx();
		group_PasswordProtection_PasswordProtectedStart.SuspendLayout();
		tableLayoutPanelEx1.SuspendLayout();
		tableLayoutPanel2.SuspendLayout();
		SuspendLayout();
		// 
		// group_PasswordProtection_PasswordProtectedStart
		// 
		resources.ApplyResources(group_PasswordProtection_PasswordProtectedStart, "group_PasswordProtection_PasswordProtectedStart");
		group_PasswordProtection_PasswordProtectedStart.BoxStyle = SeparatorBox.Style.Header;
		group_PasswordProtection_PasswordProtectedStart.Controls.Add(tableLayoutPanelEx1);
		group_PasswordProtection_PasswordProtectedStart.Name = "group_PasswordProtection_PasswordProtectedStart";
		// 
		// tableLayoutPanelEx1
		// 
		resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
		tableLayoutPanelEx1.Controls.Add(check_PasswordProtection_UsePassword, 0, 0);
		tableLayoutPanelEx1.Controls.Add(tableLayoutPanel2, 0, 1);
		tableLayoutPanelEx1.Controls.Add(label_PasswordProtection_PasswordStartNote, 0, 2);
		tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
		// 
		// check_PasswordProtection_UsePassword
		// 
		resources.ApplyResources(check_PasswordProtection_UsePassword, "check_PasswordProtection_UsePassword");
		check_PasswordProtection_UsePassword.Name = "check_PasswordProtection_UsePassword";
		check_PasswordProtection_UsePassword.CheckedChanged += new EventHandler(CheckBoxPasswordProtectionUsePassword_CheckedChanged);
		// 
		// tableLayoutPanel2
		// 
		resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
		tableLayoutPanel2.Controls.Add(label_PasswordProtection_Password, 0, 0);
		tableLayoutPanel2.Controls.Add(startupPasswordMaskedTextBox_Password, 1, 0);
		tableLayoutPanel2.Controls.Add(label_PasswordProtection_ConfirmPassword, 0, 1);
		tableLayoutPanel2.Controls.Add(startupPasswordMaskedTextBox_ConfirmPassword, 1, 1);
		tableLayoutPanel2.Name = "tableLayoutPanel2";
		// 
		// label_PasswordProtection_Password
		// 
		resources.ApplyResources(label_PasswordProtection_Password, "label_PasswordProtection_Password");
		label_PasswordProtection_Password.Name = "label_PasswordProtection_Password";
		// 
		// startupPasswordMaskedTextBox_Password
		// 
		resources.ApplyResources(startupPasswordMaskedTextBox_Password, "maskedText_PasswordProtection_Password");
		startupPasswordMaskedTextBox_Password.Name = "maskedText_PasswordProtection_Password";
		startupPasswordMaskedTextBox_Password.UseSystemPasswordChar = true;
		startupPasswordMaskedTextBox_Password.Enter += new EventHandler(startupPasswordMaskedTextBox_Enter);
		// 
		// label_PasswordProtection_ConfirmPassword
		// 
		resources.ApplyResources(label_PasswordProtection_ConfirmPassword, "label_PasswordProtection_ConfirmPassword");
		label_PasswordProtection_ConfirmPassword.Name = "label_PasswordProtection_ConfirmPassword";
		// 
		// startupPasswordMaskedTextBox_ConfirmPassword
		// 
		resources.ApplyResources(startupPasswordMaskedTextBox_ConfirmPassword, "maskedText_PasswordProtection_ConfirmPassword");
		startupPasswordMaskedTextBox_ConfirmPassword.Name = "maskedText_PasswordProtection_ConfirmPassword";
		startupPasswordMaskedTextBox_ConfirmPassword.UseSystemPasswordChar = true;
		startupPasswordMaskedTextBox_ConfirmPassword.Enter += new EventHandler(startupPasswordMaskedTextBox_Enter);
		// 
		// label_PasswordProtection_PasswordStartNote
		// 
		resources.ApplyResources(label_PasswordProtection_PasswordStartNote, "label_PasswordProtection_PasswordStartNote");
		label_PasswordProtection_PasswordStartNote.Name = "label_PasswordProtection_PasswordStartNote";
		// 
		// ControlSettingsPasswordProtection
		// 
		Controls.Add(group_PasswordProtection_PasswordProtectedStart);
		Name = "ControlSettingsPasswordProtection";
		resources.ApplyResources(this, "$this");
		group_PasswordProtection_PasswordProtectedStart.ResumeLayout(false);
		group_PasswordProtection_PasswordProtectedStart.PerformLayout();
		tableLayoutPanelEx1.ResumeLayout(false);
		tableLayoutPanelEx1.PerformLayout();
		tableLayoutPanel2.ResumeLayout(false);
		tableLayoutPanel2.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
