using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Mail.Classification
{
	/// <summary>
	/// An underlined tab button of the mail view's classification strip; it knows the tab it selects
	/// ("all", "others" or a lower-case mail classification name).
	/// </summary>
	public class ControlToolStripUnderlinedClassificationButton : ControlToolStripUnderlinedButton
	{
		public string? ClassificationTab { get; set; }
	}
}
