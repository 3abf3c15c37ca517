/*
 * Exposes indexed attachment cards to UI Automation. The list provider creates one card provider
 * per item through the base class's factory hook. Each card reports the item's name as its Name
 * and supports Invoke, which opens the attachment through the owning card control.
 */
using RenriVel.Common.UI.Automation;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.UI.Controls.IndexedAttachment;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Automation
{
	internal class ControlIndexedAttachmentCardAutomationProvider : CardAutomationProvider<IndexedAttachmentItem>, IInvokeProvider
	{
		private readonly IndexedAttachmentItem indexedAttachmentItem;
		private readonly ControlIndexedAttachmentCardListAutomationProvider root;

		public ControlIndexedAttachmentCardAutomationProvider(ControlIndexedAttachmentCardListAutomationProvider root, IndexedAttachmentItem indexedAttachmentItem, int id) : base(root, indexedAttachmentItem, id)
		{
			this.indexedAttachmentItem = indexedAttachmentItem;
			this.root = root;
		}
		/// <summary>
		/// Answers the Invoke pattern with the card itself so that Invoke below handles activation;
		/// any other pattern falls through to the base card.
		/// </summary>
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public override object GetPatternProvider(int patternId)
		{
			if (patternId == UIAutomationPatternIDs.InvokePattern)
			{
				return this;
			}
			return base.GetPatternProvider(patternId);
		}
		public override object GetPropertyValue(int propertyId)
		{
			if (propertyId == AutomationPropertyIds.Name)
			{
				return indexedAttachmentItem.Name;
			}
			return base.GetPropertyValue(propertyId);
		}

		/// <summary>
		/// The cast of root.Owner holds because the list provider's constructor only accepts a
		/// ControlIndexedAttachmentCards owner.
		/// </summary>
		public void Invoke()
		{
			if (indexedAttachmentItem is not null)
			{
				((ControlIndexedAttachmentCards)root.Owner).OpenAttachmentItem(indexedAttachmentItem);
			}
		}
	}

	public class ControlIndexedAttachmentCardListAutomationProvider : ControlItemCardsAutomationProvider<IndexedAttachmentItem>
	{
		public ControlIndexedAttachmentCardListAutomationProvider(ControlIndexedAttachmentCards owner) : base(owner)
		{
		}
		/// <summary>
		/// The base class's provider cache calls this, so each item gets this subclass rather than
		/// the plain card provider.
		/// </summary>
		protected override CardAutomationProvider<IndexedAttachmentItem> CreateCardAutomationProvider(IndexedAttachmentItem item, int idCounter)
		{
			return new ControlIndexedAttachmentCardAutomationProvider(this, item, idCounter);
		}
	}

}
