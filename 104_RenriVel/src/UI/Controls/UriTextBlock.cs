/*
 * A selectable chip that displays a caption bound to a Uri.
 */
using System;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls
{
	public class UriTextBlock : SelectableTextBlock
	{
		private Uri address;

		public Uri Address
		{
			get { return address; }
		}

		public UriTextBlock(string caption, Uri address)
		{
			this.Text = caption;
			this.address = address;
		}
	}
}
