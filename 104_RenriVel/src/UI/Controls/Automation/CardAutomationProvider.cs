/*
 * Exposes one item of a ControlItemCards control to UI Automation as a list item, with one
 * provider per item. Each provider reads its state from the owner control, which it reaches
 * through the root provider that also hands out sibling providers. Bounds are converted from the
 * control's client coordinates to screen coordinates. Selection changes go straight to
 * Owner.SelectedItems and then repaint the control.
 */
using RenriVel.Common.UI.Automation;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using λ = RenriVel.Resources.UI.Forms;

namespace RenriVel.UI.Controls.Automation;

public class CardAutomationProvider<T> : IRawElementProviderFragment,
    ISelectionItemProvider,
    IScrollItemProvider
    where T : class {
    private readonly T item;
    private readonly ControlItemCardsAutomationProvider<T> root;
    /// <summary>
    /// Second part of the runtime id, so it must differ between sibling providers.
    /// </summary>
    private readonly int id;

    public CardAutomationProvider(ControlItemCardsAutomationProvider<T> root, T contact, int id) {
        item = contact;
        this.root = root;
        this.id = id;
    }

    private ControlItemCards<T> Owner {
        get { return root.Owner; }
    }

    #region IRawElementProviderFragment interface members

    /// <summary>
    /// PointToScreen needs a live window handle, so before handle creation or after disposal an
    /// empty rectangle is reported. Example: an item at client (10, 20) in a control whose client
    /// origin is at screen (100, 200) reports (110, 220) with its own size.
    /// </summary>
    public UiaRect BoundingRectangle {
        get {
            if (Owner.IsHandleCreated && !Owner.IsDisposed) {
                Rectangle boundingRect = Owner.getItemBounds(item);
                return (new Rectangle(Owner.PointToScreen(boundingRect.Location), boundingRect.Size)).ToUiaRect();
            }

            return Rectangle.Empty.ToUiaRect();
        }
    }

    public IRawElementProviderFragmentRoot FragmentRoot {
        get { return root; }
    }

    public ProviderOptions ProviderOptions {
        get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
    }

    /// <summary>
    /// Null because the item has no window of its own.
    /// </summary>
    public IRawElementProviderSimple HostRawElementProvider {
        get { return null; }
    }

    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots() {
        return null;
    }

    /// <summary>
    /// Select, ScrollItem and Invoke requests return this same object; any other pattern gets null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.IUnknown)]
    public virtual object GetPatternProvider(int patternId) {
        return patternId switch {
            UIAutomationPatternIDs.SelectionItemPattern or
            UIAutomationPatternIDs.ScrollItemPattern or
            UIAutomationPatternIDs.InvokePattern => this,
            _ => null
        };
    }

    /// <summary>
    /// PositionInSet is 1-based, so the item at index 0 reports 1. IsOffscreen is true when the
    /// whole control is hidden or the item is scrolled out of view.
    /// </summary>
    public virtual object GetPropertyValue(int propertyId) {
        return propertyId switch {
            UIAutomationPropertyIDs.ControlType => UIAutomationControlTypeIDs.ListItem,
            UIAutomationPropertyIDs.IsKeyboardFocusable => true,
            UIAutomationPropertyIDs.HasKeyboardFocus => Owner.Focused && item.Equals(Owner.FocusedItem),
            UIAutomationPropertyIDs.IsEnabled => true,
            UIAutomationPropertyIDs.IsOffscreen => !Owner.Visible || !Owner.isItemVisible(item),
            UIAutomationPropertyIDs.PositionInSet => Owner.AllItems.IndexOf(item) + 1,
            UIAutomationPropertyIDs.SizeOfSet => Owner.ItemsCount,
            _ => null
        };
    }

    public int[] GetRuntimeId() {
        // AppendRuntimeId tells UI Automation to prefix the fragment root's runtime id to this
        // per-item id.
        return [AutomationInteropProvider.AppendRuntimeId, id];
    }

    /// <summary>
    /// Siblings are found by the item's index in AllItems. The first item has no previous sibling,
    /// the last has no next one, and an item no longer in the list (index -1) has neither. Child
    /// directions return null because cards have no children.
    /// </summary>
    public IRawElementProviderFragment Navigate(NavigateDirection direction) {
        switch (direction) {
            case NavigateDirection.PreviousSibling: {
                int index = Owner.AllItems.IndexOf(item);
                if (index >= 1) {
                    return root.getProviderForItem(Owner.AllItems[index - 1]);
                }

                break;
            }
            case NavigateDirection.NextSibling: {
                int index = Owner.AllItems.IndexOf(item);
                if (index >= 0 && index < Owner.ItemsCount - 1) {
                    return root.getProviderForItem(Owner.AllItems[++index]);
                }

                break;
            }
            case NavigateDirection.Parent: {
                return root;
            }
        }

        return null;
    }

    /// <summary>
    /// Select below does the same thing: both only assign FocusedItem.
    /// </summary>
    public void SetFocus() {
        Owner.FocusedItem = item;
    }

    #endregion

    #region ISelectionItemProvider interface members

    public bool IsSelected {
        get { return Owner.SelectedItems.Contains(item); }
    }

    public IRawElementProviderSimple SelectionContainer {
        get { return root; }
    }

    /// <summary>
    /// Ignored on single-select controls. An item already selected is not added twice, and
    /// Invalidate repaints the selection.
    /// </summary>
    public void AddToSelection() {
        if (Owner.MultiSelect) {
            if (!Owner.SelectedItems.Contains(item)) {
                Owner.SelectedItems.Add(item);
                Owner.Invalidate();
            }
        }
    }

    public void RemoveFromSelection() {
        // Keeps at least one item selected unless AllowDeselect is set. For example, with one
        // selected item and AllowDeselect false, the call changes nothing.
        if (Owner.SelectedItems.Contains(item) && (Owner.SelectedItems.Count > 1 || Owner.AllowDeselect)) {
            Owner.SelectedItems.Remove(item);
            Owner.Invalidate();
        }
    }

    public void Select() {
        Owner.FocusedItem = item;
    }

    #endregion

    #region IScrollItemProvider interface members

    public void ScrollIntoView() {
        Owner.ScrollToItem(item);
    }

    #endregion
}
