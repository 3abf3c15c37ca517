using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Provide basic or common elements of the UI Automation interoperability.
/// </summary>
public static class AutomationInteropProvider
{
	/// <summary>
	/// The root object from the UIA core.
	/// </summary>
	public const int RootObjectId = -25;

	/// <summary>
	/// The maximum number of <see cref="WinApi.Win32.UiaRaiseStructureChangedEvent" /> calls to make before invalidating the root.
	/// </summary>
	public const int InvalidateLimit = 0x14;

	/// <summary>
	/// Instructs the framework to append the resource ID of the control with this unique ID to the generated runtime ID. This mechanism minimizes collisions with default system runtime IDs because system IDs do not use this ID. Therefore, the number of potential IDs for assignment is greater than the number of IDs that are passed to the system for assignment. Use this ID as the first element of the runtime ID.
	/// </summary>
	/// <remarks>
	///	<para>WARNING: Your control should make no assumptions about the uniqueness of this ID within the HWND: non-client part that hosts your control might generate runtime IDs that are identical to your client area control.</para>
	///	<para>NOTE: UI Automation might generate runtime IDs that include multiple references to the resource ID, especially if your control is hosted in another framework such as WPF.</para>
	/// </remarks>
	public const int AppendRuntimeId = 3;

	/// <summary>
	/// The maximum number items to invalidate before raising a global property change to invalidate all items.
	/// </summary>
	public const int ItemsInvalidateLimit = 5;

	/// <summary>
	/// The UIA E ELEMENTNOTAVAILABLE error code. The underlying HWND, and therefore provider, no longer exists.
	/// </summary>
	public const int UIA_E_ELEMENTNOTAVAILABLE = unchecked((int)0x80040201);

	/// <summary>
	/// The UIA E NOTSUPPORTED error code. Automation elements with this error code are not participating in the content view of the tree.
	/// </summary>
	public const int UIA_E_NOTSUPPORTED = unchecked((int)0x80040204);

	/// <summary>
	/// Gets a value indicating whether any UI Automation clients are listening.
	/// </summary>
	public static bool ClientsAreListening => WinApi.Win32.UiaClientsAreListening();
}
