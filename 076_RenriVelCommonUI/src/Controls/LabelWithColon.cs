using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// A label for an input field: its text is shown with a trailing colon, added when the text
	/// does not already end with one.
	/// </summary>
	public class LabelWithColon : LabelEx
	{
		public override string Text
		{
			get => base.Text;
			set => base.Text = string.IsNullOrEmpty(value) || value.EndsWith(":") ? value : value + ":";
		}
	}
}
