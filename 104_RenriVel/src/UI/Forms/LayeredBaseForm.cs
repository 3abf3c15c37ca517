using System;
using System.Drawing;
using RenriVel.UI.Forms.NotificationForms;

namespace RenriVel.UI.Forms;

/// <summary>
/// Base of the pop-up windows that draw a soft shadow around their content (notifications and
/// balloons): the derived form renders its background with the shadow into
/// <see cref="backgroundBitmap"/> in <see cref="updateBackgroundBitmap"/>. On Windows the bitmap
/// is shown, at the form's opacity, by a layered window under the form (clicks on it come back
/// through <see cref="performMouseClick"/>); elsewhere the form paints the bitmap itself.
/// </summary>
public class LayeredBaseForm : BorderlessBaseForm
{
	/// <summary>The rendered background with its shadow; owned and disposed by this form.</summary>
	protected Bitmap backgroundBitmap;

	/// <summary>The window under the form that shows the shadow; null where there is none.</summary>
	private protected FormLayered layeredWindow;

	private int shadowSize;

	/// <summary>Width of the shadow around the content, in pixels; 0 draws none.</summary>
	public int ShadowSize
	{
		get => shadowSize;
		set
		{
			if (shadowSize == value)
				return;
			shadowSize = value;
			updateLayeredBackground(true);
		}
	}

	/// <summary>Whether the pop-up appears and goes at once instead of fading in and out.</summary>
	public bool ShowWithoutFading { get; set; }

	/// <summary>Whether the background is drawn with its shadow.</summary>
	public bool ShadowVisible => shadowSize > 0;

	/// <summary>Whether the form's own background shows through outside the drawn content.</summary>
	public virtual bool ShowTransparentBackground => true;

	/// <summary>Renders <see cref="backgroundBitmap"/> anew for the current size and theme.</summary>
	protected virtual void updateBackgroundBitmap()
	{
	}

	/// <summary>A click on the shadow window, in this form's client coordinates.</summary>
	protected virtual void performMouseClick(Point location)
	{
	}

	/// <summary>
	/// Shows the background again, e.g. after the opacity or the position changed; with
	/// <paramref name="rebuild"/> (or without a bitmap yet) the bitmap is rendered anew first.
	/// </summary>
	protected void updateLayeredBackground(bool rebuild)
	{
		if (IsDisposed)
			return;
		if (rebuild || backgroundBitmap == null)
			updateBackgroundBitmap();

		if (ShadowVisible && backgroundBitmap != null && OperatingSystem.IsWindows())
		{
			if (layeredWindow == null || layeredWindow.IsDisposed)
				layeredWindow = new FormLayered();
			layeredWindow.UpdateWindow(backgroundBitmap, (byte)(Opacity * 255), backgroundBitmap.Width, backgroundBitmap.Height,
				new Point(Left - shadowSize, Top - shadowSize));
		}
		Invalidate();
	}

	protected override void OnLocationChanged(EventArgs e)
	{
		base.OnLocationChanged(e);
		if (layeredWindow != null && !layeredWindow.IsDisposed)
			updateLayeredBackground(false);
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		base.OnVisibleChanged(e);
		if (!Visible && layeredWindow != null && !layeredWindow.IsDisposed)
			layeredWindow.Hide();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			layeredWindow?.Dispose();
			layeredWindow = null;
			backgroundBitmap?.Dispose();
			backgroundBitmap = null;
		}
		base.Dispose(disposing);
	}
}
