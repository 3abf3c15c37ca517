using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
/// Helpers shared by the settings pages.
/// </summary>
internal static class SettingsControlsUtils
{
	/// <summary>
	/// Shows a font dialog for the font held in <paramref name="textBox"/>'s Tag; on OK the
	/// chosen font goes into the Tag and its presentation string into the text, and true is
	/// returned.
	/// </summary>
	public static bool ShowFontDialog(ControlTextBox textBox, FontDialogOptions options)
	{
		using var dialog = new FontDialog { Font = textBox.Tag as Font ?? textBox.Font };
		if (dialog.ShowDialog(textBox.FindForm()) != DialogResult.OK)
			return false;
		textBox.Tag = dialog.Font;
		textBox.Text = UIUtils.PresentationFontString(dialog.Font);
		return true;
	}

	/// <summary>
	/// Shows the colour dialog starting at <paramref name="initial"/>; true with the chosen colour
	/// on OK.
	/// </summary>
	public static bool ShowColorDialog(IWin32Window owner, Color initial, out Color color)
	{
		color = initial;
		return RenriVel.Common.UI.CommonUIUtils.ShowColorDialog(owner, ref color) == DialogResult.OK;
	}
}
