using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Interop;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.ThemeEditor.UI.Visualizers;
using RenriVel.UI.Themes;

namespace RenriVel.ThemeEditor.UI
{
    /// <summary>
    /// The window of the theme editor (RenriVelThemeEditor.exe, which the Themes page and Tools › Theme
    /// editor start): the colour groups of <see cref="ColorGroupType"/> on the left; for the chosen group
    /// its visualizer (<see cref="ColorGroupUIMapping"/>) shows a preview of the controls it colours, themed
    /// with the edited theme, and its properties (<see cref="ThemeGroupMapping"/>) are listed below, a colour
    /// changed with the colour dialog. Save writes the theme (.emtheme) to its file, or to a new file in the
    /// themes folder, and has the running program on the same profile apply it.
    /// </summary>
    public class FormThemeEditor : Form
    {
        private readonly SerializableColorTheme theme;
        private readonly ThemeGroupMapping mapping;
        private readonly TreeView treeGroups = new TreeView { Name = "treeGroups", Dock = DockStyle.Left, Width = 260, HideSelection = false };
        private readonly ControlPreviewPanel panelPreview = new ControlPreviewPanel { Name = "panelPreview" };
        private readonly Panel panelPreviewHost = new Panel { Name = "panelPreviewHost", Dock = DockStyle.Fill, AutoScroll = true };
        private readonly ListBox listProperties = new ListBox { Name = "listProperties", Dock = DockStyle.Bottom, Height = 220, IntegralHeight = false };
        private readonly Button buttonColor = new Button { Name = "buttonColor", Text = "Change colour...", AutoSize = true };
        private readonly Button buttonSave = new Button { Name = "buttonSave", Text = "Save and apply", AutoSize = true };
        private readonly string dbLocation;
        private string? fileName;
        private IThemeVisualizer? visualizer;

        /// <param name="themeArgument">The theme to edit: a theme type, a "file://" link, or null for the active theme.</param>
        public FormThemeEditor(string dbLocation, string? themeArgument)
        {
            this.dbLocation = dbLocation;
            IColorTheme source;
            if (themeArgument != null && themeArgument.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                fileName = Uri.UnescapeDataString(themeArgument.Substring("file://".Length));
                source = ThemeSettingsLoader.LoadThemeFromFile(fileName);
            }
            else
            {
                source = (themeArgument != null ? ThemeSettingsLoader.GetBuiltInTheme(themeArgument) : null) ?? ThemeManager.Instance.ActiveTheme;
            }

            theme = source as SerializableColorTheme ?? new SerializableColorTheme(source);
            mapping = new ThemeGroupMapping(theme);

            Text = "Theme editor - " + (fileName != null ? Path.GetFileNameWithoutExtension(fileName) : themeArgument ?? "active theme");
            ClientSize = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange([buttonSave, buttonColor]);
            panelPreviewHost.Controls.Add(panelPreview);
            Controls.Add(panelPreviewHost);
            Controls.Add(listProperties);
            Controls.Add(buttons);
            Controls.Add(treeGroups);

            FillGroups();
            treeGroups.AfterSelect += (s, e) => ShowGroup((ColorGroup)e.Node.Tag);
            listProperties.DoubleClick += (s, e) => ChangeColor();
            buttonColor.Click += (s, e) => ChangeColor();
            buttonSave.Click += (s, e) => SaveAndApply();
        }

        /// <summary>
        /// The start of RenriVelThemeEditor.exe: RenriVel.exe /themeeditor [/dblocation folder] [theme],
        /// after the profile's settings and theme are open.
        /// </summary>
        public static int Run(string dbLocation, string? themeArgument)
        {
            Application.Run(new FormThemeEditor(dbLocation, themeArgument));
            return 0;
        }

        private sealed class PropertyItem(ThemeProperty property)
        {
            public ThemeProperty Property { get; } = property;

            public override string ToString() => Property.Name + ": " + (Property.Value is Color color ? ColorTranslator.ToHtml(color) : Property.Value);
        }

        /// <summary>The groups, as their paths nest: "elementary/buttons" under "elementary", the global group first.</summary>
        private void FillGroups()
        {
            var nodes = new Dictionary<string, TreeNode>();
            var global = ColorGroupUIMapping.GetMapping(ColorGroup.Global);
            treeGroups.Nodes.Add(new TreeNode(global?.LocalizedName ?? ColorGroup.Global.Type) { Tag = ColorGroup.Global });
            var paths = typeof(ColorGroupType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => (string)f.GetRawConstantValue()).Distinct().OrderBy(p => p.Count(c => c == '/'));
            foreach (var path in paths)
            {
                int slash = path.LastIndexOf('/');
                var group = new ColorGroup(path.Substring(slash + 1));
                if (slash > 0 && nodes.TryGetValue(path.Substring(0, slash), out var parentNode))
                {
                    var parent = (ColorGroup)parentNode.Tag;
                    parent.SubGroups.Add(group);
                    group.ParentGroup = parent;
                }

                var node = new TreeNode(ColorGroupUIMapping.GetMapping(group)?.LocalizedName ?? group.Type) { Tag = group };
                (slash > 0 && nodes.TryGetValue(path.Substring(0, slash), out var p) ? p.Nodes : treeGroups.Nodes).Add(node);
                nodes[path] = node;
            }

            treeGroups.ExpandAll();
        }

        private void ShowGroup(ColorGroup group)
        {
            visualizer?.Deactivate();
            panelPreview.Controls.Clear();
            visualizer = ColorGroupUIMapping.GetMapping(group)?.Visualizer;
            try
            {
                visualizer?.Visualize(panelPreview);
                visualizer?.ApplyTheme(theme);
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                // A preview that cannot be made here leaves the properties editable.
                System.Diagnostics.Trace.WriteLine("Theme editor preview of " + group.FullPath + ": " + e.Message);
            }

            listProperties.Items.Clear();
            listProperties.Items.AddRange(mapping.GetProperties(group).Select(p => (object)new PropertyItem(p)).ToArray());
        }

        private void ChangeColor()
        {
            if (listProperties.SelectedItem is not PropertyItem { Property.Value: Color color } item)
                return;

            using var dialog = new ColorDialog { Color = color, FullOpen = true };
            if (dialog.ShowDialog(this) != DialogResult.OK)
                return;

            item.Property.Value = dialog.Color;
            listProperties.Items[listProperties.SelectedIndex] = item;
            visualizer?.SetActiveThemeProperty(item.Property);
            visualizer?.ApplyTheme(theme);
        }

        /// <summary>
        /// Writes the theme to its file (a new one in the themes folder for a built-in theme) and asks the
        /// program running on this profile to apply it.
        /// </summary>
        private void SaveAndApply()
        {
            if (fileName == null)
            {
                string folder = Program.Settings.GetThemesDirectory(Path.Combine(dbLocation, "Themes"));
                System.IO.Directory.CreateDirectory(folder);
                fileName = RenriVel.Utils.PathUtils.GenerateFilePath(folder, "Edited theme.emtheme", 4);
            }

            theme.SaveToFile(fileName);
            using var application = RenriVel.Interop.RenriVelApplication.RenriVelApplicationClient.ConnectToPreviousInstance(dbLocation);
            application?.ApplyTheme(fileName);
            Common.UI.MessageBox.Show(this, "The theme was saved to " + fileName + ".", Text);
        }
    }
}
