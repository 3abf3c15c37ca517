using System.Collections.Generic;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.ControlTreeView.Automation;

/// <summary>
/// Exposes a <see cref="ControlTreeView"/> to UI Automation as a tree whose children are its
/// top-level nodes. Each node gets one <see cref="TreeNodeAutomationProvider"/>, made on first
/// request and kept, with its own id for its runtime id.
/// </summary>
public class ControlTreeViewAutomationProvider : UiaRootControlBase<ControlTreeView>
{
    private readonly Dictionary<TreeNode, TreeNodeAutomationProvider> nodeProviders = new();
    private int lastId;

    public ControlTreeViewAutomationProvider(ControlTreeView owner)
        : base(owner, UiaControlTypeIds.UIA_TreeControlTypeId)
    {
    }

    /// <summary>
    /// The provider of <paramref name="node"/>; null for no node.
    /// </summary>
    public TreeNodeAutomationProvider getProviderForNode(TreeNode node)
    {
        if (node == null)
        {
            return null;
        }

        lock (nodeProviders)
        {
            if (!nodeProviders.TryGetValue(node, out TreeNodeAutomationProvider provider))
            {
                provider = new TreeNodeAutomationProvider(this, node, ++lastId);
                nodeProviders.Add(node, provider);
            }

            return provider;
        }
    }

    public override IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.FirstChild:
                return Owner.Nodes.Count > 0 ? getProviderForNode(Owner.Nodes[0]) : null;
            case NavigateDirection.LastChild:
                return Owner.Nodes.Count > 0 ? getProviderForNode(Owner.Nodes[Owner.Nodes.Count - 1]) : null;
            default:
                return base.Navigate(direction);
        }
    }

    public override IRawElementProviderFragment GetFocus()
    {
        return Owner.Focused ? getProviderForNode(Owner.SelectedNode) : null;
    }
}
