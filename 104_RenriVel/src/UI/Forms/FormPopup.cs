using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

/// <summary>
/// A pop-up window shown next to what it details (balloons, sidebar details): it stays out of the
/// task bar, opens without taking the focus and tells when it is being shown and when it was hidden.
/// </summary>
public class FormPopup : LayeredBaseForm
{
	public FormPopup()
	{
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.Manual;
	}

	/// <summary>Why the pop-up was closed last.</summary>
	public CloseReason CloseReason { get; protected set; }

	/// <summary>The area of the drawn content, inside the form.</summary>
	public virtual Rectangle ContentRectangle => new Rectangle(Point.Empty, Size);

	/// <summary>Whether the theme's background is left unpainted (the content paints its own).</summary>
	public bool IgnoreThemeBackground { get; set; }

	protected override bool ShowWithoutActivation => true;

	public event EventHandler FormShowing;

	public event EventHandler FormHidden;

	protected virtual void OnFormShowing(EventArgs e)
	{
		FormShowing?.Invoke(this, e);
	}

	protected virtual void OnFormHidden(EventArgs e)
	{
		FormHidden?.Invoke(this, e);
	}

	protected override void SetVisibleCore(bool value)
	{
		bool wasVisible = Visible;
		if (value && !wasVisible)
			OnFormShowing(EventArgs.Empty);
		base.SetVisibleCore(value);
		if (!value && wasVisible)
			OnFormHidden(EventArgs.Empty);
	}
}
