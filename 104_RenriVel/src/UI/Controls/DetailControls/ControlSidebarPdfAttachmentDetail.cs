namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
/// A configured <see cref="ControlBalloonPdfAttachmentDetail"/> control.
/// </summary>
public class ControlSidebarPdfAttachmentDetail : ControlBalloonPdfAttachmentDetail
{
	/// <summary>
	/// Initializes a new instance of <see cref="ControlSidebarPdfAttachmentDetail"/>.
	/// </summary>
	public ControlSidebarPdfAttachmentDetail()
	{
		// The sidebar variant differs from the balloon base only by showing the header, so this
		// flag is its sole configuration.
		showHeader = true;
	}
}
