using RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a tree view with a parent node and two children.
    /// </summary>
    public class TreeViewVisualizer : GenericControlVisualizer<ControlTreeView>
    {
        /// <summary>
        /// Tree view variant
        /// </summary>
        public enum TreeViewStyle
        {
            /// <summary>
            /// A tree of any window
            /// </summary>
            General
        }

        public TreeViewVisualizer(TreeViewStyle style)
        {
            // The one style there is needs nothing of its own.
        }

        /// <inheritdoc/>
        protected override ControlTreeView CreateControl()
        {
            var treeView = new ControlTreeView { Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(250, 150)) };
            var parent = treeView.Nodes.Add(Resources.DataProviders.Item1);
            parent.Nodes.Add(Resources.DataProviders.Item2);
            parent.Nodes.Add(Resources.DataProviders.Item3);
            parent.Expand();
            return treeView;
        }
    }
}
