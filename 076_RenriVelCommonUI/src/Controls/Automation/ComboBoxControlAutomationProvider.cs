/*
 * Exposes a ComboBoxControl to UI Automation as a three-level tree: the combo box root, one list
 * fragment, and one list-item fragment per item string. The root answers Invoke, Selection and
 * ExpandCollapse by driving the owner's drop-down and by delegating selection queries to the list
 * provider. That provider exists only when GetItems returned non-null at construction. The list
 * provider builds its item providers once, keeps each item's IsSelected flag in step with the
 * owner's selection events, and serves sibling navigation by index. Selecting an item writes its
 * index back to the owner through SetSelectedIndex.
 */
using System.Linq;
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Automation;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.UI.Controls;

namespace RenriVel.Common.UI.Controls.Automation
{
    public class ComboBoxControlAutomationProvider : UiaRootControlBase<ComboBoxControl>, 
        IInvokeProvider, ISelectionProvider, IExpandCollapseProvider
    {
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public override object GetPatternProvider(int patternId)
        {
            // The root returns itself for the three patterns it implements; any other pattern id
            // falls back to the base class.
            if(patternId == InvokePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            if(patternId == SelectionPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return base.GetPatternProvider(patternId);
        }

        public override IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // The list fragment is the root's only child, so first and last child both return it;
            // this is null when the combo box had no items list.
            switch(direction)
            {
                case NavigateDirection.FirstChild:
                case NavigateDirection.LastChild:
                    return listProvider;
            }

            return null;
        }

        /// <summary>
        /// Invoke and Expand both only open the drop-down.
        /// </summary>
        public void Invoke()
        {
            Owner.ShowDropDown();
        }

        /// <summary>
        /// Without a list provider, the combo reports single selection, selection required and an
        /// empty selection array.
        /// </summary>
        public bool CanSelectMultiple => listProvider?.CanSelectMultiple ?? false;
        public bool IsSelectionRequired => listProvider?.IsSelectionRequired ?? true;
        public IRawElementProviderSimple[] GetSelection() => listProvider?.GetSelection() ?? System.Array.Empty<IRawElementProviderSimple>();
        
        public void Expand()
        {
            Owner.ShowDropDown();
        }

        public void Collapse()
        {
            Owner.HideDropDown(System.Windows.Forms.ToolStripDropDownCloseReason.CloseCalled);
        }

        public ExpandCollapseState ExpandCollapseState
        {
            get
            {
                // Maps the owner's open flag onto two states only; PartiallyExpanded and LeafNode
                // are never reported.
                if (!Owner.IsDropDownOpen)
                {
                    return ExpandCollapseState.Collapsed;
                }

                return ExpandCollapseState.Expanded;
            }
        }

        private readonly ComboBoxControlListAutomationProvider listProvider;
        
        public ComboBoxControlAutomationProvider(ComboBoxControl comboBox) : base(comboBox, ControlType.ComboBox.Id)
        {
            // The list provider is created only if GetItems returns non-null at this moment.
            if (comboBox.GetItems() != null)
            {
                listProvider = new ComboBoxControlListAutomationProvider(this, comboBox);
            }
        }
    }

    /// <summary>
    /// Fragment for the drop-down list under the combo root. It is the fragment root for its item
    /// children and reports the Selection pattern.
    /// </summary>
    public class ComboBoxControlListAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, IRawElementProviderFragmentRoot, ISelectionProvider
    {
        private readonly ComboBoxControl owner;
        
        private readonly ComboBoxControlAutomationProvider root;
        /// <summary>
        /// Multi-select is decided by the owner's runtime type alone.
        /// </summary>
        private bool IsMultiSelect => owner is ComboBoxCheckBoxMultiselect;

        private readonly System.Collections.Generic.List<ComboBoxControlListItemAutomationProvider> itemsProviders = new System.Collections.Generic.List<ComboBoxControlListItemAutomationProvider>();
        
        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        public IRawElementProviderSimple HostRawElementProvider => null;

        public UiaRect BoundingRectangle
        {
            get
            {
                // When the owner has a popup helper, its bounds are converted to a UIA rectangle;
                // otherwise the list reports an empty rectangle.
                if (Owner.PopupHelper != null)
                {
                    return RenriVel.Common.UI.Automation.Utils.ToUiaRect(owner.PopupHelper.Bounds);
                }

                return UiaRect.Empty;
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot => root;
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            if(patternId == SelectionPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if(propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.List.Id;
            }

            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                // The list has no name of its own and reuses the root's Name value.
                return root.GetPropertyValue(propertyId);
            }

            if(propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
            {
                return Owner.IsDropDownOpen;
            }

            return null;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return root;
                case NavigateDirection.FirstChild:
                    // FirstOrDefault and LastOrDefault return null when there are no items, which
                    // UIA reads as no child.
                    return itemsProviders.FirstOrDefault();
                case NavigateDirection.LastChild:
                    return itemsProviders.LastOrDefault();
                default:
                    return null;
            }
        }

        public int[] GetRuntimeId()
        {
            return new int[] { AutomationInteropProvider.AppendRuntimeId, 1 };
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots() => null;

        public void SetFocus()
        {
            
        }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y) => null;

        public IRawElementProviderFragment GetFocus()
        {
            return null;
        }

        public bool CanSelectMultiple => IsMultiSelect;
        /// <summary>
        /// Multi-select lists allow an empty selection, and single-select ones require a selection.
        /// </summary>
        public bool IsSelectionRequired => !IsMultiSelect;
        public IRawElementProviderSimple[] GetSelection()
        {
            // Reads the cached IsSelected flags, so the result is only as current as the last
            // refreshSelectionForItems call.
            var arr = itemsProviders.Where(p => p.IsSelected).ToArray();
            return arr;
        }

        internal ComboBoxControl Owner => owner;

        public ComboBoxControlListAutomationProvider(ComboBoxControlAutomationProvider root, ComboBoxControl owner)
        {
            this.root = root;
            this.owner = owner;

            // ToList reads the items once. Each item's list position becomes its provider's Index,
            // which is used for navigation, the runtime id and Select.
            var inputItems = owner.GetItems()?.ToList();
            if (inputItems!=null)
            {
                for (int i = 0; i < inputItems.Count; i++)
                {
                    itemsProviders.Add(new ComboBoxControlListItemAutomationProvider(this, inputItems[i], i));
                }
            }

            // Initial sync, so selection state is right before any change event fires.
            refreshSelectionForItems();

            // Only these two owner types raise an event that refreshes the flags; for any other
            // ComboBoxControl the flags stay as set here. The lambdas are never detached, so the
            // owner's event keeps a reference to this provider.
            if(owner is ComboBoxWithDataGrid comboWithGrid)
            {
                comboWithGrid.SelectedIndexChanged += (_, _) => refreshSelectionForItems();
            } else
            {
                if(owner is ComboBoxCheckBoxMultiselect multiSelect)
                {
                    multiSelect.SelectionChanged += (_, _) => refreshSelectionForItems();
                }
            }
        }

        internal ComboBoxControlListItemAutomationProvider GetProviderForIndex(int index)
        {
            // Out-of-range indexes return null, which ends sibling navigation at either end; with
            // 3 items, index -1 or 3 gives null.
            if (index >= 0 && index < itemsProviders.Count)
            {
                return itemsProviders[index];
            } else
            {
                return null;
            }
        }

        private void refreshSelectionForItems()
        {
            if (owner is ComboBoxCheckBoxMultiselect multiSelect)
            {
                // Multi-select matches items by their text through SelectedItems.Contains, while
                // single-select below matches by position.
                foreach (var item in itemsProviders)
                {
                    item.IsSelected = multiSelect.SelectedItems.Contains(item.Item);
                }
            } else
            {
                // An index that matches no provider, such as a negative one, leaves every item
                // unselected.
                var selectedIndex = Owner.GetSelectedIndex();
                foreach (var item in itemsProviders)
                {
                    item.IsSelected = item.Index == selectedIndex;
                }
            }
        }
    }

    /// <summary>
    /// Fragment for one item string at a fixed position. It reports the SelectionItem pattern, and
    /// the parent list sets its IsSelected flag.
    /// </summary>
    public class ComboBoxControlListItemAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, ISelectionItemProvider
    {
        private readonly ComboBoxControlListAutomationProvider root;
        /// <summary>
        /// Item text, reported as the automation Name and used for multi-select matching.
        /// </summary>
        public readonly string Item;
        public readonly int Index;

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        public IRawElementProviderSimple HostRawElementProvider => null;

        public UiaRect BoundingRectangle => UiaRect.Empty;

        public IRawElementProviderFragmentRoot FragmentRoot => root;
        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
            if(patternId == SelectionItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.ListItem.Id;
            }

            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return Item;
            }

            return null;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return root;
                case NavigateDirection.PreviousSibling:
                    // Siblings are found by index through the parent, so the first item has no
                    // previous sibling and the last has no next sibling.
                    return root.GetProviderForIndex(Index - 1);
                case NavigateDirection.NextSibling:
                    return root.GetProviderForIndex(Index + 1);
                default:
                    return null;
            }
        }

        public int[] GetRuntimeId()
        {
            // Appending the index gives each item a runtime id that differs from its siblings'
            // ids.
            return new int[] { AutomationInteropProvider.AppendRuntimeId, Index };
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots() => null;

        /// <summary>
        /// Focusing an item selects it.
        /// </summary>
        public void SetFocus()
        {
            Select();
        }
        
        /// <summary>
        /// Set by the parent list's refresh; assigning it does not change the owner's selection.
        /// </summary>
        public bool IsSelected { get; set; }

        public IRawElementProviderSimple SelectionContainer => root;

        public void Select()
        {
            // Writes the index to the owner. IsSelected updates only if the owner then raises one
            // of the events the list listens to.
            root.Owner.SetSelectedIndex(Index);
        }

        public void AddToSelection()
        {
            
        }

        public void RemoveFromSelection()
        {
            
        }

        public ComboBoxControlListItemAutomationProvider(ComboBoxControlListAutomationProvider root, string item, int index)
        {
            this.root = root;
            this.Item = item;
            this.Index = index;
        }
    }
}
