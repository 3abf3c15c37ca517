/*
 * Makes a card list control visible to UI Automation as a list root that supports the Scroll and
 * Selection patterns. Child elements are card providers created on first request and cached per
 * item, so the same item keeps the same provider and id across calls. Scroll queries and commands
 * go through a UiaScrollProvider built from four callbacks. These read and write the owner's
 * horizontal and vertical ScrollInfo, measuring positions from MinValue and clamping them to a
 * shared maximum. Owner events for focus and item-count changes are raised as UIA focus-changed
 * and structure-changed events.
 */
namespace RenriVel.UI.Controls.Automation
{
	using RenriVel.Collections;
	using RenriVel.Common.UI;
	using RenriVel.Common.UI.Automation;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Automation;
	using System.Windows.Automation.Provider;
	using System.Windows.Forms;
	using WinApi;

	public class ControlItemCardsAutomationProvider<T> : UiaRootControlBase<ControlItemCards<T>>, ISelectionProvider where T : class
	{
		private const int ListControlTypeId = 50008;

		private readonly UiaScrollProvider scrollProvider;
		/// <summary>
		/// Keyed by item, so repeated lookups for the same item return the same provider object.
		/// </summary>
		private readonly WeakDictionary<T, CardAutomationProvider<T>> cachedProviders = new();
		/// <summary>
		/// Incremented before each new provider is created, so ids start at 1 and are never handed
		/// out twice.
		/// </summary>
		private int idCounter = 0;
		
		public ControlItemCardsAutomationProvider(ControlItemCards<T> owner) : base(owner, ListControlTypeId)
		{
			scrollProvider = new UiaScrollProvider(this,
				() => getScrollMetrics(Owner.HScrollInfo),
				() => getScrollMetrics(Owner.VScrollInfo),
				(horizontalAmount, verticalAmount) =>
				{
					if (horizontalAmount != ScrollAmount.NoAmount)
					{
						setScrollValue(true, horizontalAmount);
					}
					if (verticalAmount != ScrollAmount.NoAmount)
					{
						setScrollValue(false, verticalAmount);
					}
				},
				(horizontalPercent, verticalPercent) =>
				{
					// A negative percent means that axis is not to be scrolled, so only
					// non-negative values are applied.
					if (horizontalPercent >= 0)
					{
						setScrollPercent(true, horizontalPercent);
					}
					if (verticalPercent >= 0)
					{
						setScrollPercent(false, verticalPercent);
					}
				}
			);
			
			owner.FocusedItemChanged += Owner_FocusedItemChanged;
			owner.ItemsCountChanged += Owner_ItemsCountChanged;
			owner.GotFocus += Owner_GotFocus;
		}
		
		private void Owner_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
		{
			Win32.UiaRaiseAutomationEvent(this, UIAControlEventIds.UIA_StructureChangedEventId);
		}
		private void Owner_GotFocus(object sender, EventArgs e)
		{
			raiseFocusChange();
		}
		private void Owner_FocusedItemChanged(object sender, EventArgs e)
		{
			raiseFocusChange();
		}
		private void raiseFocusChange()
		{
			// No focus event is raised after disposal, when no item is focused, or when no
			// automation client is listening.
			if (!IsDisposed)
			{
				var provider = getProviderForItem(Owner.FocusedItem);
				if (provider is not null && RenriVel.Common.UI.Automation.AutomationInteropProvider.ClientsAreListening)
				{
					Win32.UiaRaiseAutomationEvent(provider, UIAControlEventIds.UIA_AutomationFocusChangedEventId);
				}
			}
		}

		[return: MarshalAs(UnmanagedType.IUnknown)]
		public override object GetPatternProvider(int patternId)
		{
			if (patternId == UIAutomationPatternIDs.ScrollPattern)
			{
				return scrollProvider;
			}
			if (patternId == UIAutomationPatternIDs.SelectionPattern)
			{
				return this;
			}
			return base.GetPatternProvider(patternId);
		}
		public override object GetPropertyValue(int propertyId)
		{
			if (scrollProvider.TryGetPropertyValue(propertyId, out var value))
			{
				return value;
			}
			return base.GetPropertyValue(propertyId);
		}

		public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			// x and y arrive in screen coordinates; they are truncated to int and converted to
			// client coordinates before hit-testing, and a point that hits no item yields null.
			if (Owner.GetItemByPosition(Owner.PointToClient(new Point((int)x, (int)y))) is T item)
			{
				return getProviderForItem(item);
			}
			return null;
		}
		public override IRawElementProviderFragment GetFocus()
		{
			return getProviderForItem(Owner.FocusedItem);
		}
		public override IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			// Only FirstChild and LastChild are answered here; an empty list and every other
			// direction return null.
			switch (direction)
			{
				case NavigateDirection.FirstChild:
					if (Owner.ItemsCount > 0)
					{
						return getProviderForItem(Owner.GetItem(0));
					}
					break;
				case NavigateDirection.LastChild:
					if (Owner.ItemsCount > 0)
					{
						return getProviderForItem(Owner.GetItem(Owner.ItemsCount - 1));
					}
					break;
			}
			return null;
		}

		public bool CanSelectMultiple => Owner.MultiSelect;
		public bool IsSelectionRequired => false;

		public IRawElementProviderSimple[] GetSelection()
		{
			// An empty selection returns null rather than an empty array.
			if (Owner.SelectedItems.Count > 0)
			{
				var l = new List<IRawElementProviderSimple>();
				foreach (var item in Owner.SelectedItems)
				{
					var provider = getProviderForItem(item);
					l.Add(provider);
				}
				return l.ToArray();
			}
			return null;
		}

		private static UiaScrollMetrics getScrollMetrics(ScrollInfo info)
		{
			var maximum = getScrollMaximum(info);
			// Example: MinValue 0, MaxValue 99 and LargeChange 10 give maximum 90, content size
			// 100 and viewport 10, and a Value of 95 reports position 90.
			var currentPosition = Math.Clamp(info.Value - info.MinValue, 0, maximum);
			var visibleAmount = Math.Max(0, info.MaxValue - info.MinValue + 1);
			return new UiaScrollMetrics(
				isScrollable: info.Visible && info.Enabled,
				position: currentPosition,
				maximum: maximum,
				viewportSize: Math.Max(0, info.LargeChange),
				contentSize: visibleAmount
			);
		}
		private static int getScrollMaximum(ScrollInfo info)
		{
			// The furthest position still leaves one full page visible: the span MaxValue −
			// MinValue + 1 minus LargeChange, never below 0.
			return Math.Max(0, info.MaxValue - info.LargeChange + 1 - info.MinValue);
		}
		private void setScrollValue(bool horizontal, ScrollAmount amount)
		{
			var info = horizontal ? Owner.HScrollInfo : Owner.VScrollInfo;
			// Unknown amounts give a delta of 0, which still re-clamps the current value and
			// writes it back.
			var delta = amount switch
			{
				ScrollAmount.LargeDecrement => -info.LargeChange,
				ScrollAmount.SmallDecrement => -info.SmallChange,
				ScrollAmount.SmallIncrement => info.SmallChange,
				ScrollAmount.LargeIncrement => info.LargeChange,
				_ => 0
			};
			setScrollInfo(horizontal, info, info.Value + delta);
		}
		private void setScrollPercent(bool horizontal, double percent)
		{
			var info = horizontal ? Owner.HScrollInfo : Owner.VScrollInfo;
			var maximum = getScrollMaximum(info);
			// The percent maps onto 0..maximum and rounds away from zero; for example, 50 percent
			// of maximum 90 gives MinValue + 45.
			var value = info.MinValue + (int)Math.Round(maximum * percent / 100.0, MidpointRounding.AwayFromZero);
			setScrollInfo(horizontal, info, value);
		}
		private void setScrollInfo(bool horizontal, ScrollInfo info, int value)
		{
			var maximum = getScrollMaximum(info);
			// Clamping relative to MinValue keeps Value between MinValue and MinValue + maximum;
			// the info is then assigned back through the owner's property.
			info.Value = info.MinValue + Math.Clamp(value - info.MinValue, 0, maximum);
			if (horizontal)
			{
				Owner.HScrollInfo = info;
			}
			else
			{
				Owner.VScrollInfo = info;
			}
		}

		/// <summary>
		/// Returns null for a null item; otherwise it returns the cached provider or creates one
		/// through CreateCardAutomationProvider and stores it under that item.
		/// </summary>
		protected internal CardAutomationProvider<T> getProviderForItem(T item)
		{
			if (item is null)
			{
				return null;
			}

			if (cachedProviders.TryGetValue(item, out var provider))
			{
				return provider;
			}
			else
			{
				idCounter++;
				provider = CreateCardAutomationProvider(item, idCounter);
				cachedProviders[item] = provider;
				return provider;
			}
		}

		/// <summary>
		/// Subclasses override this to supply a card provider with extra patterns or properties; it
		/// is called once for each uncached item.
		/// </summary>
		protected virtual CardAutomationProvider<T> CreateCardAutomationProvider(T item, int idCounter)
		{
			return new CardAutomationProvider<T>(this, item, idCounter);
		}

	}

}
