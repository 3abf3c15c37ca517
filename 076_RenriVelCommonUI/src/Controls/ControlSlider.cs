using System;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

using RenriVel.Common.UI.Automation;
using RenriVel.Common.UI.Controls.Automation;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// Slider (track bar) that exposes its value range to UI Automation through
	/// <see cref="ControlSliderAutomationProvider"/>.
	/// </summary>
	public class ControlSlider : TrackBar
	{
		private IRawElementProviderSimple? uiaProvider;

		protected override void WndProc(ref Message m)
		{
			if (!AutomationViewSupport.HandleGetObject(this, ref m, ref uiaProvider, () => new ControlSliderAutomationProvider(this)))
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
