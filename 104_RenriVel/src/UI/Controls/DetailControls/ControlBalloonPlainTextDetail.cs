using System.Windows.Forms;

namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
/// Displays a plain text detail.
/// </summary>
public class ControlBalloonPlainTextDetail : ControlBalloonTextDetail
{
	private System.ComponentModel.IContainer? components;

	/// <summary>
	/// Initializes a new instance of <see cref="ControlBalloonPlainTextDetail"/>.
	/// </summary>
	public ControlBalloonPlainTextDetail()
	{
		InitializeComponent();
		// Set after InitializeComponent so designer resources cannot override it.
		LimitLeftColumnWidth = false;
	}

	/// <summary>
	/// Gets text format flags.
	/// </summary>
	/// <param name="records">Cache of the measured text records.</param>
	protected override TextFormatFlags GetTextFormatFlags(TextRecordCache records)
	{
		// Padding is added on top of whatever flags the base chooses, never replacing them.
		return base.GetTextFormatFlags(records) | TextFormatFlags.LeftAndRightPadding;
	}

	/// <inheritdoc/>
	public override void SetValue(object? value)
	{
		// Reference comparison, so an equal string held in a different instance still goes through
		// and resets the caption and text.
		if (Value == value)
		{
			return;
		}

		// Most of the time the Caption and Value are the same for the text detail control.
		// So we just set the Caption text to empty when setting the Value here to make the
		// control display the value on the regular area.

		base.SetValue(value);

		Caption = string.Empty;
		// Non-string values, including null, display as empty text rather than their ToString
		// output.
		Text = value as string ?? string.Empty;
	}

	/// <inheritdoc/>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonPlainTextDetail));
		SuspendLayout();

		Cursor = Cursors.Arrow;

		resources.ApplyResources(this, "$this");
		Name = "ControlBalloonPlainTextDetail";
		ResumeLayout(false);
	}
}
