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
		// Its content is all of it (ContentRectangle, the balloons' window region): no system frame.
		FormBorderStyle = FormBorderStyle.None;
	}

	/// <summary>Why the pop-up was closed last.</summary>
	public CloseReason CloseReason { get; protected set; }

	/// <summary>The area of the drawn content, inside the form.</summary>
	public virtual Rectangle ContentRectangle => new Rectangle(Point.Empty, Size);

	/// <summary>Whether the theme's background is left unpainted (the content paints its own).</summary>
	public bool IgnoreThemeBackground { get; set; }

	protected override bool ShowWithoutActivation => true;

	public event EventHandler FormShowing;

	/// <summary>Occurs when the pop-up is about to be hidden.</summary>
	public event EventHandler FormHiding;

	public event EventHandler FormHidden;

	/// <summary>Whether the pop-up is disposed once it has been hidden.</summary>
	public bool DisposeOnHide { get; set; }

	/// <summary>Applies the active theme again, as when the theme changes.</summary>
	public void RefreshTheme()
	{
		setTheme(Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this));
	}

	protected virtual void OnFormShowing(EventArgs e)
	{
		FormShowing?.Invoke(this, e);
	}

	protected virtual void OnFormHiding(EventArgs e)
	{
		FormHiding?.Invoke(this, e);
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
		if (!value && wasVisible)
			OnFormHiding(EventArgs.Empty);
		base.SetVisibleCore(value);
		if (!value && wasVisible)
		{
			OnFormHidden(EventArgs.Empty);
			if (DisposeOnHide && !IsDisposed)
				Common.UI.Marshalling.SafeBeginInvoke(this, Dispose);
		}
	}
}
