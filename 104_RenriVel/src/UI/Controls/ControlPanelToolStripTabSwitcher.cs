using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
	/// <summary>
	/// Tab switcher whose tabs are the buttons of a tool strip (<see cref="BoundToolStrip"/>): a
	/// button whose Tag names a panel activates that panel when clicked, and the button of the
	/// current panel stays checked.
	/// </summary>
	public class ControlPanelToolStripTabSwitcher : ControlPanelTabSwitcher
	{
		private ControlToolStrip.ControlToolStrip boundToolStrip;

		[DefaultValue(null)]
		public ControlToolStrip.ControlToolStrip BoundToolStrip
		{
			get
			{
				return this.boundToolStrip;
			}
			set
			{
				if (this.boundToolStrip == value)
				{
					return;
				}
				if (this.boundToolStrip != null)
				{
					this.boundToolStrip.ItemClicked -= this.boundToolStrip_ItemClicked;
				}
				this.boundToolStrip = value;
				if (this.boundToolStrip != null)
				{
					this.boundToolStrip.ItemClicked += this.boundToolStrip_ItemClicked;
				}
			}
		}

		private void boundToolStrip_ItemClicked(object sender, RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemEventArgs e)
		{
			if (e.Item.Tag is string panelName)
			{
				base.ActivatePanel(panelName);
			}
		}

		protected override void OnAfterPanelActivated(PanelEventArgs e)
		{
			base.OnAfterPanelActivated(e);
			if (this.boundToolStrip == null)
			{
				return;
			}
			// Only the buttons bound to a panel take part; other items of the strip keep their state.
			foreach (ControlToolStripButton button in this.boundToolStrip.Items.OfType<ControlToolStripButton>().Where(b => b.Tag is string))
			{
				button.Checked = e.Panel != null && (string)button.Tag == e.Panel.Name;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.BoundToolStrip = null;
			}
			base.Dispose(disposing);
		}
	}
}
