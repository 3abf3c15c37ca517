/*
 * Binds the receipt page's two checkboxes and three radio buttons to Program.Settings:
 * LoadSettings copies stored values into the controls, SaveSettingsInternal writes them back, and
 * GetAllowedControls maps each setting name to its controls.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Controls.SettingsControls
{
	public partial class ControlSettingsReceipts : ControlSettingsBase
	{
		public ControlSettingsReceipts()
		{
			InitializeComponent();
		}

		public override void LoadSettings()
		{
			check_Receipts_AlwaysRequestReceipt.Checked = Program.Settings.AlwaysRequestReceipt;
			check_Receipts_AlwaysRequestDeliveryReceipt.Checked = Program.Settings.AlwaysRequestDeliveryReceipt;

			// Mode 0 selects Never and 1 selects Always; any other value, such as 2, selects
			// Notify.
			switch (Program.Settings.ReturningRequestMode)
			{
				case 0:
					radio_Receipts_ReadReceiptsNever.Checked = true;
					break;

				case 1:
					radio_Receipts_ReadReceiptsAlways.Checked = true;
					break;

				default:
					radio_Receipts_ReadReceiptsNotify.Checked = true;
					break;
			}
		}

		public override void SaveSettingsInternal()
		{
			Program.Settings.AlwaysRequestReceipt = check_Receipts_AlwaysRequestReceipt.Checked;
			Program.Settings.AlwaysRequestDeliveryReceipt = check_Receipts_AlwaysRequestDeliveryReceipt.Checked;

			// Reverses the load mapping: when neither Never nor Always is checked, 2 is stored, so
			// Notify round-trips.
			if (radio_Receipts_ReadReceiptsNever.Checked)
				Program.Settings.ReturningRequestMode = 0;
			else if (radio_Receipts_ReadReceiptsAlways.Checked)
				Program.Settings.ReturningRequestMode = 1;
			else
				Program.Settings.ReturningRequestMode = 2;
		}

		/// <summary>
		/// ReturningRequestMode lists all three radios because together they edit one integer
		/// setting.
		/// </summary>
		protected override System.Collections.Generic.Dictionary<string, Control[]> GetAllowedControls()
		{
			return new System.Collections.Generic.Dictionary<string, Control[]>
			{
				{ "AlwaysRequestDeliveryReceipt", [check_Receipts_AlwaysRequestDeliveryReceipt] },
				{ "AlwaysRequestReceipt", [check_Receipts_AlwaysRequestReceipt] },

				{ "ReturningRequestMode", [radio_Receipts_ReadReceiptsNever, radio_Receipts_ReadReceiptsNotify, radio_Receipts_ReadReceiptsAlways] }
			};
		}
	}
}
