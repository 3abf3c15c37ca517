using System;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Represents event arguments for links that wish be copied.
	/// </summary>
	public class ControlLinkCopyEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the link.
		/// </summary>
		private Link link;

		/// <summary>
		/// Gets the link.
		/// </summary>
		public Link Link
		{
			// Fixed at construction; handlers can read it but not replace it.
			get
			{
				return this.link;
			}
		}

		/// <summary>
		/// Gets/sets the text to copy.
		///
		/// Event handler can replace the TextToCopy string with whatever string
		/// they want.
		/// </summary>
		private string textToCopy;

		/// <summary>
		/// Gets/sets the text to copy.
		///
		/// Event handler can replace the TextToCopy string with whatever string
		/// they want.
		/// </summary>
		public string TextToCopy
		{
			get
			{
				return this.textToCopy;
			}
			// A handler may replace the text; the raiser then copies whatever value is left here
			// after the event.
			set
			{
				this.textToCopy = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlLinkCopyEventArgs"/> class
		/// </summary>
		/// <param name="mylink">The Link.</param>
		/// <param name="textToCopy">The text that will be used for copying.</param>
		public ControlLinkCopyEventArgs(Link mylink, string textToCopy)
		{
			this.link = mylink;
			this.textToCopy = textToCopy;
		}
	}
}
