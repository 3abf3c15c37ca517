/*
 * Specializes the card list automation for image cards. The list provider swaps in a card provider
 * that reports each image item's Text as its Name and its Tag as its automation id.
 */
namespace RenriVel.UI.Controls.Automation
{
	using RenriVel.Common.UI.Automation;

	public class ControlItemCardsWithImageAutomationProvider : ControlItemCardsAutomationProvider<ControlItemCardsWithImage.ImageWithTag>
	{
		public ControlItemCardsWithImageAutomationProvider(ControlItemCardsWithImage owner) : base(owner)
		{
		}

		protected override CardAutomationProvider<ControlItemCardsWithImage.ImageWithTag> CreateCardAutomationProvider(ControlItemCardsWithImage.ImageWithTag item, int idCounter)
		{
			return new ImageWithTagAutomationProvider(this, item, idCounter);
		}
	}

	public class ImageWithTagAutomationProvider : CardAutomationProvider<ControlItemCardsWithImage.ImageWithTag>
	{
		private const int AutomationIdPropertyId = 30011;

		private readonly ControlItemCardsWithImage.ImageWithTag item;

		public ImageWithTagAutomationProvider(ControlItemCardsWithImageAutomationProvider root, ControlItemCardsWithImage.ImageWithTag item, int id) : base(root, item, id)
		{
			this.item = item;
		}

		/// <summary>
		/// A Tag that is not a string yields null for the automation id; other properties fall
		/// through to the base card.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
		public override object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationIdPropertyId)
			{
				return item.Tag as string;
			}
			if (propertyId == AutomationPropertyIds.Name)
			{
				return item.Text;
			}
			return base.GetPropertyValue(propertyId);
		}
	}

}
