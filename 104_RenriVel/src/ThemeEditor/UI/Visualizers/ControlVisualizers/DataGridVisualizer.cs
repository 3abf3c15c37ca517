using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.ThemeEditor.UI.DataProviders;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes a data grid holding the demo rows of <see cref="DataGridItemsProvider"/>.
    /// </summary>
    public class DataGridVisualizer : GenericControlVisualizer<ControlDataGrid>
    {
        /// <summary>
        /// Where the grid is shown
        /// </summary>
        public enum DataGridStyle
        {
            /// <summary>
            /// A grid of any window
            /// </summary>
            General,
            /// <summary>
            /// A grid of the main window, which has colours of its own
            /// </summary>
            MainForm
        }

        private readonly DataGridStyle style;

        public DataGridVisualizer(DataGridStyle style)
        {
            this.style = style;
        }

        /// <inheritdoc/>
        protected override ControlDataGrid CreateControl()
        {
            var dataGrid = new ControlDataGrid { Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(350, 150)) };
            dataGrid.Columns.Add(new DataGridColumn(nameof(DataGridItemsProvider.DataItem.Name), 150) { Binding = nameof(DataGridItemsProvider.DataItem.Name) });
            dataGrid.Columns.Add(new DataGridColumn(nameof(DataGridItemsProvider.DataItem.Detail), 150) { Binding = nameof(DataGridItemsProvider.DataItem.Detail) });
            dataGrid.SetDataSource(new RenriVel.Collections.BindableList<DataGridItemsProvider.DataItem>(DataGridItemsProvider.GetData()));
            return dataGrid;
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);

            if (style == DataGridStyle.MainForm)
                RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }
    }
}
