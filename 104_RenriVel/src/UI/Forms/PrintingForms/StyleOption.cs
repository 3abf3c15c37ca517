/*
 * Holds one style choice: a display name, a tag, a click action and child options, plus paper size
 * and address offsets that stay int.MinValue until they are assigned.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Forms.PrintingForms
{
	public class StyleOption
	{
		public string Name { get; set; }
		public object Tag { get; set; }
		public Action OnClick { get; set;}
		public List<StyleOption> Children { get; set;}

		/// <summary>
		/// int.MinValue is the default rather than 0, so a real value of 0 can be told apart from
		/// one that was never assigned.
		/// </summary>
		public int PaperWidth { get; set;} = int.MinValue;
		public int PaperHeight { get; set;} = int.MinValue;
		public int SenderAddressTopOffset { get; set;} = int.MinValue;
		public int SenderAddressRightOffset { get; set;} = int.MinValue;
		public int ReceiverAddressTopOffset { get; set;} = int.MinValue;
		public int ReceiverAddressRightOffset { get; set;} = int.MinValue;
		public StyleOption(string name, object tag)
		{
			Name = name;
			Tag = tag;
		}

	}
}
