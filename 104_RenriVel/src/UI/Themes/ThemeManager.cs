/*
 * Keeps one process-wide color theme, picked from the stored "ThemeStyle" setting, and copies its
 * colors onto WinForms controls. The theme is resolved lazily: the constructor, the ActiveTheme
 * getter and both styling methods call InitTheme until the settings database is ready, and use
 * system colors before that. SetActiveColorTheme is where the theme changes and where ThemeChanged
 * is raised; ReloadTheme raises the same event without a change. SetThemeForControl sets colors on
 * a control according to its runtime type. SetThemeForControlOnMainForm does the same with the
 * main-form color set for grids and tree views, and hands every other control to
 * SetThemeForControl.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using RenriVel.UI.Controls;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTreeView;



namespace RenriVel.UI.Themes
{
    /// <summary>
    /// The constructor is private, so outside this class Instance is the only way to get an object,
    /// and the ThemeManager.Instance reads inside instance methods reach the same object as this.
    /// </summary>
    public class ThemeManager
    {
        private static ThemeManager instance;
        public static ThemeManager Instance
        {
            get
            {
                // The lock is taken on the ThemeManager type object on every read, not just the
                // first, so all callers are serialized through the null check and the creation.
                Monitor.Enter(typeof(ThemeManager));

                try
                {
                    // Created on first access, and the constructor already sets a theme, so by the
                    // time the object is returned ActiveTheme has a value.
                    if (instance == null)
                        instance = new ThemeManager();

                    return instance;
                }
                finally
                {
                    // Released in finally, so if the constructor throws, the lock is still freed
                    // and instance stays null; the next read tries to create it again.
                    Monitor.Exit(typeof(ThemeManager));
                }
            }
        }

        /// <summary>
        /// Null until the first SetActiveColorTheme call, which the constructor makes.
        /// </summary>
        private IColorTheme activeColorTheme;
        public IColorTheme ActiveTheme
        {
            get
            {
                // While settingsThemeLoaded is false, each read runs InitTheme again. Before the
                // database is ready that only offers a new SystemColorTheme. SetActiveColorTheme
                // ignores it when the current theme is already a SystemColorTheme, so repeated
                // reads raise no event. Any other theme set in the meantime is replaced.
                if (!this.settingsThemeLoaded)
                    this.InitTheme();
                return this.activeColorTheme;
            }
        }

        /// <summary>
        /// Raised after each real change of the active theme and by ReloadTheme; the theme is not
        /// passed along, so handlers read ActiveTheme.
        /// </summary>
        public event EventHandler ThemeChanged;
        /// <summary>
        /// Raises the ThemeChanged event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
        private void OnThemeChanged(EventArgs e)
        {
            // Handlers run synchronously on the calling thread, in the order they subscribed; with
            // no subscribers nothing happens.
            if (!ReferenceEquals(this.ThemeChanged, null))
                this.ThemeChanged(this, e);
        }

        private ThemeManager()
        {
            // In the designer the stored settings are not read. settingsThemeLoaded stays false,
            // so the first ActiveTheme read or styling call still goes through InitTheme.
            if (UIUtils.DesignMode)
            {
                this.SetActiveColorTheme(new SystemColorTheme());
                return;
            }
            this.InitTheme();
        }

        /// <summary>
        /// Maps the stored style name to a new theme object and passes it to SetActiveColorTheme.
        /// Each call builds a fresh object, so calling it again with an unchanged style still
        /// raises ThemeChanged. The system style is the exception, because SetActiveColorTheme
        /// treats two system themes as unchanged.
        /// </summary>
        public void InitTheme()
        {
            // Until the settings database is ready, system colors are used and settingsThemeLoaded
            // stays false. Later calls come back here and pick up the stored style once it can be
            // read.
            if (!Settings.Instance.DbInitialized)
            {
                this.SetActiveColorTheme(new SystemColorTheme());
                return;
            }

            // Set before the style is read, so the lazy calls elsewhere stop running this method
            // again, even when the stored style falls back to the default theme.
            this.settingsThemeLoaded = true;

            string themeType = Settings.Instance.GetValue("ThemeStyle", "default");

            // The match is exact and case sensitive. "pink" selects PinkColorTheme, while "Pink",
            // "default" or any unknown name leaves the switch and gets DefaultColorTheme below.
            switch (themeType)
            {
                case "classic":
                    this.SetActiveColorTheme(new ClassicColorTheme());
                    return;
                case "system":
                    this.SetActiveColorTheme(new SystemColorTheme());
                    return;
                case "arctic":
                    this.SetActiveColorTheme(new ArcticColorTheme());
                    return;
                case "mystic":
                    this.SetActiveColorTheme(new MysticColorTheme());
                    return;
                case "pink":
                    this.SetActiveColorTheme(new PinkColorTheme());
                    return;
                case "bordeaux":
                    this.SetActiveColorTheme(new BordeauxColorTheme());
                    return;
                case "file":
                    // With no stored path, the empty string fails File.Exists, so this case breaks
                    // out to the default theme.
                    string themePath = Settings.Instance.GetValue("ThemePath", "");

                    if (File.Exists(themePath))
                    {
                        IColorTheme customTheme = SerializableColorTheme.LoadFromFile(themePath);
                        // A file that exists but loads as null also gets the default theme; in
                        // both outcomes the method returns here.
                        if (customTheme != null)
                            this.SetActiveColorTheme(customTheme);
                        else
                            this.SetActiveColorTheme(new DefaultColorTheme());
                        return;
                    }                    
                    // Reached only when the file does not exist; the default theme is then set
                    // after the switch.
                    break;
            }

            this.SetActiveColorTheme(new DefaultColorTheme());
        }

        /// <summary>
        /// Styles one control, not its children, by testing its runtime type against an else-if
        /// chain. The first matching branch wins, so a control that fits two branches only gets the
        /// earlier one. A control that matches none is left unchanged.
        /// </summary>
        public void SetThemeForControl(Control control)
        {
            if (!this.settingsThemeLoaded)
                this.InitTheme();
            if (control is Button)
            {
                // Color equality also compares whether a color is a named system color. Only a
                // theme that returns SystemColors.Control itself switches the button back to
                // visual-style drawing; a plain ARGB color with the same value is set as BackColor
                // instead. Transparent leaves the button untouched.
                if (this.ActiveTheme.ButtonBackground == SystemColors.Control)
                {
                    ((Button)control).UseVisualStyleBackColor = true;
                }
                else if (this.ActiveTheme.ButtonBackground != Color.Transparent)
                {
                    control.BackColor = this.ActiveTheme.ButtonBackground;
                }
            }
            else if (control is ToolStripContainer)
            {
                // The container copies its form's background; a container not yet placed on a form
                // keeps its current color.
                Form form = control.FindForm();
                if (form != null)
                    control.BackColor = form.BackColor;
            }
            else if (control is ToolStripPanel)
            {
                // Panels take MainFormBackgroundStart whichever form they sit on.
                control.BackColor = this.ActiveTheme.MainFormBackgroundStart;
            }
            else if (control is ToolStrip && !(control is PopupWindowHelper))
            {
                // ToolStrips whose direct parent is an HtmlEditorControl get the theme renderer
                // only under the default, classic or system themes; under any other theme they
                // keep the renderer they already have.
                if (!(control.Parent is HtmlEditorControl))
                {
                    ToolStrip toolStrip = (ToolStrip)control;
                    toolStrip.Renderer = ActiveTheme.ToolStripRenderer;
                }
                else if (Instance.ActiveTheme is DefaultColorTheme || Instance.ActiveTheme is ClassicColorTheme || Instance.ActiveTheme is SystemColorTheme)
                {
                    ToolStrip toolStrip = (ToolStrip)control;
                    toolStrip.Renderer = ActiveTheme.ToolStripRenderer;
                }
            }
            else if (control is ControlDataGrid)
            {
                // Dialog color set for the grid. The disabled group colors reuse the inactive
                // selected-item gradient, and MNComboSelectedItemColor reuses the end of the
                // selected-item gradient, so these three have no theme properties of their own.
                ControlDataGrid grid = (ControlDataGrid)control;
                grid.BackColor = ThemeManager.Instance.ActiveTheme.GridBackground;
                grid.OddItemBackColor = ThemeManager.Instance.ActiveTheme.GridOddItemBackground;
                grid.FocusRectangleColor = ThemeManager.Instance.ActiveTheme.GridFocusedItemRecangle;
                grid.GridColor = ThemeManager.Instance.ActiveTheme.GridColor;
                grid.GroupBackColor1 = ThemeManager.Instance.ActiveTheme.GroupsBackgroundStart;
                grid.GroupBackColor2 = ThemeManager.Instance.ActiveTheme.GroupsBackgroundEnd;
                grid.GroupBorderColor = ThemeManager.Instance.ActiveTheme.GroupsBorder;
                grid.GroupFontColor = ThemeManager.Instance.ActiveTheme.GroupsForeground;
                grid.GroupItemsCountFontColor = ThemeManager.Instance.ActiveTheme.GroupsItemsCount;
                grid.SelectedGroupBackColor1 = ThemeManager.Instance.ActiveTheme.GroupsSelectedBackgroundStart;
                grid.SelectedGroupBackColor2 = ThemeManager.Instance.ActiveTheme.GroupsSelectedBackgroundEnd;
                grid.SelectedGroupFontColor = ThemeManager.Instance.ActiveTheme.GroupsSelectedForeground;
                grid.FocusedGroupBackColor1 = ThemeManager.Instance.ActiveTheme.GroupsFocusedBackgroundStart;
                grid.FocusedGroupBackColor2 = ThemeManager.Instance.ActiveTheme.GroupsFocusedBackgroundEnd;
                grid.SelectedItemBackColor1 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundStart;
                grid.SelectedItemBackColor2 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundEnd;
                grid.DisabledItemBackColor1 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundInactiveStart;
                grid.DisabledItemBackColor2 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundInactiveEnd;
				grid.FocusedItemBackColor1 = ThemeManager.Instance.ActiveTheme.GridFocusedItemBackgroundStart;
				grid.FocusedItemBackColor2 = ThemeManager.Instance.ActiveTheme.GridFocusedItemBackgroundEnd;
				grid.DisabledGroupBackColor1 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundInactiveStart;
                grid.DisabledGroupBackColor2 = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundInactiveEnd;
                grid.SelectedItemForeColor = ThemeManager.Instance.ActiveTheme.GridSelectedItemFontColor;
                grid.SelectedItemBorderColor = ThemeManager.Instance.ActiveTheme.GridSelectedItemBorder;
                grid.DisabledItemBorderColor = ThemeManager.Instance.ActiveTheme.GridDisabledItemBorder;
                grid.HeaderForeColor = ThemeManager.Instance.ActiveTheme.GridHeaderFontColor;
                // Headers use three color stops (start, middle, end) for each of the normal,
                // hovered and pressed states.
                grid.HeaderBackColor1 = ThemeManager.Instance.ActiveTheme.GridHeaderStart;
                grid.HeaderBackColor2 = ThemeManager.Instance.ActiveTheme.GridHeaderMiddle;
                grid.HeaderBackColor3 = ThemeManager.Instance.ActiveTheme.GridHeaderEnd;
                grid.HeaderHoveredBackColor1 = ThemeManager.Instance.ActiveTheme.GridHeaderHoveredStart;
                grid.HeaderHoveredBackColor2 = ThemeManager.Instance.ActiveTheme.GridHeaderHoveredMiddle;
                grid.HeaderHoveredBackColor3 = ThemeManager.Instance.ActiveTheme.GridHeaderHoveredEnd;
                grid.HeaderPressedBackColor1 = ThemeManager.Instance.ActiveTheme.GridHeaderPressedStart;
                grid.HeaderPressedBackColor2 = ThemeManager.Instance.ActiveTheme.GridHeaderPressedMiddle;
                grid.HeaderPressedBackColor3 = ThemeManager.Instance.ActiveTheme.GridHeaderPressedEnd;
                grid.HoveredHeaderFontColor = ThemeManager.Instance.ActiveTheme.GridMultilineHeaderHoveredFontColor;
                grid.MNComboSelectedItemColor = ThemeManager.Instance.ActiveTheme.GridSelectedItemBackgroundEnd;
                grid.UseRoundCorners = ThemeManager.Instance.ActiveTheme.UseRoundedCornersForDatagridSelection;
            }
            else if (control is ToolStripLookButton)
            {
                ToolStripLookButton lookButton = (ToolStripLookButton)control;
                // Buttons with any other ColorStyle keep their own colors. Theme colors come from
                // the ToolStrip color table, with the middle stop of each gradient used as a flat
                // color; one border color serves both the normal and hover states.
                if(lookButton.ColorStyle == ToolStripLookButton.ColorDisplayStyle.UseThemeColors)
                {
                    lookButton.BorderColor = lookButton.BorderHoverColor = ActiveTheme.ToolStripColors.ButtonSelectedBorder;
                    lookButton.SelectedBackColor = ActiveTheme.ToolStripColors.ButtonSelectedGradientMiddle;
                    lookButton.PressedBackColor = ActiveTheme.ToolStripColors.ButtonPressedGradientMiddle;
                    lookButton.CheckedBackColor = ActiveTheme.ToolStripColors.ButtonCheckedGradientMiddle;
                }
            }
            else if (control is ControlTreeView)
            {
                ControlTreeView treeView = (ControlTreeView)control;
                // BeginUpdate and EndUpdate bracket the assignments so the tree does not repaint
                // after each one.
                treeView.BeginUpdate();
                treeView.SelectedInactiveNodeForeColor = ThemeManager.Instance.ActiveTheme.TreeViewSelectedInactiveItemForeground;
                treeView.SelectedNodeForeColor = ThemeManager.Instance.ActiveTheme.TreeViewSelectedItemForeground;
                treeView.SelectedNodeBackColor1 = ThemeManager.Instance.ActiveTheme.TreeViewSelectedItemBackgroundStart;
                treeView.SelectedNodeBackColor2 = ThemeManager.Instance.ActiveTheme.TreeViewSelectedItemBackgroundEnd;
                treeView.SelectedNodeBorderColor = ThemeManager.Instance.ActiveTheme.TreeViewSelectedItemBorder;
                treeView.SelectedInactiveNodeBackColor1 = ThemeManager.Instance.ActiveTheme.TreeViewSelectedInactiveItemBackgroundStart;
                treeView.SelectedInactiveNodeBackColor2 = ThemeManager.Instance.ActiveTheme.TreeViewSelectedInactiveItemBackgroundEnd;
                treeView.SelectedInactiveNodeBorderColor = ThemeManager.Instance.ActiveTheme.TreeViewSelectedInactiveItemBorder;
                treeView.FirstLevelNodeForeColor = ThemeManager.Instance.ActiveTheme.TreeViewFirstLevelForeground;
                treeView.ForeColor = ThemeManager.Instance.ActiveTheme.TreeViewForeground;
                treeView.UseRoundCorners = ThemeManager.Instance.ActiveTheme.UseRoundedCornersForTreeViewSelection;
                treeView.EndUpdate();
            }
            else if (control is ComboBoxWithDataGrid)
            {
                ComboBoxWithDataGrid grid = control as ComboBoxWithDataGrid;
                // The combo box itself gets no colors. Only its embedded grid is styled, with the
                // dialog color set, through a recursive call.
                this.SetThemeForControl(grid.DataGrid);
            }
            else if (control is controlNavigation)
            {
                control.BackColor = ThemeManager.Instance.ActiveTheme.CalendarMainNavigationBackground;
            }    
        }

        /// <summary>
        /// Variant for controls on the main form: grids and tree views take the MainForm-prefixed
        /// theme properties, and every other control is treated as in SetThemeForControl.
        /// </summary>
        public void SetThemeForControlOnMainForm(Control control)
        {
            if (!this.settingsThemeLoaded)
                this.InitTheme();
            if (control is ControlDataGrid)
            {
                ControlDataGrid grid = (ControlDataGrid)control;
                // Same property mapping as the dialog grid branch, including the inactive gradient
                // reused for disabled groups, but taken from the MainForm color set and with its
                // own rounded-corner flag.
                grid.BackColor = ThemeManager.Instance.ActiveTheme.MainFormGridBackground;
                grid.OddItemBackColor = ThemeManager.Instance.ActiveTheme.MainFormGridOddItemBackground;
                grid.FocusRectangleColor = ThemeManager.Instance.ActiveTheme.MainFormGridFocusedItemRecangle;
                grid.GridColor = ThemeManager.Instance.ActiveTheme.MainFormGridColor;
                grid.GroupBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGroupsBackgroundStart;
                grid.GroupBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGroupsBackgroundEnd;
                grid.GroupBorderColor = ThemeManager.Instance.ActiveTheme.MainFormGroupsBorder;
                grid.GroupFontColor = ThemeManager.Instance.ActiveTheme.MainFormGroupsForeground;
                grid.GroupItemsCountFontColor = ThemeManager.Instance.ActiveTheme.MainFormGroupsItemsCount;
                grid.SelectedGroupBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGroupsSelectedBackgroundStart;
                grid.SelectedGroupBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGroupsSelectedBackgroundEnd;
                grid.SelectedGroupFontColor = ThemeManager.Instance.ActiveTheme.MainFormGroupsSelectedForeground;
                grid.FocusedGroupBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGroupsFocusedBackgroundStart;
                grid.FocusedGroupBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGroupsFocusedBackgroundEnd;
                grid.SelectedItemBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundStart;
                grid.SelectedItemBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundEnd;
                grid.DisabledItemBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundInactiveStart;
                grid.DisabledItemBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundInactiveEnd;
                grid.FocusedItemBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridFocusedItemBackgroundStart;
                grid.FocusedItemBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridFocusedItemBackgroundEnd;
                grid.DisabledGroupBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundInactiveStart;
                grid.DisabledGroupBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundInactiveEnd;
                grid.SelectedItemForeColor = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemFontColor;
                grid.SelectedItemBorderColor = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBorder;
                grid.DisabledItemBorderColor = ThemeManager.Instance.ActiveTheme.MainFormGridDisabledItemBorder;
                grid.HeaderForeColor = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderFontColor;
                grid.HeaderBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderStart;
                grid.HeaderBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderMiddle;
                grid.HeaderBackColor3 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderEnd;
                grid.HeaderHoveredBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderHoveredStart;
                grid.HeaderHoveredBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderHoveredMiddle;
                grid.HeaderHoveredBackColor3 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderHoveredEnd;
                grid.HeaderPressedBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderPressedStart;
                grid.HeaderPressedBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderPressedMiddle;
                grid.HeaderPressedBackColor3 = ThemeManager.Instance.ActiveTheme.MainFormGridHeaderPressedEnd;
                grid.HoveredHeaderFontColor = ThemeManager.Instance.ActiveTheme.MainFormGridMultilineHeaderHoveredFontColor;
                grid.MNComboSelectedItemColor = ThemeManager.Instance.ActiveTheme.MainFormGridSelectedItemBackgroundEnd;
                grid.UseRoundCorners = ThemeManager.Instance.ActiveTheme.UseRoundedCornersForMainDatagridSelection;
            }
            else if (control is ControlTreeView)
            {
                ControlTreeView treeView = (ControlTreeView)control;
                treeView.BeginUpdate();
                treeView.SelectedInactiveNodeForeColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedInactiveItemForeground;
                treeView.SelectedNodeForeColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedItemForeground;
                treeView.SelectedNodeBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedItemBackgroundStart;
                treeView.SelectedNodeBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedItemBackgroundEnd;
                treeView.SelectedNodeBorderColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedItemBorder;
                treeView.SelectedInactiveNodeBackColor1 = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedInactiveItemBackgroundStart;
                treeView.SelectedInactiveNodeBackColor2 = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedInactiveItemBackgroundEnd;
                treeView.SelectedInactiveNodeBorderColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewSelectedInactiveItemBorder;
                treeView.FirstLevelNodeForeColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewFirstLevelForeground;
                treeView.ForeColor = ThemeManager.Instance.ActiveTheme.MainFormTreeViewForeground;
                // Rounded corners use the same flag as dialog tree views; this branch reads no
                // main-form flag for them.
                treeView.UseRoundCorners = ThemeManager.Instance.ActiveTheme.UseRoundedCornersForTreeViewSelection;
                treeView.EndUpdate();
            }
            else
            {   
                // A ComboBoxWithDataGrid on the main form lands here, so its inner grid gets the
                // dialog colors, not the main-form ones.
                this.SetThemeForControl(control);
            }
        }

        /// <summary>Sets the active color theme.</summary>
        /// <param name="theme">The theme.</param>
        public void SetActiveColorTheme(IColorTheme theme)
        {
            // The first theme ever set is always stored and announced.
            if (!ReferenceEquals(this.activeColorTheme, null))
            {
                // No event when the same object is passed again, or when one SystemColorTheme
                // replaces another, since any two system theme objects are treated as the same.
                if (ReferenceEquals(theme, this.activeColorTheme) //user clicked same theme
                    //changing theme to system colors when desktop theme is changed
                    || theme is SystemColorTheme && this.activeColorTheme is SystemColorTheme)
                    return;
            }
            // Any other theme replaces the current one and raises ThemeChanged, including a new
            // object of the same theme class.
            this.activeColorTheme = theme;

            this.OnThemeChanged(EventArgs.Empty);
        }

        public void ReloadTheme()
        {
            // The active theme is not touched; subscribers get the event and can apply the current
            // colors again.
            this.OnThemeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// True once InitTheme has read the stored style from an initialized database. While it is
        /// false, ActiveTheme and both styling methods call InitTheme before using the theme.
        /// </summary>
        bool settingsThemeLoaded;
    }
}
