/*
 * Adds design-time support to a ControlPanelSwitcher. Three verbs create a SwitchPanel child,
 * remove the current one, or pick one to show. A selection-service hook activates whichever of the
 * switcher's panels contains the control selected on the design surface. Initialize must run
 * first, because it stores the switcher that every verb and the hook use. Panels are created and
 * destroyed through IDesignerHost.
 */
namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcherDesigner {
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using RenriVel;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    public class ControlPanelSwitcherDesigner : ControlDesigner
    {
        private ControlPanelSwitcher? panelSwitcher;
        
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Any other component type leaves panelSwitcher null and shows an error instead of
            // hooking selection changes.
            panelSwitcher = component as ControlPanelSwitcher;
            if (panelSwitcher is null)
            {
                DisplayError(new ArgumentException("Not a controlPanelSwitcher", "component"));
            }
            else if (GetService(typeof(ISelectionService)) is ISelectionService editorSvc)
            {
                editorSvc.SelectionChanged += s_SelectionChanged;
            }
        }
        
        private DesignerVerbCollection? verbs;
        
        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The collection is built on first read and then reused, so the three verbs exist
                // once per designer.
                if (verbs == null)
                {
                    verbs = [];
                    verbs.Add(new DesignerVerb("Add Tab", AddTab));
                    verbs.Add(new DesignerVerb("Remove Tab", RemoveTab));
                    verbs.Add(new DesignerVerb("Switch to panel", SwitchTab));
                }
                return verbs;
            }
        }

        private void AddTab(object? sender, EventArgs ea)
        {
            if (GetService(typeof(IDesignerHost)) is IDesignerHost host)
            {
                using (var dlg = new addPanelForm())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        var name = dlg.Name;
                        
                        // Creating the panel through the host sites it under the name from the
                        // dialog. The same name is then passed to ActivatePanel to show the new
                        // panel.
                        var sp = (SwitchPanel)host.CreateComponent(typeof(SwitchPanel), name);
                        sp.Dock = DockStyle.Fill;
                        panelSwitcher!.Controls.Add(sp);
                        panelSwitcher.ActivatePanel(name);
                    }
                }
            }
        }

        private void RemoveTab(object? sender, EventArgs ea)
        {
            if (GetService(typeof(IDesignerHost)) is IDesignerHost host)
            {
                // Nothing happens when no panel is current; otherwise the panel is detached from
                // the switcher's controls first and then destroyed through the host.
                var panel = panelSwitcher!.CurrentPanel;
                if (panel is not null)
                {
                    panelSwitcher.Controls.Remove(panel);
                    host.DestroyComponent(panel);
                }
            }
        }

        private void SwitchTab(object? sender, EventArgs e)
        {
            var s = (ControlPanelSwitcher)Control;
            using (var dlg = new selectPanelForm(s))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    s.ActivatePanel(dlg.SelectedPanel);
                }
            }
        }

        /// <summary>
        /// Selecting a control inside one of this switcher's panels brings that panel forward.
        /// </summary>
        private void s_SelectionChanged(object? sender, EventArgs e)
        {
            if (GetService(typeof(ISelectionService)) is ISelectionService selectionService && selectionService.PrimarySelection is not null)
            {
                var panel = GetContainingPanel((Control)selectionService.PrimarySelection);
                if(panel is not null)
                {
                    panelSwitcher?.ActivatePanel(panel);
                }          
            }
        }

        /// <summary>
        /// Walks up the parent chain and stops at the first SwitchPanel it meets, returning it only
        /// if its parent is this switcher. For example, a Button in panel P inside switcher S goes
        /// Button to P, and since P.Parent == S it yields P. A panel belonging to a nested switcher
        /// yields null.
        /// </summary>
        private SwitchPanel? GetContainingPanel(Control? ctrl)
        {
            if (ctrl is SwitchPanel panel)
            {
                if (panelSwitcher == panel.Parent)
                {
                    return panel;
                }
                return null;
            }

            if(ctrl!.Parent is not null)
            {
                return GetContainingPanel(ctrl.Parent);
            }
            return null;
        }
    }
}
