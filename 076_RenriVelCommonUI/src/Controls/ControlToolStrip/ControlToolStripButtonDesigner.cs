/*
 * Design-time support for a ControlToolStripButton that has drop-down items: it lets those items
 * be viewed and edited on the design surface through a hidden MenuStrip docked at the top of the
 * root control. Initialize hooks the selection service and builds that strip with a single menu
 * item named after the button's site. When the button, or an item reached from that menu item,
 * becomes selected, ShowMenu lends the button's DropDown to the menu item and calls non-public
 * ToolStripMenuItemDesigner members through reflection. When the selection moves elsewhere,
 * HideMenu reverses this. The selected field records whether the menu is currently shown.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace RenriVel.Common.UI.Controls.ControlToolStrip;

public class ControlToolStripButtonDesigner : ControlDesigner
{
    private ISelectionService? selSvc;
    private IDesignerHost? host;
    private MenuStrip? designMenu;
    private ToolStripMenuItem? menuItem;
    private INestedContainer? nestedContainer;

    private bool selected;
    private ControlToolStripButton? button;

    public override void Initialize(IComponent component)
    {
        base.Initialize(component);

        host = GetService(typeof(IDesignerHost)) as IDesignerHost;
        selSvc = GetService(typeof(ISelectionService)) as ISelectionService;

        if (selSvc is not null)
        {
            // Initialize the selection service if required
            if (host is not null && host.Loading == false)
            {
                // While the designer is not loading, the selection is replaced by the root
                // component, so the selection handlers below start from a known state.
                selSvc.SetSelectedComponents(new IComponent[] { host.RootComponent }, SelectionTypes.Replace);
            }

            // Register the selection service events
            selSvc.SelectionChanging += OnSelectionChanging;
            selSvc.SelectionChanged += OnSelectionChanged;
        }

        // This is null when the component is some other type, and every later use checks for that.
        button = Component as ControlToolStripButton;

        // The strip starts hidden and is only made visible by ShowMenu; with AutoSize off it keeps
        // its docked size instead of sizing to its items.
        designMenu = new MenuStrip();
        designMenu.Visible = false;
        designMenu.AutoSize = false;
        designMenu.Dock = DockStyle.Top;

        if (host!.RootComponent is Control rootControl)
        {
            menuItem = new ToolStripMenuItem
            {
                BackColor = SystemColors.Window,
                Name = Component.Site!.Name,
                Text = Component.Site.Name
            };

            designMenu.Items.Add(menuItem);
            rootControl.Controls.Add(designMenu);

            // Sending the strip to the back keeps it behind the form's other controls while it is
            // hidden; ShowMenu brings it to the front.
            designMenu.SendToBack();

            nestedContainer = GetService(typeof(INestedContainer)) as INestedContainer;

            // Adding the item to the nested container sites it at design time, which the
            // host.GetDesigner(menuItem) lookups in ShowMenu and HideMenu depend on.
            nestedContainer?.Add(menuItem, "ContextMenuStrip");
        }
    }

    /// <summary>
    /// Runs before the selection changes, so PrimarySelection is still the old selection. A shown
    /// menu stays open while the old selection is the button itself or an item under menuItem;
    /// otherwise it is hidden.
    /// </summary>
    private void OnSelectionChanging(object? sender, EventArgs e)
    {
        if (Component is null)
        {
            return;
        }

        // The handler is registered only on selSvc, so the sender is that service.
        var selectionService = (ISelectionService)sender!;

        var canHiding = isContextMenuSelected(selectionService) ||
                        Component.Equals(selectionService.PrimarySelection);

        if (selected && !canHiding)
        {
            HideMenu();
        }
    }

    private void OnSelectionChanged(object? sender, EventArgs e)
    {
        try
        {
            if (Component is null)
            {
                return;
            }

            var selectionService = (ISelectionService)sender!;

            // If the button is reselected while its menu is already shown, nothing needs to
            // change.
            if (Component.Equals(selectionService.PrimarySelection) && selected)
            {
                return;
            }

            if (button is not null && button.HasDropDownItems)
            {
                if (isContextMenuSelected(selectionService) || Component.Equals(selectionService.PrimarySelection))
                {
                    ShowMenu();
                    // Set menuItem as PrimarySelection when button is selected.
                    if (Component.Equals(selectionService.PrimarySelection))
                    {
                        // Moving the selection to menuItem raises the selection events again. In
                        // SelectionChanging the button is still primary, so nothing is hidden. In
                        // SelectionChanged menuItem is primary, so isContextMenuSelected is true,
                        // ShowMenu runs again, and this branch is skipped. If menuItem is null,
                        // the selection is cleared instead.
                        selectionService.SetSelectedComponents(menuItem != null ? new IComponent[] { menuItem } : Array.Empty<IComponent>());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions are shown to the designer user as a message with its stack trace instead
            // of propagating into the designer.
            MessageBox.Show($"{ex.Message}{ex.StackTrace}");
        }
    }

    private void HideMenu()
    {
        if (menuItem is null)
        {
            return;
        }

        // Clearing the flag first means the next selection of the button passes the check in
        // OnSelectionChanged and shows the menu again.
        selected = false;

        if (host!.RootComponent is Control rootControl)
        {
            // AutoClose lets the drop-down close normally, and HideDropDown then closes it.
            menuItem.DropDown.AutoClose = true;
            menuItem.HideDropDown();

            menuItem.Visible = false;
            designMenu!.Visible = false;
            if (menuItem != null)
            {
                var itemDesignerType = Type.GetType("System.Windows.Forms.Design.ToolStripMenuItemDesigner");
                var itemDesigner = host?.GetDesigner(menuItem);
                if (itemDesigner != null && itemDesignerType!.IsInstanceOfType(itemDesigner))
                {
                    // UnHookEvents and RemoveTypeHereNode are non-public members reached through
                    // reflection; the ?. skips either one silently when GetMethod finds no such
                    // method.
                    itemDesignerType.GetMethod("UnHookEvents", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(itemDesigner, Array.Empty<object?>());
                    itemDesignerType.GetMethod("RemoveTypeHereNode", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(itemDesigner, new object?[] { menuItem });
                }
            }
        }
    }

    private void ShowMenu()
    {
        try
        {
            var dropDown = button?.DropDown;

            if (menuItem is null || dropDown is null)
            {
                return;
            }

            // The parent is read before the strip is shown and is later required to be non-null
            // before InitializeDropDown is called.
            var parent = designMenu!.Parent;

            selected = true;

            designMenu.Visible = true;
            designMenu.BringToFront();
            menuItem.Visible = true;
            // The menu item displays the button's own drop-down, so edits made through it change
            // the button's items.
            menuItem.DropDown = dropDown;
            // Setting OwnerItem links the drop-down's items to menuItem, so the OwnerItem walk in
            // isContextMenuSelected reaches menuItem from any of them.
            menuItem.DropDown.OwnerItem = menuItem;
            if (dropDown.Items.Count > 0)
            {
                // The items are copied to an array first because removing from Items while
                // enumerating it would change the collection during the loop.
                var temparry = new System.Windows.Forms.ToolStripItem[dropDown.Items.Count];
                dropDown.Items.CopyTo(temparry, 0);
                var toolStriptemparry = temparry;
                var designerHostType = Type.GetType("System.Windows.Forms.Design.DesignerToolStripControlHost");
                foreach (var item in toolStriptemparry)
                {
                    // Items that are instances of the designer host type are removed before
                    // InitializeDropDown runs on the menu item's designer.
                    if (designerHostType!.IsInstanceOfType(item))
                    {
                        dropDown.Items.Remove(item);
                    }
                }
            }
            if (GetService(typeof(BehaviorService)) as BehaviorService != null)
            {
                var itemDesignerType = Type.GetType("System.Windows.Forms.Design.ToolStripMenuItemDesigner");
                var itemDesigner = host?.GetDesigner(menuItem);
                if (itemDesigner != null && itemDesignerType!.IsInstanceOfType(itemDesigner) && parent != null)
                {
                    itemDesignerType.GetMethod("InitializeDropDown", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(itemDesigner, Array.Empty<object?>());
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show($"{ex.Message}{ex.StackTrace}");
        }
    }

    private bool isContextMenuSelected(ISelectionService selectionService)
    {
        if (selectionService.PrimarySelection is System.Windows.Forms.ToolStripItem)
        {
            // Walks up the OwnerItem chain from the primary selection. For example, a sub-item's
            // owner is its parent item, whose owner is menuItem (set in ShowMenu), so the result
            // is true; menuItem itself also matches. A non-ToolStripItem selection returns false.
            for (var item = (System.Windows.Forms.ToolStripItem)selectionService.PrimarySelection; item != null; item = item.OwnerItem)
            {
                if (item == menuItem)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A drag is not started for a button with drop-down items, so clicking it to open its menu in
    /// the designer does not begin moving the control.
    /// </summary>
    protected override void OnMouseDragBegin(int x, int y)
    {
        if (button is not null && button.HasDropDownItems)
        {
            return;
        }

        base.OnMouseDragBegin(x, y);
    }
}

// Cancel the default contextmenustrip behavior , so contextmenustrip cannot be show until select.
internal class ContextMenuStripBehavior : Behavior
{
    internal ContextMenuStripBehavior(ToolStripMenuItem menuItem)
    {
    }

    /// <summary>
    /// Returns true only for the right mouse button; any other button gives false.
    /// </summary>
    public override bool OnMouseUp(Glyph g, MouseButtons button)
    {
        return button == MouseButtons.Right;
    }
}
