using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using RenriVel.UI.BalloonDetail;

namespace RenriVel.UI.Mail.Classification
{
	/// <summary>
	/// An underlined tab button of the mail view's classification strip; it knows the tab it selects
	/// ("all", "others" or a lower-case mail classification name) and the unfiltered view (with the
	/// folder new items go to) the tab belongs to.
	/// </summary>
	public class ControlToolStripUnderlinedClassificationButton : ControlToolStripUnderlinedButton
	{
		public string? ClassificationTab { get; set; }

		public BalloonManager? BalloonManager { get; set; }

		public bool UseConversations { get; set; }

		public IFilterableViewProvider? ViewProvider { get; set; }

		public Folder? FolderNew { get; set; }

		/// <summary>
		/// Set for a button shown as a sample (designer, theme preview), which is bound to no view.
		/// </summary>
		public bool PreviewMode { get; set; }
	}
}
