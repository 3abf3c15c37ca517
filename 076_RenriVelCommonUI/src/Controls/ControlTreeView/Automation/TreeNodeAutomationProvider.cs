/*
 * Exposes one TreeNode of the owner tree control to UI Automation as a tree item fragment. It
 * answers property queries, navigation and the expand/collapse, scroll, selection, read-only value
 * and toggle patterns by reading or changing the node and the Owner control, both reached through
 * the root provider. Sibling, child and parent navigation asks the root's getProviderForNode for
 * the neighbouring node's provider, so this class never builds providers itself. The runtime id
 * comes from the id passed in at construction.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlTreeView.Automation;

public class TreeNodeAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, IExpandCollapseProvider,
    IScrollItemProvider, ISelectionItemProvider, IValueProvider, IToggleProvider
{
    private readonly TreeNode node;
    private readonly ControlTreeViewAutomationProvider root;
    private readonly int id;

    public UiaRect BoundingRectangle
    {
        get
        {
            // RowBoundsForNode gives client coordinates. Until the handle exists this reports an
            // empty rectangle; otherwise it moves the row's location to screen coordinates and
            // keeps its size.
            Rectangle nodeBounds = root.Owner.RowBoundsForNode(node);
            return (!root.Owner.IsHandleCreated
                    ? Rectangle.Empty
                    : new Rectangle(root.Owner.PointToScreen(nodeBounds.Location), nodeBounds.Size))
                .ToUiaRect();
        }
    }

    public IRawElementProviderFragmentRoot FragmentRoot => root;

    public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

    public IRawElementProviderSimple HostRawElementProvider => null;

    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots() => null;

    [return: MarshalAs(UnmanagedType.IUnknown)]
    public object GetPatternProvider(int patternId)
    {
        // This object implements every pattern itself, so the supported ids return this and any
        // other id returns null.
        if (patternId == ExpandCollapsePatternIdentifiers.Pattern.Id
            || patternId == ScrollItemPatternIdentifiers.Pattern.Id
            || patternId == ValuePatternIdentifiers.Pattern.Id
            || patternId == SelectionItemPatternIdentifiers.Pattern.Id)
        {
            return this;
        }
        // Toggle is offered only while the owner shows checkboxes, in line with ToggleState.
        if (root.Owner.ShowCheckboxes && patternId == TogglePatternIdentifiers.Pattern.Id)
        {
            return this;
        }
        return null;
    }

    public object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return (int)AutomationControlTypes.TreeItem;
        }
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return node.Text;
        }
        if (propertyId == UiaElementPropertyIds.UIA_LevelPropertyId)
        {
            return node.Level;
        }
        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.HasKeyboardFocusProperty.Id)
        {
            // Reports focus only when the owner control is focused and this node is its selected
            // node.
            return root.Owner.Focused && root.Owner.SelectedNode == node;
        }
        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
        {
            // Offscreen when the whole control is hidden or isNodeVisible reports the node as not
            // visible.
            return !root.Owner.Visible || !root.Owner.isNodeVisible(node);
        }
        if (propertyId == AutomationElementIdentifiers.SizeOfSetProperty.Id)
        {
            // A node without a Parent reports 0 for both SizeOfSet and PositionInSet. For the
            // third of five children, SizeOfSet is 5 and PositionInSet is IndexOf 2 + 1 = 3.
            return node.Parent != null ? node.Parent.Nodes.Count : 0;
        }
        if (propertyId == AutomationElementIdentifiers.PositionInSetProperty.Id)
        {
            return node.Parent != null ? node.Parent.Nodes.IndexOf(node) + 1 : 0;
        }
        return null;
    }

    public int[] GetRuntimeId()
    {
        // Pairs the constant 3 with this node's id, so runtime ids are unique only if the caller
        // passes unique ids.
        return [3, id];
    }

    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.PreviousSibling:
                return root.getProviderForNode(node.PrevNode);
            case NavigateDirection.NextSibling:
                return root.getProviderForNode(node.NextNode);
            case NavigateDirection.Parent:
                {
                    // A node with no Parent has no parent element, so null is returned.
                    if (node.Parent == null)
                    {
                        return null;
                    }
                    // When the parent's Level is 0, the root provider is returned instead of a
                    // provider for that parent node.
                    if (node.Parent.Level == 0)
                    {
                        return root;
                    }
                    return root.getProviderForNode(node.Parent);
                }
            case NavigateDirection.FirstChild:
                if (node.HasChildren)
                {
                    return root.getProviderForNode(node.Nodes[0]);
                }
                // A leaf has no children, so this falls through to the null result.
                break;
            case NavigateDirection.LastChild:
                if (node.HasChildren)
                {
                    return root.getProviderForNode(node.Nodes[node.Nodes.Count - 1]);
                }
                break;
        }
        return null;
    }

    public void SetFocus()
    {
        root.Owner.SelectedNode = node;
    }

    public ExpandCollapseState ExpandCollapseState
    {
        get
        {
            if (!node.HasChildren)
            {
                return ExpandCollapseState.LeafNode;
            }
            if (!node.IsExpanded)
            {
                return ExpandCollapseState.Collapsed;
            }
            return ExpandCollapseState.Expanded;
        }
    }

    public void Expand()
    {
        node.Expand();
    }

    public void Collapse()
    {
        node.Collapse();
    }

    public void ScrollIntoView()
    {
        root.Owner.EnsureNodeVisible(node);
    }

    /// <summary>
    /// Selection is single: only the owner's SelectedNode counts as selected.
    /// </summary>
    public bool IsSelected => root.Owner.SelectedNode == node;

    public IRawElementProviderSimple SelectionContainer => root;

    public void AddToSelection()
    {
        root.Owner.SelectedNode = node;
    }

    public void RemoveFromSelection()
    {
        // This clears the owner's selection whether or not this node was the one selected.
        root.Owner.SelectedNode = null;
    }

    public void Select()
    {
        root.Owner.SelectedNode = node;
    }

    public string Value => node.Text;

    public bool IsReadOnly => true;

    /// <summary>
    /// The input is ignored, which matches IsReadOnly being true.
    /// </summary>
    public void SetValue([MarshalAs(UnmanagedType.LPWStr)] string value) { }

    public void Toggle()
    {
        // Flips between checked and unchecked only, so toggling never produces an indeterminate
        // state.
        node.Checked = !node.Checked;
    }

    public ToggleState ToggleState
    {
        get
        {
            // On and Off are reported only when both the owner and this node show a checkbox;
            // otherwise the state is Indeterminate.
            if (root.Owner.ShowCheckboxes && node.ShowCheckbox)
            {
                if (!node.Checked)
                {
                    return ToggleState.Off;
                }
                return ToggleState.On;
            }
            return ToggleState.Indeterminate;
        }
    }

    /// <summary>
    /// The root supplies the Owner control and the provider lookup, and id is the second part of
    /// the runtime id.
    /// </summary>
    public TreeNodeAutomationProvider(ControlTreeViewAutomationProvider root, TreeNode node, int id)
    {
        this.node = node;
        this.root = root;
        this.id = id;
    }
}
