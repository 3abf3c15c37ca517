/*
 * Modal dialog in which the user chooses between the local copy and the server copy of a sync item
 * in conflict. The base option form receives two options, local first and server second. The
 * constructor then sizes the window, hides the base form's checkbox row and inserts a description
 * label under the caption. ShowDialog maps option 0 to AcceptLocal, the other option to
 * AcceptServer, and any result other than OK to null. Texts come from the form's resources, with
 * the resource key shown when a string is missing.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

using RenriVel.Sync;
using RenriVel.Common.UI;
using RenriVel.Sync.Client.Generated.Models;
using RenriVel.Common.UI.Controls;
using System.Drawing;

namespace RenriVel.UI.Forms
{
	public sealed class DravaNorConflictResolutionDialog : FormOptionSelect
	{
		/// <summary>
		/// Created in UpdateDialogTexts, which the constructor calls; AddDescriptionLabel then
		/// places it in row 1.
		/// </summary>
		private Label labelDescription = null!;

		private DravaNorConflictResolutionDialog(EmSyncConflictInfo conflict)
			: base(
				[
					(
						GetDialogString("optionLocal.Text"),
						GetDialogString("optionLocal.Description"),
						MultiResImageResources.DravaNorLocalDesktop
					),
					(
						GetDialogString("optionServer.Text"),
						GetServerDescription(conflict),
						MultiResImageResources.DravaNorLogo
					)
				], true)
		{
			ShowCloseButton = false;
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = ScaleUtils.Scale(this, new Size(600, 310));
			// Hides the checkbox of the base form and gives its last row zero height. The label
			// insertion later adds a row at index 1 and leaves that last row in place.
			ConfigureScaledLayoutMetrics();
			UpdateDialogTexts(conflict);
		}

		private void UpdateDialogTexts(EmSyncConflictInfo conflict)
		{
			(string Title, string Caption) tuple = conflict.EntityType switch
			{
				EntityType.Settings => (GetDialogString("SettingsConflictTitle"), GetDialogString("SettingsConflictText")),
				EntityType.Account => (GetDialogString("AccountConflictTitle"), GetDialogString("AccountConflictText")),
				_ => ("Conflict detected", "Conflict detected"),
			};
			(string title, string desc) = tuple;
			// The title format receives the display name as {0}. The description format below
			// receives the short brand name as {0} and the display name as {1}.
			Text = string.Format(CultureInfo.CurrentCulture, title, conflict.DisplayName);

			label_Caption.Text = GetDialogString("labelCaption.Text");
			label_Caption.Dock = DockStyle.Top;
			label_Caption.Margin = ScaleUtils.Scale(this, new Padding(0, 0, 0, 10));
			label_Caption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			labelDescription = new Label
			{
				AutoSize = true,
				Dock = DockStyle.Top,
				Margin = Padding.Empty,
				TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
				Text = string.Format(CultureInfo.CurrentCulture, desc, BrandingUtils.ShortBrandName, conflict.DisplayName)
			};

			AddDescriptionLabel();
		}

		public static EmSyncConflictResolution? ShowDialog(IWin32Window owner, EmSyncConflictInfo conflict)
		{
			using var dlg = new DravaNorConflictResolutionDialog(conflict);

			// SelectedOption 0 is the local option because the constructor lists it first.
			return CommonUIUtils.ShowDialogInForeground(dlg, owner) == DialogResult.OK
				? dlg.SelectedOption == 0 ? EmSyncConflictResolution.AcceptLocal : EmSyncConflictResolution.AcceptServer
				: null;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Prevent closing via X button or Escape unless a choice has been made
			bool noSelection = GetCheckedOptionIndex() < 0;
			// A user close with no option checked (CloseReason UserClosing or None) is cancelled.
			// Closes with other reasons, such as Windows shutting down or the owner closing, still
			// go through.
			if (noSelection && (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None))
			{
				e.Cancel = true;
				return;
			}

			base.OnFormClosing(e);
		}

		private void ConfigureScaledLayoutMetrics()
		{
			tableLayoutPanelEx1.Padding = ScaleUtils.Scale(this, new Padding(10, 0, 10, 0)); // add horizontal padding
			check_Always.Visible = false;

			var rowStyles = tableLayoutPanelEx1.RowStyles; // remove last row ("always check this box" checkbox)
			rowStyles[rowStyles.Count - 1].Height = 0;
		}

		private void AddDescriptionLabel()
		{
			tableLayoutPanelEx1.SuspendLayout();
			// Iterates backwards over the controls; each control below row 0 moves down one row,
			// which frees row 1 for the label.
			for (int i = tableLayoutPanelEx1.Controls.Count - 1; i >= 0; i--)
			{
				var control = tableLayoutPanelEx1.Controls[i];
				if (tableLayoutPanelEx1.GetRow(control) > 0)
					tableLayoutPanelEx1.SetRow(control, tableLayoutPanelEx1.GetRow(control) + 1);
			}

			// The new row autosizes to fit the label. The row that used to be row 1 is now row 2
			// and gets a fixed, scaled height of 25.
			tableLayoutPanelEx1.RowStyles.Insert(1, new RowStyle(SizeType.AutoSize));
			tableLayoutPanelEx1.RowCount += 1;
			tableLayoutPanelEx1.Controls.Add(labelDescription, 0, 1);
			tableLayoutPanelEx1.RowStyles[2].Height = ScaleUtils.Scale(this, 25);

			tableLayoutPanelEx1.ResumeLayout();
		}

		protected override ControlOptionButton CreateOptionButton()
		{
			// These option buttons don't check on focus, so moving focus onto an option doesn't
			// choose a side.
			return new ConflictResolutionOptionButton();
		}

		private static string GetServerDescription(EmSyncConflictInfo conflict)
		{
			// A known UTC time is converted to local time and shown in the culture's short "g"
			// format. A missing time gives the UnknownDate text instead.
			string dateStr = conflict.ServerModifiedAtUtc?.ToLocalTime().ToString("g", CultureInfo.CurrentCulture) ?? GetDialogString("UnknownDate");
			string device = GetValueOrFallback(conflict.ModifiedBy?.DeviceName, GetDialogString("UnknownDevice"));
			string os = GetValueOrFallback(conflict.ModifiedBy?.DeviceOs, GetDialogString("UnknownOS"));
			_ = GetValueOrFallback(conflict.ModifiedBy?.Platform, GetDialogString("UnknownPlatform"));

			return string.Format(CultureInfo.CurrentCulture,
				GetDialogString("ChangedOnDescriptionFormat"), dateStr, device, os);
		}

		private static string GetValueOrFallback(string? val, string fallback)
		{
			return !string.IsNullOrWhiteSpace(val) ? val : fallback;
		}

		private static string GetDialogString(string name)
		{
			// A resource manager is created on each call. A missing key returns the key itself, so
			// an absent string appears as, for example, "UnknownOS".
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DravaNorConflictResolutionDialog));
			return resources.GetString(name) ?? name;
		}

		private sealed class ConflictResolutionOptionButton : ControlOptionButton
		{
			protected override bool CheckOnFocus => false;
		}
	}
}
