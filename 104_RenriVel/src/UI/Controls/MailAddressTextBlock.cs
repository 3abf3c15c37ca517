/*
 * A selectable chip that shows a caption and holds one mail address.
 */
using System.Collections.Generic;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Mail;

namespace RenriVel.UI.Controls
{
	public class MailAddressTextBlock : SelectableTextBlock
	{
		private MailAddress address;

		public MailAddress Address
		{
			get { return address; }
		}

		public MailAddressTextBlock(string caption, MailAddress address)
		{
			this.Text = caption;
			this.address = address;
		}

		public override object GetDataObject()
		{
			// Its data object is a read-only list holding just this address.
			return new List<MailAddress>() { Address }.AsReadOnly();
		}
	}
}
