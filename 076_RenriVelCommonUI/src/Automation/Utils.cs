using System.Drawing;
using System.Runtime.Versioning;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Controls.Automation;
using WinApi;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Utilities class.
/// </summary>
public static class Utils
{
	#region Extended Methods
	/// <summary>
	/// Gets the indicated control name to show to the user.
	/// </summary>
	/// <param name="control">The control to get the indicated control name of.</param>
	/// <returns>The indicated control name or null.</returns>
	public static string? GetAccessibleControlName(Control control)
	{
		// The order is explicit AccessibleName, then the control's own text when its style says
		// so, then the text of the label just before it; mnemonic ampersands are removed from
		// text-based names.
		string name = control.AccessibleName;
		if (!string.IsNullOrEmpty(name))
			return name;

		if (control.GetStyleUsingReflection(ControlStyles.UseTextForAccessibility))
			return control.Text.RemoveMnemonic();

		string? labelText = GetTextLabel(control);
		if (labelText == null)
		{
			return null;
		}
		return labelText.RemoveMnemonic();
	}

	/// <summary>
	/// Gets the accessible label of the control.
	/// </summary>
	/// <param name="control">The control to get its accessible label.</param>
	/// <returns>The accessible label or null.</returns>
	public static Control? GetAccessibleLabel(Control control)
	{
		return GetPreviousLabel(control);
	}

	// Gets the Label of the control or null
	private static string? GetTextLabel(Control control)
	{
		return GetPreviousLabel(control)?.Text;
	}

	private static Label? GetPreviousLabel(Control control)
	{

		return GetPreviousControl<Label>(control);
	}

	// Gets the control that is 'physically' before in the belonging container.
	private static T? GetPreviousControl<T>(Control control) where T : Control
	{
		while (control.Parent != null)
		{
			// Without a container control the search stops at once and returns null.
			ContainerControl? container = control.Parent.GetContainerControl() as ContainerControl;
			if (container == null)
				return null;

			// The search walks backwards in tab order; a visible tab stop that is not a label ends
			// the search at this level, so a label only names the first focusable control after
			// it.
			Control? parentControl = container.GetNextControl(control, false);
			while (parentControl != null)
			{
				if (parentControl is T t && parentControl.Visible)
					return t;

				if (parentControl.Visible && parentControl.TabStop)
					break;

				parentControl = container.GetNextControl(parentControl, false);
			}
			// When nothing is found, the search climbs to the container and repeats from there, so
			// a label before a whole group can name its first control.
			control = container;
		}

		return null;
	}

	/// <summary>
	/// Converts a <see cref="Rectangle"/> to a <see cref="UiaRect"/>.
	/// </summary>
	public static UiaRect ToUiaRect(this Rectangle r)
	{
		return new UiaRect()
		{
			top = r.Top,
			left = r.Left,
			width = r.Width,
			height = r.Height,
		};
	}

	/// <summary>
	/// Disconnects UI Automation provider and disposes the automation provider instance for the specified cached provider.
	/// </summary>
	/// <param name="c">The instance of the control that owns the <paramref name="cachedProvider"/>.</param>
	/// <param name="hwnd">The window handle associated with the control. This parameter is used to call <see cref="Win32.UiaReturnRawElementProvider(IntPtr, IntPtr, IntPtr, IRawElementProviderSimple)"/> to disconnect UI Automation and set <paramref name="cachedProvider"/> to null.</param>
	/// <param name="cachedProvider">The instance of the cached provider what will be diconnected from UI Automation and freed.</param>
	/// <remarks>Use this for UI Automation providers with the hwnd of their owner. Access the <paramref name="hwnd"/> by accessing the <see cref="Control.Handle"/> property. Invoke this method if the <paramref name="c"/> control handle is recreated.</remarks>
	[ResourceExposure(ResourceScope.Machine)]
	public static void DisconnectUiaProvider(this Control c, IntPtr hwnd, ref IRawElementProviderSimple? cachedProvider)
	{
		// A null cached provider means there is nothing to disconnect.
		if (cachedProvider is null)
			return;

		// "cachedProvider" can't be null.
		if (hwnd != IntPtr.Zero)
		{
			// Disconnect UI Automation from the old handle.
			// "A good rule of thumb is to pass IntPtr.Zero and a null value for the IRawElementProviderSimple instance (value of pProvider parameter) if the method is called in response to a WM_GETOBJECT message." - http://msdn.microsoft.com/en-us/library/system.windows.automation.provider.iproviderfactory.returnrawelementprovider.aspx
			Win32.UiaReturnRawElementProvider(hwnd, IntPtr.Zero, IntPtr.Zero, null);
		}

		// Call custom code, custom clean-up:
		if (cachedProvider is IDisposable d1)
			d1.Dispose();

		// Major version 8 or higher is checked, matching the OS version as reported at runtime;
		// otherwise only the provider's own cleanup runs.
		if ((Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 8) ||
			OperatingSystem.IsMacOS())
		{
			// The cached reference is cleared before the disconnect call, so a failing disconnect
			// does not leave the caller holding the old provider.
			IRawElementProviderSimple? oldProvider = cachedProvider;
			cachedProvider = null;
			Win32.UiaDisconnectProvider(oldProvider);
		}

		cachedProvider = null;
	}
	#endregion
}
