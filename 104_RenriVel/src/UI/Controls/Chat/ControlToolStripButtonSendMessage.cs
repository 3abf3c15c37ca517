namespace RenriVel.UI.Controls.Chat
{
	/// <summary>
	/// Tool strip button for sending a message.
	/// </summary>
	public class ControlToolStripButtonSendMessage : RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton
	{
		public ControlToolStripButtonSendMessage()
		{
			// The shared Send image list is used for every instance.
			this.ImageList = RenriVel.MultiResImageResources.Send;
		}
	}
}
