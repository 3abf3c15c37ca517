/*
 * Previews one stand-alone tool-strip button in a chosen style and, in theme-edit mode, puts it
 * into the visual state that matches the property being edited. InitializeControl configures the
 * button before the base class adds it to the panel. SetActiveThemeProperty maps the property to a
 * group such as disabled, checked, hovered or pressed and sets Enabled, Checked and the mouse
 * states from that group. ApplyTheme first runs the base recursive theming and then assigns the
 * button colours directly.
 */
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.ThemeEditor.UI.Controls.PropertyDataGrid.BehaviorHandlers;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes button
    /// </summary>
    public class ButtonVisualizer : GenericControlVisualizer<ControlToolStripButtonWithState>
    {
        /// <summary>
        /// Button variant
        /// </summary>
        public enum ButtonStyle
        {
            /// <summary>
            /// Normal button
            /// </summary>
            Normal,
            /// <summary>
            /// Highlighted button
            /// </summary>
            Highlighted,
            /// <summary>
            /// Underline button
            /// </summary>
            Underline
        }

        /// <summary>
        /// Fixed at construction; InitializeControl reads it to decide whether to highlight the
        /// button.
        /// </summary>
        private readonly ButtonStyle style;

        /// <summary>
        /// Creates new instance of a <see cref="ButtonVisualizer"/> class
        /// </summary>
        /// <param name="style">Theme style</param>
        public ButtonVisualizer(ButtonStyle style)
        {
            this.style = style;
        }

        /// <inheritdoc/>
        protected override void InitializeControl(ControlToolStripButtonWithState control)
        {
            base.InitializeControl(control);

            // Only Highlighted changes the control here; Normal and Underline both leave
            // IsHighlighted untouched.
            if (style == ButtonStyle.Highlighted)
            {
                control.IsHighlighted = true;
            }

            control.DropDownItems.Add(RenriVel.ThemeEditor.Resources.DataProviders.Item1);
            control.DropDownItems.Add(RenriVel.ThemeEditor.Resources.DataProviders.Item2);
            control.DropDownItems.Add(RenriVel.ThemeEditor.Resources.DataProviders.Item3);

            control.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            control.Padding = new System.Windows.Forms.Padding() { Left = 14, Top = 7, Right = 14, Bottom = 7 };
            // With ToolStripStyle off, ApplyTheme takes its non-tool-strip branch and chooses
            // HighlightedButtonColors or ButtonColors according to IsHighlighted.
            control.ToolStripStyle = false;
            control.ImageList = MultiResImageResources.Edit;
            control.Text = RenriVel.ThemeEditor.Resources.Visualizers.SampleText;
        }

        // Used for theme edit mode
        /// <inheritdoc/>
        public override void SetActiveThemeProperty(ThemeProperty property)
        {
            base.SetActiveThemeProperty(property);

            // A null property becomes an empty name and is looked up like any other name; Enabled
            // and Checked then depend only on the group that comes back.
            string groupName = ButtonBehaviorHandler.GetGroupByPropertyName(property?.Name ?? string.Empty);
            control.Enabled = groupName != DataGroups.Disabled;
            control.Checked = groupName == DataGroups.Checked;

            // Both mouse states are cleared first so that a state from the previously selected
            // property does not remain. For example, switching from a Pressed property to a
            // Hovered one leaves only MouseOver set.
            control.RemoveState(RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseOver);
            control.RemoveState(RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseDown);

            if (groupName == DataGroups.Hovered)
            {
                control.AddState(RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseOver);
            }
            else if (groupName == DataGroups.Pressed)
            {
                // Pressed is shown as MouseOver plus MouseDown, the combination of a press with
                // the pointer over the button.
                control.AddState(RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseOver);
                control.AddState(RenriVel.Common.UI.Controls.ControlToolStrip.ButtonState.MouseDown);
            }
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            // The base recursive ThemeSetter pass runs before the explicit colour assignment
            // below, so the explicit colours are the ones that remain.
            base.ApplyTheme(theme);

            // The theme setter colours a button only inside its tool strip; the previewed button stands
            // alone, so it takes the colours of its group itself.
            if (control.ToolStripStyle)
                control.ApplyColors(theme.ToolStripColors);
            else
                control.ApplyColors(control.IsHighlighted ? theme.HighlightedButtonColors : theme.ButtonColors);
        }

        /// <inheritdoc/>
        protected override ControlToolStripButtonWithState CreateControl()
        {
            return new ControlToolStripButtonWithState();
        }
    }
}
