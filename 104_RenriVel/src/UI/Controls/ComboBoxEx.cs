using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Extended ComboBox
	/// </summary>
	public class ComboBoxEx : ComboBox
	{
		public ComboBoxEx()
			: base()
		{ }

		private bool autoSizedDropDown = true;
		/// <summary>
		/// Gets or sets a value indicating whether drop down width should be adjusted.
		/// </summary>
		[DefaultValue(true)]
		public bool AutoSizedDropDown
		{
			get
			{
				return autoSizedDropDown;
			}
			set
			{
				autoSizedDropDown = value;
			}
		}

		/// <summary>
		/// On drop down event
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnDropDown(EventArgs e)
		{
			if (autoSizedDropDown)
			{
				// Starting from the control width means the list is never narrower than the box.
				int width = Width;
				foreach (Object s in Items)
				{
					ListControlConvertEventArgs c = new ListControlConvertEventArgs(s, typeof(string), s);
					// Items pass through OnFormat so the measured text matches the text that
					// Format handlers display.
					OnFormat(c);

					Size textSize = TextRenderer.MeasureText(c.Value.ToString(), Font);

					int newWidth = textSize.Width + 4;
					if (width < newWidth)
					{
						width = newWidth;
					}
				}

				// With more items than MaxDropDownItems the list shows a scroll bar, so its width
				// is added.
				if (Items.Count > MaxDropDownItems)
				{
					width = width + SystemInformation.VerticalScrollBarWidth;
				}

				// The list is never wider than 400 pixels, however long an item is.
				DropDownWidth = Math.Min(width, 400);
			}
			// The width is set before the base call so the list opens at the new size.
			base.OnDropDown(e);
		}
	}
}
