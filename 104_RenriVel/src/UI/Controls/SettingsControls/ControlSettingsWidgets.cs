/*
 * Shows the shared widget list as a two-level tree, with one root per widget type (Web, RSS) and a
 * checkable node under it for each widget. Checkbox toggles, additions, removals and edits are
 * recorded in three pending lists that the owner reads through the properties, and Reset empties
 * them. Adding and removing also change the shared widget list at once, while a checkbox toggle
 * only updates the pending lists. Edits go through the wizardAddWidget dialog, and the tree is
 * rebuilt from the widget list on LoadSettings and Reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Widget;
using RenriVel.Storage.Widget;

using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Forms;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsWidgets : ControlSettingsBase, ISupportsReset
{
    #region Feilden
    /// <summary>
    /// Pending changes measured against each pattern's Enabled flag or its presence in the widget
    /// list. Only Reset clears them, so they build up across Reloads.
    /// </summary>
    private List<WidgetPattern> addedWidgets;
    private List<WidgetPattern> removedWidgets;
    private List<WidgetPattern> changedWidgets;
    #endregion

    #region Properties
    public List<WidgetPattern> AddedWidgets => addedWidgets;
    public List<WidgetPattern> RemovedWidgets => removedWidgets;
    public List<WidgetPattern> ChangedWidgets => changedWidgets;
    #endregion

    /// <summary>
    /// This is the program-wide list, so AddWidget and RemoveWidget below take effect immediately
    /// rather than when settings are saved.
    /// </summary>
    private readonly WidgetList widgetList = RenriVel.Program.WidgetList;

    #region Constructor
    public ControlSettingsWidgets()
    {
        InitializeComponent();

        addedWidgets = [];
        removedWidgets = [];
        changedWidgets = [];
    }
    #endregion


    #region Overrides
    public override void LoadSettings()
    {
        fillTreeViewWidgets();
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        if (!UIUtils.DesignMode)
        {
            // Skipped in the designer and run only at runtime.
            BorderlessForm.EqualizeButtonWidths(button_Widgets_AddNewWidget, button_Widgets_RemoveWidget, button_Widgets_ChangeWidget);
        }

    }

    public override void SaveSettingsInternal()
    {
    }

    public override void Reload()
    {
        // Rebuilding replaces every node, so any earlier selection and checkbox state not backed
        // by Enabled is lost.
        fillTreeViewWidgets();
        base.Reload();
    }

    #endregion

    #region ISupportsReset Members

    /// <summary>
    /// Clears only the pending lists; the tree and the shared widget list keep their current
    /// contents.
    /// </summary>
    public void Reset()
    {
        removedWidgets.Clear();
        addedWidgets.Clear();
        changedWidgets.Clear();
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Root nodes are tagged with a WidgetType and widget nodes with a WidgetPattern. The handlers
    /// use the tag type to tell them apart. Any type other than RSS is filed under the Web root.
    /// </summary>
    private void fillTreeViewWidgets()
    {
        tree_Widgets_Widgets.BeginUpdate();
        tree_Widgets_Widgets.Nodes.Clear();

        TreeNode WebWidgetsNode = tree_Widgets_Widgets.Nodes.Add(Resources.UI.Forms.WebWidgets);
        WebWidgetsNode.Tag = WidgetType.Web;

        TreeNode RssWidgetsNode = tree_Widgets_Widgets.Nodes.Add(Resources.UI.Forms.RSSWidgets);
        RssWidgetsNode.Tag = WidgetType.RSS;

        // Roots show no checkbox, so check events come from widget nodes.
        WebWidgetsNode.ShowCheckbox = RssWidgetsNode.ShowCheckbox = false;

        foreach (WidgetPattern wp in widgetList)
        {
            TreeNode tn = new TreeNode(wp.Name);
            tn.Tag = wp;
            if (wp.Enabled)
                tn.Checked = true;

            if (wp.Type == WidgetType.RSS)
                RssWidgetsNode.Nodes.Add(tn);
            else
                WebWidgetsNode.Nodes.Add(tn);
        }
        tree_Widgets_Widgets.EndUpdate();
        tree_Widgets_Widgets.ExpandAll();
    }

    /// <summary>
    /// Uses WP.Enabled as the baseline. Unchecking an enabled widget puts it in removedWidgets, and
    /// checking it again takes it out, leaving no pending change. Checking a disabled widget puts
    /// it in addedWidgets, and unchecking it takes it out again.
    /// </summary>
    private void tree_Widgets_Widgets_NodeCheckedChanged(object sender, TreeNodeEventArgs e)
    {
        // Root nodes carry a WidgetType tag and are ignored.
        if (e.Node?.Tag is not WidgetPattern)
            return;

        WidgetPattern WP = (WidgetPattern)e.Node.Tag;

        if (e.Node.Checked)
        {
            if (WP.Enabled)
            {
                if (removedWidgets.Contains(WP))
                    removedWidgets.Remove(WP);
            }
            else if (!addedWidgets.Contains(WP))
                addedWidgets.Add(WP);

        }
        else if (WP.Enabled)
        {
            if (addedWidgets.Contains(WP))
                addedWidgets.Remove(WP);
            else if (!removedWidgets.Contains(WP))
                removedWidgets.Add(WP);
        }
        else if (addedWidgets.Contains(WP))
            addedWidgets.Remove(WP);

    }

    /// <summary>
    /// A null node returns early and leaves the buttons as they were. Any other node enables Remove
    /// and Change only if it holds a Web or RSS pattern; roots disable them.
    /// </summary>
    private void tree_Widgets_Widgets_NodeSelected(object sender, TreeViewNodeSelectedEventArgs e)
    {
        if (e.Node == null)
            return;

        if (e.Node.Tag is WidgetPattern pattern)
        {
            if (pattern.Type == WidgetType.Web || pattern.Type == WidgetType.RSS)
            {
                button_Widgets_RemoveWidget.Enabled = button_Widgets_ChangeWidget.Enabled = true;
                return;
            }
        }

        button_Widgets_RemoveWidget.Enabled = button_Widgets_ChangeWidget.Enabled = false;

    }

    private void button_Widgets_AddNewWidget_Click(object sender, EventArgs e)
    {
        using wizardAddWidget frm = new wizardAddWidget();
        // Preselects the wizard's type from the selection: a widget node gives its pattern's type
        // and a root gives its WidgetType tag. With nothing selected, the wizard keeps its own
        // default.
        if (tree_Widgets_Widgets.SelectedNode != null)
        {
            if (tree_Widgets_Widgets.SelectedNode.Tag is WidgetPattern pattern)
                frm.WidgetType = pattern.Type;
            else if (tree_Widgets_Widgets.SelectedNode.Tag is WidgetType widgetType)
                frm.WidgetType = widgetType;
        }

        if (frm.ShowDialog(this) == DialogResult.OK)
        {
            // The wizard's name is used as both the name and the title.
            WidgetPattern wp = new WidgetPattern(frm.WidgetName, frm.WidgetName, frm.WidgetType, frm.URL);
            widgetList.AddWidget(wp);

            // Casts each root tag to WidgetType, relying on fillTreeViewWidgets tagging every root
            // that way. The new node is added checked under the root of the matching type and
            // recorded as added.
            foreach (TreeNode tn in tree_Widgets_Widgets.Nodes)
            {
                if (tn.Tag != null && (WidgetType)tn.Tag == wp.Type)
                {
                    TreeNode widget = new TreeNode(wp.Name);
                    widget.Tag = wp;
                    widget.Checked = true;
                    tn.Nodes.Add(widget);
                    addedWidgets.Add(wp);
                }
            }
        }
    }

    /// <summary>
    /// Runs only for a widget node and only after a Yes confirmation. The pattern leaves the shared
    /// list at once.
    /// </summary>
    private void button_Widgets_RemoveWidget_Click(object sender, EventArgs e)
    {
        if (tree_Widgets_Widgets.SelectedNode != null && tree_Widgets_Widgets.SelectedNode.Tag is WidgetPattern)
        {
            if (MessageBox.Show(this, Resources.UI.Controls_base.RemoveSettingsItemsDescription
                                , Resources.UI.Controls_base.RemoveSettingsItemsTItle
                                , MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;

            WidgetPattern wp = (WidgetPattern)tree_Widgets_Widgets.SelectedNode.Tag;
            widgetList.RemoveWidget(wp);

            // The node sits under exactly one root, so the loop stops after the first successful
            // detach.
            foreach (TreeNode tn in tree_Widgets_Widgets.Nodes)
            {
                if (tn.Nodes.Remove(tree_Widgets_Widgets.SelectedNode))
                    break;
            }

            // A pattern added and then removed in the same session still ends up only in
            // removedWidgets. Its earlier edits are dropped from changedWidgets.
            if (addedWidgets.Contains(wp))
                addedWidgets.Remove(wp);
            if (!removedWidgets.Contains(wp))
                removedWidgets.Add(wp);

            if (changedWidgets.Contains(wp))
                changedWidgets.Remove(wp);
        }
    }

    private void button_Widgets_ChangeWidget_Click(object sender, EventArgs e)
    {
        if (tree_Widgets_Widgets.SelectedNode != null && tree_Widgets_Widgets.SelectedNode.Tag is WidgetPattern)
        {
            WidgetPattern wp = (WidgetPattern)tree_Widgets_Widgets.SelectedNode.Tag;
            changeWidgetPattern(wp);
        }

    }

    /// <summary>
    /// Double-clicking a widget node does the same as the Change button.
    /// </summary>
    private void tree_Widgets_Widgets_NodeDoubleClicked(object sender, TreeNodeEventArgs e)
    {
        if (e.Node != null && e.Node.Tag is WidgetPattern pattern)
        {
            changeWidgetPattern(pattern);
        }
    }

    /// <summary>
    /// Opens the wizard preloaded with the pattern's name, properties and type. On OK it detaches
    /// the currently selected node and updates the pattern in place. It then adds a fresh, checked
    /// node under the root for the pattern's unchanged Type and selects that node.
    /// </summary>
    private void changeWidgetPattern(WidgetPattern selectedpattern)
    {
        using wizardAddWidget frm = new wizardAddWidget(selectedpattern.Name, selectedpattern.Properties, selectedpattern.Type);
        if (frm.ShowDialog(this) == DialogResult.OK)
        {
            foreach (TreeNode tn in tree_Widgets_Widgets.Nodes)
            {
                if (tree_Widgets_Widgets.SelectedNode != null && tn.Nodes.Remove(tree_Widgets_Widgets.SelectedNode))
                    break;
            }

            // The pattern object is changed directly, so the shared widget list sees the new name
            // and URL without a separate update call.
            selectedpattern.Name = selectedpattern.Title = frm.WidgetName;
            selectedpattern.Properties = frm.URL;

            foreach (TreeNode tn in tree_Widgets_Widgets.Nodes)
            {
                if (tn.Tag != null && (WidgetType)tn.Tag == selectedpattern.Type)
                {
                    TreeNode widget = new TreeNode(selectedpattern.Name);
                    widget.Tag = selectedpattern;
                    widget.Checked = true;
                    tn.Nodes.Add(widget);
                    tree_Widgets_Widgets.SelectedNode = widget;

                }
            }

            // Each pattern is recorded only once, however many times it is edited.
            if (!changedWidgets.Contains(selectedpattern))
                changedWidgets.Add(selectedpattern);
        }
    }
    #endregion

}
