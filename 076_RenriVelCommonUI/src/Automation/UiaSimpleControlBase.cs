using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Controls;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Represents the base class for an automation provider of a simple control.
/// </summary>
/// <typeparam name="T">The type of the control to automate.</typeparam>
/// <seealso cref="IRawElementProviderSimple" />
/// <seealso cref="IDisposable" />
[ComVisibleAttribute(true)]
public class UiaSimpleControlBase<T> : IRawElementProviderSimple, IUiaViewControl, IDisposable where T : Control
{
	private int controlType;

	/// <summary>
	/// The handle is read once in the constructor, which forces handle creation; after a handle is
	/// recreated, HostRawElementProvider still refers to the old window.
	/// </summary>
	private readonly IntPtr hwnd;
	private T? owner;

	/// <summary>
	/// Gets for .NET Framework 3.0 the attribute which describes an option for <see cref="IRawElementProviderSimple"/>.
	/// </summary>
	/// <value>The attribute which describes an option for <see cref="IRawElementProviderSimple"/>.</value>
	public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

	/// <summary>
	/// Returns an <see cref="IRawElementProviderSimple"/> object specified by the propertyId.
	/// </summary>
	/// <param name="patternId">The property ID.</param>
	/// <returns>An <see cref="IRawElementProviderSimple"/> object or null if such property doesn't exist.</returns>
	[return: MarshalAs(UnmanagedType.IUnknown)]
	public virtual object? GetPatternProvider(int patternId)
	{
		return null;
	}

	/// <summary>
	/// Returns the value for the passed attribute.
	/// </summary>
	/// <param name="propertyId">The property of the control to retrieve.</param>
	/// <returns>A value that is a bridge between a UI Automation property and the underlying Win32 implementation.</returns>
	public virtual object? GetPropertyValue(int propertyId)
	{
		if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
		{
			return controlType;
		}
		else if (propertyId == AutomationElementIdentifiers.AutomationIdProperty.Id)
		{
			// The control's Name property becomes the AutomationId, so renaming a control changes
			// what test tools look up.
			return Owner.Name;
		}
		else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
		{
			return showInAutomationContentView;
		}
		else if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
		{
			return showInAutomationControlView;
		}
		else if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
		{
			return Utils.GetAccessibleControlName(Owner);
		}
		else if (propertyId == AutomationElementIdentifiers.LabeledByProperty.Id)
		{
			// A label is only reported once it has a handle, since the reference provider needs
			// the window for its host provider.
			var label = Utils.GetAccessibleLabel(Owner);
			if (label != null && label.IsHandleCreated)
			{
				return new LabelReferenceProvider(label);
			}
		}
		else if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
		{
			return !Owner.Visible;
		}
		else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
		{
			return Owner.CanSelect;
		}
		else if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
		{
			return Owner.Focused;
		}
		else if (propertyId == AutomationElementIdentifiers.NativeWindowHandleProperty.Id)
		{
			// Handle.ToInt32 is used because the UIA property expects a 32-bit int.
			if (Owner.IsHandleCreated)
				return owner.EnsureNotNull().Handle.ToInt32();
		}
		return null;
	}

	/// <summary>
	/// Gets a <see cref="IRawElementProviderSimple" /> object representing the host control.
	/// </summary>
	/// <value>The <see cref="IRawElementProviderSimple" /> object representing the host control.</value>
	/// <remarks>For information about the returned port APIs, see Raising UI Automation Events and Handling UI Automation Tasks.</remarks>
	public IRawElementProviderSimple? HostRawElementProvider
	{
		get
		{
			WinApi.Win32.UiaHostProviderFromHwnd(hwnd, out var provider);
			return provider;
		}
	}

	/// <summary>
	/// Gets the owned object.
	/// </summary>
	/// <value>The owned object.</value>
	public T Owner
	{
		get
		{
			// Any member reached through Owner after Dispose raises UIA_E_ELEMENTNOTAVAILABLE,
			// which UIA clients treat as a vanished element.
			ThrowIfDisposed();
			return owner!;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is disposed.
	/// </summary>
	/// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
	public bool IsDisposed => owner is null;

	/// <summary>
	/// Initializes a new instance of the <see cref="UiaSimpleControlBase{T}"/> class.
	/// </summary>
	/// <param name="owner">Value that indicates the owner of this instance.</param>
	/// <param name="controlType">Value that indicates the control type descriptor.</param>
	/// <remarks>
	/// For a list with valid values for <paramref name="controlType"/>, see http://msdn.microsoft.com/en-us/library/system.windows.automation.aspx (the constants of the System.Windows.Automation library).
	/// </remarks>
	public UiaSimpleControlBase(T owner, int controlType)
	{
		this.owner = owner;
		hwnd = owner.Handle;
		this.controlType = controlType;

		// Focus events are forwarded as UIA focus-changed events; Dispose must remove both
		// handlers so the control does not keep this provider alive.
		owner.GotFocus += Owner_FocusChanged;
		owner.LostFocus += Owner_FocusChanged;
	}

	#region Destructors / Constructors

	/// <inheritdoc/>
	public virtual void Dispose()
	{
		if (owner is not null)
		{
			owner.GotFocus -= Owner_FocusChanged;
			owner.LostFocus -= Owner_FocusChanged;

			// Clearing the owner is what marks the instance as disposed.
			owner = null;
		}
	}

	private void Owner_FocusChanged(object? sender, EventArgs e)
	{
		// Events from a control that is still alive can arrive after Dispose; they are dropped, as
		// is any event when no client listens.
		if (IsDisposed || !AutomationInteropProvider.ClientsAreListening)
			return;

		WinApi.Win32.UiaRaiseAutomationEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent.Id);
	}
	#endregion

	#region Internal methods

	/// <summary>
	/// Throws an element-not-available COM error if this instance is disposed.
	/// </summary>
	protected void ThrowIfDisposed()
	{
		if (IsDisposed)
			Marshal.ThrowExceptionForHR(AutomationInteropProvider.UIA_E_ELEMENTNOTAVAILABLE); // -2147220991
	}
	#endregion

	#region Private objects
	private bool showInAutomationControlView = true;
	private bool showInAutomationContentView = true;

	/// <summary>
	/// The control view flag.
	/// </summary>
	/// <value>The control view flag.</value>
	public bool ShowInAutomationControlView
	{
		get
		{
			return showInAutomationControlView;
		}
		set
		{
			showInAutomationControlView = value;
		}
	}

	/// <summary>
	/// The content view flag.
	/// </summary>
	/// <value>The content view flag.</value>
	public bool ShowInAutomationContentView
	{
		get
		{
			return showInAutomationContentView;
		}
		set
		{
			showInAutomationContentView = value;
		}
	}

	private class LabelReferenceProvider(Control label) : IRawElementProviderSimple
	{
		public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

		public object? GetPatternProvider(int patternId)
		{
			return null;

		}

		public object? GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
				return ControlType.Text.Id;

			if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
			{
				return Utils.GetAccessibleControlName(label);
			}
			else if (propertyId == AutomationElementIdentifiers.NativeWindowHandleProperty.Id)
			{
				// The handle is only given out while the label is live, so no handle of a
				// destroyed window is returned.
				if (label.IsHandleCreated && !label.IsDisposed)
					return label.Handle;
			}
			return null;
		}

		public IRawElementProviderSimple? HostRawElementProvider
		{
			get
			{
				if (label.IsDisposed || !label.IsHandleCreated)
					return null;

				WinApi.Win32.UiaHostProviderFromHwnd(label.Handle, out var provider);
				return provider;
			}
		}
	}

	#endregion
}
