/*
 * An image card list of every cached account avatar, drawn without text; the items are built once
 * at construction, each with empty text and a null tag, and are not loaded in design mode.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using System.ComponentModel;
using System.Linq;

namespace RenriVel.UI.Controls
{
	public class ControlAccountAvatarList : ControlItemCardsWithImage
	{
		/// <summary>
		/// Matches the false set in the constructor, so the designer does not serialize the
		/// default.
		/// </summary>
		[DefaultValueAttribute(false)]
		public override bool DrawItemText
		{
			get
			{
				return base.DrawItemText;
			}
			set
			{
				base.DrawItemText = value;
			}
		}

		public ControlAccountAvatarList()
		{
			DrawItemText = false;

			if (!UIUtils.DesignMode)
			{
				var bindings = new BindableList<ImageWithTag>(
					AccountAvatarCache.AllAvatars.Select(i => new ImageWithTag(i, string.Empty, null)).ToList());

				SetItemList(bindings);
			}
		}
	}
}
