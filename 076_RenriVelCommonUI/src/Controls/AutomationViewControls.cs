using System;
using System.ComponentModel;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// Serves UI Automation for the AutomationView controls: answers WM_GETOBJECT for the UIA root object
	/// with the control's provider (made once, on the first request) and disconnects the provider when
	/// the window handle goes away.
	/// </summary>
	internal static class AutomationViewSupport
	{
		private const int WM_GETOBJECT = 0x003D;
		private const int UiaRootObjectId = -25;

		/// <summary>
		/// Handles <paramref name="m"/> when it asks for the UIA provider; returns whether it did.
		/// </summary>
		public static bool HandleGetObject(Control control, ref Message m, ref IRawElementProviderSimple? cachedProvider, Func<IRawElementProviderSimple?> createProvider)
		{
			if (m.Msg != WM_GETOBJECT || (int)(long)m.LParam != UiaRootObjectId)
			{
				return false;
			}

			cachedProvider ??= createProvider();
			if (cachedProvider == null)
			{
				return false;
			}

			m.Result = WinApi.Win32.UiaReturnRawElementProvider(control.Handle, m.WParam, m.LParam, cachedProvider);
			return true;
		}
	}

	/// <summary>
	/// A user control that shows in the UI Automation tree with a provider of its own
	/// (<see cref="GetUIAutomationProvider"/>), by default a simple element of the control type that
	/// <see cref="GetUIAutomationControlType"/> gives.
	/// </summary>
	public class AutomationViewUserControl : UserControl, IUiaViewControl
	{
		private IRawElementProviderSimple? uiaProvider;

		[DefaultValue(true)]
		public virtual bool ShowInAutomationControlView { get; set; } = true;

		[DefaultValue(true)]
		public bool ShowInAutomationContentView { get; set; } = true;

		protected virtual int GetUIAutomationControlType() => UiaControlTypeIds.UIA_PaneControlTypeId;

		protected virtual IRawElementProviderSimple? GetUIAutomationProvider()
		{
			return new UiaSimpleControlBase<Control>(this, GetUIAutomationControlType());
		}

		protected override void WndProc(ref Message m)
		{
			if (!AutomationViewSupport.HandleGetObject(this, ref m, ref uiaProvider, GetUIAutomationProvider))
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			this.DisconnectUiaProvider(Handle, ref uiaProvider);
			base.OnHandleDestroyed(e);
		}
	}

	/// <summary>
	/// A panel that shows in the UI Automation tree; see <see cref="AutomationViewUserControl"/>.
	/// </summary>
	public class AutomationViewPanel : Panel, IUiaViewControl
	{
		private IRawElementProviderSimple? uiaProvider;

		[DefaultValue(true)]
		public virtual bool ShowInAutomationControlView { get; set; } = true;

		[DefaultValue(true)]
		public bool ShowInAutomationContentView { get; set; } = true;

		protected virtual int GetUIAutomationControlType() => UiaControlTypeIds.UIA_PaneControlTypeId;

		protected virtual IRawElementProviderSimple? GetUIAutomationProvider()
		{
			return new UiaSimpleControlBase<Control>(this, GetUIAutomationControlType());
		}

		protected override void WndProc(ref Message m)
		{
			if (!AutomationViewSupport.HandleGetObject(this, ref m, ref uiaProvider, GetUIAutomationProvider))
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			this.DisconnectUiaProvider(Handle, ref uiaProvider);
			base.OnHandleDestroyed(e);
		}
	}

	/// <summary>
	/// A plain control that shows in the UI Automation tree; see <see cref="AutomationViewUserControl"/>.
	/// </summary>
	public class AutomationViewControl : Control, IUiaViewControl
	{
		private IRawElementProviderSimple? uiaProvider;

		[DefaultValue(true)]
		public virtual bool ShowInAutomationControlView { get; set; } = true;

		[DefaultValue(true)]
		public bool ShowInAutomationContentView { get; set; } = true;

		protected virtual int GetUIAutomationControlType() => UiaControlTypeIds.UIA_PaneControlTypeId;

		protected virtual IRawElementProviderSimple? GetUIAutomationProvider()
		{
			return new UiaSimpleControlBase<Control>(this, GetUIAutomationControlType());
		}

		protected override void WndProc(ref Message m)
		{
			if (!AutomationViewSupport.HandleGetObject(this, ref m, ref uiaProvider, GetUIAutomationProvider))
			{
				base.WndProc(ref m);
			}
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			this.DisconnectUiaProvider(Handle, ref uiaProvider);
			base.OnHandleDestroyed(e);
		}
	}
}
