/*
 * Settings page that lists the built-in themes and the .emtheme files in the themes folder, groups
 * them in a data grid, and saves the user's pick. loadThemes rebuilds the list on a thread-pool
 * thread by calling CreateThemes, and marshals every grid change back to the UI thread. It then
 * focuses either the theme that was focused before or the one stored in Program.Settings. While a
 * reload runs, suppressThemeFileChange stops the reload's own focus changes from counting as user
 * choices. Import, save, create-from-color and delete each change files on disk and then reload or
 * rebind the grid. SaveSettingsInternal stores the focused theme's type and file and
 * re-initialises the theme manager only when themeChanged was set.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UIThemes = RenriVel.UI.Themes;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.UI.FileFolderBrowserDialogEx;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// Plugs into the settings framework through the base class overrides: LoadSettings,
    /// SaveSettingsInternal, Reload, GetAllowedControls and the Handle/ReleaseSettingsChanged pair
    /// that drives IsDirty.
    /// </summary>
    public class ControlSettingsThemes : ControlSettingsBase
    {
        /// <summary>
        /// Fonts for the theme-name and author lines, rebuilt by setFonts on load and on every font
        /// change, and handed to the grid by dataGrid_Themes_List_CellNeedFont.
        /// </summary>
        private Font fontThemeName;
        private Font fontThemeAuthor;

        /// <summary>
        /// Grid data source. Each load replaces it with a new list, a delete edits it in place, and
        /// ScaleControl rescales its thumbnails.
        /// </summary>
        private BindableList<UITheme> uiThemes = new BindableList<UITheme>();
        /// <summary>
        /// Makes overlapping reloads, such as a culture change during an import, build their lists
        /// one after another rather than at the same time.
        /// </summary>
        private readonly object themeLoadLock = new object();
        /// <summary>
        /// Set by a user focus change and cleared by LoadSettings. SaveSettingsInternal calls
        /// InitTheme only when it is true.
        /// </summary>
        private bool themeChanged;
        /// <summary>
        /// True from the start of loadThemes until its final UI block, so the programmatic refocus
        /// does not set themeChanged.
        /// </summary>
        private bool suppressThemeFileChange;

        private IContainer components;
        private SeparatorBox group_Themes_Themes;
        private FlowLayoutPanelEx flowLayout_Themes_Advanced;
        private ControlButton button_Themes_Advanced;
        private ControlButton button_Themes_Import;
        private ControlWaiting controlWaiting_Themes;
        private ControlDataGrid dataGrid_Themes_List;
        private ContextMenuStripEx contextMenu_Themes_Advanced;
        private ToolStripMenuItem menu_Themes_SaveCurrentTheme;
        private ToolStripMenuItem menu_Themes_ChangeThemeDirectory;
        private ToolStripMenuItem menu_Themes_CreateThemeFromColor;
        private TableLayoutPanelEx tableLayoutPanel1;
        private Panel panel1;
        private ControlButton button_Themes_ThemeEditor;
        private LinkLabelEx linkLabel_GetMoreThemes;

        public ControlSettingsThemes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grid row model. Built-in themes carry an empty Filename and file themes carry the file's
        /// full path. Type and Filename together identify a row when restoring focus.
        /// </summary>
        class UITheme : UIThemes.UITheme
        {
            private readonly string author;

            /// <summary>
            /// Used for .emtheme files. The base constructor gets no category, so grouping relies
            /// on the base class's own default. If ResizeImage returns null, the unscaled
            /// screenshot is shown instead.
            /// </summary>
            public UITheme(string name, string author, string type, string filename, Image screenshot, Size defaultScreenshotSize)
                : base(name, type, screenshot)
            {
                this.author = author;
                Filename = filename;
                ScaledScreenshot = CommonPaintUtils.ResizeImage(screenshot, defaultScreenshotSize) ?? screenshot;                
            }

            /// <summary>
            /// Wraps a built-in theme and copies its category, so built-ins land in their own
            /// groups.
            /// </summary>
            public UITheme(UIThemes.UITheme uiTheme, string author, string filename, Image scaledScreenshot, Size defaultScreenshotSize)
                : base(uiTheme.Name, uiTheme.Type, uiTheme.Screenshot, uiTheme.Category)
            {
                this.author = author;
                Filename = filename;
                ScaledScreenshot = CommonPaintUtils.ResizeImage(scaledScreenshot, defaultScreenshotSize) ?? scaledScreenshot;
            }

            /// <summary>
            /// Formatted on every read, so the localized pattern follows the current UI culture of
            /// the reading thread.
            /// </summary>
            public string Author => string.Format(Resources.UI.Forms.ThemeBy0Author, author);
            public string Filename { get; private set; }
            /// <summary>
            /// Header text for the grid group bound in defineThemesDatagridColumns. Any category
            /// not listed here throws when the grid asks for its group.
            /// </summary>
            public string Group
            {
                get
                {
                    switch (Category)
                    {
                        case UIThemes.UIThemeCategory.Defaults: return Resources.UI.Forms.ThemeGroupDefaults;
                        case UIThemes.UIThemeCategory.Light: return Resources.UI.Forms.ThemeGroupLight;
                        case UIThemes.UIThemeCategory.Dark: return Resources.UI.Forms.ThemeGroupDark;
                        case UIThemes.UIThemeCategory.HighContrast: return Resources.UI.Forms.ThemeGroupHighContrast;
                        case UIThemes.UIThemeCategory.Classic: return Resources.UI.Forms.ThemeGroupClassic;
                        case UIThemes.UIThemeCategory.Custom: return Resources.UI.Forms.CustomThemes;
                        default: throw new ArgumentOutOfRangeException(nameof(Category));
                    }
                }
            }
            public Image ScaledScreenshot { get; set; }
        }

        /// <summary>
        /// Search keywords are the lowercased names from CreateThemesForSearch. Because this is an
        /// iterator, the themes folder is read only when the keywords are enumerated.
        /// </summary>
        public class SearchProvider : ISettingsControlSearchProvider
        {
            public IEnumerable<string> GetKeywords()
            {
                var themes = CreateThemesForSearch();
                foreach (var theme in themes)
                    yield return theme.Name.ToLower();
            }
        }

        /// <summary>
        /// Fallback passed to GetThemesDirectory when no custom themes folder is set.
        /// </summary>
        public static string DefaultThemePath => Path.Combine(CommonSettings.DefaultDBLocation, "Themes");


        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Fonts and columns must exist before the first load fills the grid, because
            // CellNeedFont hands out these fonts.
            setFonts();
            defineThemesDatagridColumns();

            if (!UIUtils.DesignMode)
            {
                BorderlessForm.EqualizeButtonWidths(
                    button_Themes_Advanced, button_Themes_ThemeEditor, button_Themes_Import);

                // Removed again in Dispose. A culture change reloads the list because group names,
                // author text and sort order depend on the culture.
                CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;

                if (BrandingUtils.ThemesUrl is null)
                {
                    // When no themes URL is configured, the link is hidden and its column becomes
                    // a 0% percent column, so the grid and buttons keep the full width.
                    linkLabel_GetMoreThemes.Visible = false;
                    tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.Percent;
                    tableLayoutPanel1.ColumnStyles[1].Width = 0;    // allow autoscaling without issues
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            // Runs even when disposing is false, so the singleton's event no longer refers to this
            // control.
            CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

            base.Dispose(disposing);
        }


        /// <summary>
        /// Passes no keepFocus, so focus returns to the theme stored in settings and not to an
        /// unsaved pick.
        /// </summary>
        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            loadThemes();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            setFonts();
        }

        /// <summary>
        /// Centres the link vertically on the Advanced button. For example, flow margin top 3,
        /// button margin top 3, button height 30 and link height 16 give a top margin of 3 + 3 + 7
        /// = 13. The right margin is set to the left margin.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            linkLabel_GetMoreThemes.Margin = new Padding(
                linkLabel_GetMoreThemes.Margin.Left,
                flowLayout_Themes_Advanced.Margin.Top + button_Themes_Advanced.Margin.Top + (button_Themes_Advanced.Height - linkLabel_GetMoreThemes.Height) / 2,
                linkLabel_GetMoreThemes.Margin.Left,
                linkLabel_GetMoreThemes.Margin.Bottom);
        }


        public override void LoadSettings()
        {
            // Cleared before loading, so a choice made in an earlier session does not trigger
            // InitTheme on the next save.
            themeChanged = false;
            loadThemes();
        }

        public override void SaveSettingsInternal()
        {
            // Both settings come from one row. A built-in theme stores an empty ThemePath, which
            // is what loadThemes later matches against.
            if (dataGrid_Themes_List.FocusedItem != null)
            {
                Program.Settings.ThemeStyle = ((UITheme)dataGrid_Themes_List.FocusedItem).Type;
                Program.Settings.ThemePath = ((UITheme)dataGrid_Themes_List.FocusedItem).Filename;
            }

            if (themeChanged)
            {
                ThemeManager.Instance.InitTheme();
            }
        }

        public override void Reload()
        {
            // Rebuilds only the columns, since defineThemesDatagridColumns clears them first; the
            // list data stays as it is.
            defineThemesDatagridColumns();
        }


        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            // Both setting keys map to the same three controls.
            var dictionary = new Dictionary<string, Control[]>();

            dictionary.Add("ThemePath", new Control[] { dataGrid_Themes_List, button_Themes_Import, button_Themes_Advanced });
            dictionary.Add("ThemeStyle", new Control[] { dataGrid_Themes_List, button_Themes_Import, button_Themes_Advanced });

            return dictionary;
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // Thumbnails are 80 pixels before scaling, the same base size loadThemes scales for
            // CreateThemes, so new and existing rows match after a scale change.
            var size = ScaleUtils.Scale(this, 80);
            var themeSize = new Size(size, size);
            foreach (var uiTheme in uiThemes)
                uiTheme.ScaledScreenshot = CommonPaintUtils.ResizeImage(uiTheme.Screenshot, themeSize);
        }

        protected override void HandleSettingsChanged(ControlCollection controls)
        {
            // Any selection change from now on marks the page dirty, and ReleaseSettingsChanged
            // removes the handler.
            dataGrid_Themes_List.SelectedIndicesChanged += DataGrid_Themes_List_SelectedIndicesChanged;
        }

        protected override void ReleaseSettingsChanged(ControlCollection controls)
        {
            dataGrid_Themes_List.SelectedIndicesChanged -= DataGrid_Themes_List_SelectedIndicesChanged;
        }

        private void DataGrid_Themes_List_SelectedIndicesChanged(object sender, EventArgs e)
        {
            IsDirty = true;
        }


        private void setFonts()
        {
            fontThemeName = ScaleUtils.ScaleFont(this, FontCache.TryCreateSemiboldFont(Font.Name, 12));
            fontThemeAuthor = ScaleUtils.ScaleFont(this, FontCache.CreateFont(Font.Name, 9));
        }

        /// <summary>
        /// Clears and re-adds the three columns between BeginUpdate and EndUpdate, so calling it
        /// again never leaves duplicate columns. Each row shows the screenshot, with name and
        /// author as two text lines beside it. The padding values place the text next to the
        /// 80-wide fixed screenshot column. Rows are grouped by UITheme.Group.
        /// </summary>
        private void defineThemesDatagridColumns()
        {
            dataGrid_Themes_List.BeginUpdate();
            dataGrid_Themes_List.Columns.Clear();

            var screenshotColumn = new DataGridColumn("screenshot", "Screenshot", width: 80);
            screenshotColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                0, 0, 0, new Padding(12, 12, 3, 0), false, color: ForeColor);
            screenshotColumn.UseFixedWidth = true;
            screenshotColumn.SetBinding<UITheme>(item => item.ScaledScreenshot);
            screenshotColumn.UseBindingImages = true;
            screenshotColumn.HorizontalAlign = HorizontalAlignment.Center;
            screenshotColumn.ContentVerticalAlign = VerticalAlignment.Center;
            dataGrid_Themes_List.Columns.Add(screenshotColumn);

            var authorColumn1 = new DataGridColumn("name", "Name", width: 100);
            authorColumn1.SetBinding<UITheme>(item => item.Name);
            authorColumn1.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                0, 1, 0, new Padding(100, 10, 3, 0), false, color: ForeColor);
            dataGrid_Themes_List.Columns.Add(authorColumn1);

            var authorColumn2 = new DataGridColumn("author", "Account type", width: 100);
            authorColumn2.SetBinding<UITheme>(item => item.Author);
            authorColumn2.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                1, 1, 0, new Padding(101, -16, 3, 0), false, color: ForeColor);
            dataGrid_Themes_List.Columns.Add(authorColumn2);

            dataGrid_Themes_List.SetGroupBinding<UITheme>(item => item.Group);

            dataGrid_Themes_List.EndUpdate();
        }

        /// <summary>
        /// Chosen by column name, so renaming "name" or "author" in defineThemesDatagridColumns
        /// would silently drop these fonts. The screenshot column keeps the default font.
        /// </summary>
        private void dataGrid_Themes_List_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
        {
            if (e.Column.Name == "name")
            {
                e.Font = fontThemeName;
            }
            else if (e.Column.Name == "author")
            {
                e.Font = fontThemeAuthor;
            }
        }

        private void dataGrid_Themes_List_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            if (!suppressThemeFileChange)
                themeChanged = true;
        }

        /// <summary>
        /// With keepFocus, the focused row, the scroll position and the dirty flag survive the
        /// reload. Without it, focus moves to the theme in Program.Settings and IsDirty ends false.
        /// The grid stays hidden behind the waiting control until the final UI block runs.
        /// </summary>
        private void loadThemes(bool keepFocus = false)
        {
            var keptTheme = keepFocus ? dataGrid_Themes_List.FocusedItem as UITheme : null;
            var keptTopRow = dataGrid_Themes_List.TopItemRow;
            // Dirty state is carried over only when a focused row is being kept.
            var keptIsDirty = keptTheme != null && IsDirty;

            controlWaiting_Themes.Visible = true;
            dataGrid_Themes_List.Visible = false;
            suppressThemeFileChange = true;

            System.Threading.ThreadPool.QueueUserWorkItem(a =>
            {
                lock (themeLoadLock)
                {
                    // The worker thread takes the app's current culture, so localized group names
                    // and authors, and the sort comparer in CreateThemes, match the UI.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = CultureChanger.Instance.CurrentCulture;

                    // Scaled on the UI thread inside the first invoke and then passed to
                    // CreateThemes as the thumbnail size.
                    var scaled80 = 80;

                    Marshalling.SafeInvoke(this, () => 
                    {
                        scaled80 = ScaleUtils.Scale(this, scaled80);
                        dataGrid_Themes_List.BeginUpdate();
                        // The grid is detached before the list is cleared, so it never reads a
                        // list that is being emptied.
                        dataGrid_Themes_List.SetDataSource<UITheme>(null);
                        uiThemes.Clear();     // help to free images
                    });

                    // Directory scanning, file reads and image resizing run here, off the UI
                    // thread.
                    uiThemes = CreateThemes(scaled80, Program.Settings.GetThemesDirectory(DefaultThemePath));

                    Marshalling.SafeInvoke(this, () =>
                    {
                        dataGrid_Themes_List.SetDataSource(uiThemes);
                        dataGrid_Themes_List.EndUpdate();

                        // fall back to the stored settings because a theme whose file
                        // doesn't exist anymore is replaced by the defaults
                        var keptThemeType = keptTheme?.Type ?? Program.Settings.ThemeStyle;
                        // Both type and file must match. File themes all share FileThemeType, so
                        // only Filename tells them apart. If nothing matches, no row is focused.
                        var keptThemeFile = keptTheme?.Filename ?? Program.Settings.ThemePath;

                        foreach (var uiTheme in uiThemes)
                        {
                            if (uiTheme.Type == keptThemeType && uiTheme.Filename == keptThemeFile)
                            {
                                dataGrid_Themes_List.FocusedItem = uiTheme;
                                dataGrid_Themes_List.SelectedRows.Add(dataGrid_Themes_List.FocusedRow);

                                // The old scroll row is restored only when keeping focus;
                                // EnsureVisible then brings the focused row into view.
                                if (keptTheme != null)
                                    dataGrid_Themes_List.TopItemRow = keptTopRow;

                                dataGrid_Themes_List.EnsureVisible();

                                break;
                            }
                        }

                        suppressThemeFileChange = false;
                        // Set after the refocus, because adding the selected row can raise
                        // SelectedIndicesChanged, which sets IsDirty.
                        IsDirty = keptIsDirty;
                        dataGrid_Themes_List.Visible = true;
                        controlWaiting_Themes.Visible = false;
                    });
                }
            });
        }

        /// <summary>
        /// Returns an empty string when there is no entry assembly or it has no company attribute.
        /// </summary>
        private static string getAssemblyCompany()
        {
            var attributes = Assembly.GetEntryAssembly()?.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            return attributes?.Length > 0 ? ((AssemblyCompanyAttribute)attributes[0]).Company : string.Empty;
        }

        /// <summary>
        /// Built-in themes come first; an empty author falls back to the entry assembly's company.
        /// Each *.emtheme file then adds a row: its name falls back to the file name without
        /// extension, its author to "", and its screenshot to the bundled custom image. The result
        /// is sorted by category, then by name using the current culture ignoring case, so "alpha"
        /// comes before "Beta". All Defaults rows share an empty key, and since OrderBy is stable
        /// they keep their built-in order.
        /// </summary>
        private static BindableList<UITheme> CreateThemes(int thumbSize, string dirPath)
        {
            var themes = new BindableList<UITheme>();

            var thumbSizeObj = new Size(thumbSize, thumbSize);

            var company = getAssemblyCompany();
            var themes2 = UIThemes.ThemeUtils.GetBuiltInThemes().Select(t =>
            {
                var author = ThemeSettingsLoader.GetBuiltInTheme(t.Type)?.Author;

                return new UITheme(
                    t, string.IsNullOrEmpty(author) ? company : author, string.Empty,
                    t.Screenshot, thumbSizeObj);
            }).ToList();
            themes.AddRange(themes2);


            // A null or missing folder yields only the built-in themes.
            if (dirPath != null && Directory.Exists(dirPath))
            {
                var dir = new DirectoryInfo(dirPath);
                foreach (var file in dir.GetFiles("*.emtheme"))
                {
                    string name, author;
                    System.Drawing.Image screenshot;
                    RenriVel.Common.UI.Themes.ThemeUtils.ReadAuthorNameAndImage(file.FullName, out name, out author, out screenshot);

                    themes.Add(new UITheme(
                        string.IsNullOrEmpty(name) ? Path.GetFileNameWithoutExtension(file.FullName) : name,
                        string.IsNullOrEmpty(author) ? "" : author,
                        ThemeSettingsLoader.FileThemeType, file.FullName,
                        screenshot ?? RenriVel.Properties.Resources.screen_custom, thumbSizeObj));
                }
            }

            return new BindableList<UITheme>(
                themes.OrderBy(theme => theme.Category)
                      .ThenBy(theme => theme.Category == UIThemes.UIThemeCategory.Defaults ?
                              string.Empty : theme.Name, StringComparer.Create(CultureChanger.Instance.CurrentCulture, true)).ToList());
        }

        /// <summary>
        /// Lighter version for search: no screenshots are read. For files, the first value from
        /// ReadAuthorName, or the file name, becomes the theme's name.
        /// </summary>
        private static List<UIThemes.UITheme> CreateThemesForSearch()
        {
            var themes = new List<UIThemes.UITheme>();
            var themes2 = UIThemes.ThemeUtils.GetBuiltInThemes();
            themes.AddRange(themes2);

            string author, authorUrl;

            var dirPath = Program.Settings.GetThemesDirectory(DefaultThemePath);
            if (dirPath != null && Directory.Exists(dirPath))
            {
                var dir = new DirectoryInfo(dirPath);
                foreach (var file in dir.GetFiles("*.emtheme"))
                {
                    RenriVel.Common.UI.Themes.ThemeUtils.ReadAuthorName(file.FullName, out author, out authorUrl);

                    themes.Add(new UIThemes.UITheme(
                        string.IsNullOrEmpty(author) ? Path.GetFileNameWithoutExtension(file.FullName) : author,
                        string.IsNullOrEmpty(authorUrl) ? "" : authorUrl,
                        RenriVel.Properties.Resources.screen_custom));
                }
            }

            return themes;
        }

        private void button_Themes_Advanced_Click(object sender, EventArgs e)
        {
            // Opens the menu directly below the button.
            contextMenu_Themes_Advanced.Show(button_Themes_Advanced, new Point(0, button_Themes_Advanced.Height));
        }

        private void button_Themes_Import_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                // Multiselect lets several files be imported in one pass.
                openFileDialog.Filter = string.Format("{0} {1}|*.emtheme", Application.ProductName, Resources.UI.Forms.Themes);
                openFileDialog.Multiselect = true;

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        var themeDir = Program.Settings.GetThemesDirectory(DefaultThemePath);
                        if (!Directory.Exists(themeDir))
                            Directory.CreateDirectory(themeDir);

                        // Copies go to a path from GenerateFilePath, so an existing file name is
                        // not overwritten. The loop sits inside the try, so the first failed copy
                        // stops the remaining files.
                        foreach (var file in openFileDialog.FileNames)
                            File.Copy(file, RenriVel.Utils.PathUtils.GenerateFilePath(themeDir, Path.GetFileName(file), 4));
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ParentForm,
                            string.Format(Resources.UI.Forms.ErrorWhenSavingTheme, ex.Message),
                            Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Runs after an error too, so any files already copied appear, and focus and
                    // dirty state are kept.
                    loadThemes(keepFocus: true);
                }
            }
        }

        private void button_Themes_ThemeEditor_Click(object sender, EventArgs e)
        {
            var uiTheme = dataGrid_Themes_List.FocusedItem as UITheme;
            if (uiTheme != null)
            {
                UIUtils.StartThemeEditor(
                    this,
                    uiTheme.Type == ThemeSettingsLoader.FileThemeType ? "file://" + Uri.EscapeDataString(uiTheme.Filename) : uiTheme.Type);
            }
            else
                UIUtils.StartThemeEditor(this, null);
        }

        private void menu_Themes_SaveCurrentTheme_Click(object sender, EventArgs e)
        {
            var theme = dataGrid_Themes_List.FocusedItem as UITheme;
            if (theme is null)
                return;

            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = $"{Application.ProductName} {Resources.UI.Forms.Themes}|*.emtheme";
                // The proposed file name is the theme name, or the localized "Theme" word if the
                // name is empty, made into a valid file name.
                saveFileDialog.FileName = RenriVel.Utils.PathUtils.CreateValidFilename(
                    (string.IsNullOrEmpty(theme.Name) ? Resources.UI.Forms.Theme : theme.Name) + ".emtheme");
                saveFileDialog.DefaultExt = ".emtheme";

                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // The reload runs only when the save succeeds. Only SystemException is
                        // caught, so other exception types propagate.
                        saveThemeToFile(theme, saveFileDialog.FileName);

                        loadThemes(keepFocus: true);
                    }
                    catch (SystemException ex)
                    {
                        MessageBox.Show(ParentForm,
                            string.Format(Resources.UI.Forms.ErrorWhenSavingTheme, ex.Message),
                            Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// A file theme is copied byte for byte. A built-in theme, or the branding default if its
        /// type is unknown, is written through SerializableColorTheme.
        /// </summary>
        private static void saveThemeToFile(UITheme uiTheme, string fileName)
        {
            if (uiTheme.Type == ThemeSettingsLoader.FileThemeType)
            {
                // copy the file
                if (!string.Equals(
                        Path.GetFullPath(uiTheme.Filename),
                        Path.GetFullPath(fileName),
                        StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(uiTheme.Filename, fileName, overwrite: true);
                }
            }
            else
            {
                // find builtin theme and make a new instance
                var internalTheme = ThemeSettingsLoader.GetBuiltInTheme(uiTheme.Type) ?? BrandingUtils.GetDefaultColorTheme();
                // Wraps the theme only when it is not already serializable.
                if (!(internalTheme is SerializableColorTheme theme))
                    theme = new SerializableColorTheme(internalTheme);

                theme.SaveToFile(fileName);
            }
        }

        private void menu_Themes_ChangeThemeDirectory_Click(object sender, EventArgs e)
        {
            using (var folderBrowserDialog = new FolderBrowserDialogEx())
            {
                var dirPath = Program.Settings.GetThemesDirectory(DefaultThemePath);
                folderBrowserDialog.SelectedPath = dirPath;

                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The reload runs without keepFocus, so focus falls back to the stored theme,
                    // if it is in the new folder.
                    Program.Settings.SetThemesDirectory(folderBrowserDialog.SelectedPath);

                    loadThemes();
                }
            }
        }
        /// <summary>
        /// Builds a theme from the chosen colour and writes it into the themes folder under a
        /// non-clashing name. The settings are pointed straight at the new file, so the reload
        /// focuses it.
        /// </summary>
        private void menu_Themes_CreateThemeFromColor_Click(object sender, EventArgs e)
        {
            using (var dialog = new FormCreateThemeFromColor())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        var colorTheme = new CustomColorTheme(dialog.ThemeColor);
                        colorTheme.Name = dialog.ThemeName;
                        // The author is the default local account's display name, or empty when
                        // there is none.
                        colorTheme.Author = Program.AccountManager.DefaultLocalAccount is not null
                                            ? Program.AccountManager.DefaultLocalAccount.UserDisplayName
                                            : string.Empty;

                        var dirPath = Program.Settings.GetThemesDirectory(DefaultThemePath);
                        if (!Directory.Exists(dirPath))
                            Directory.CreateDirectory(dirPath);

                        var themeName = string.IsNullOrEmpty(dialog.ThemeName) ? Resources.UI.Forms.Theme : dialog.ThemeName;
                        var themeFileName = RenriVel.Utils.PathUtils.GenerateFilePath(dirPath, RenriVel.Utils.PathUtils.CreateValidFilename(themeName + ".emtheme"), 4);

                        colorTheme.SaveToFile(themeFileName);

                        // Writing the settings here, before loadThemes, is what makes the reload
                        // select the new theme.
                        Program.Settings.ThemeStyle = ThemeSettingsLoader.FileThemeType;
                        Program.Settings.ThemePath = themeFileName;
                    }
                    catch (SystemException ex)
                    {
                        MessageBox.Show(ParentForm,
                            string.Format(Resources.UI.Forms.ErrorWhenSavingTheme, ex.Message),
                            Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                loadThemes();
                themeChanged = true;
            }
        }

        private void dataGrid_Themes_List_KeyDown(object sender, KeyEventArgs e)
        {
            // Compat normalises the key code before the Delete comparison.
            if (e.KeyCode.Compat() != Keys.Delete)
                return;

            // Only file themes can be deleted; built-in rows in the selection are ignored, and if
            // nothing is left no prompt appears.
            var themes = dataGrid_Themes_List.SelectedItems.Cast<UITheme>().Where(theme => theme.Type == ThemeSettingsLoader.FileThemeType).ToList();

            if (themes.Count > 0 &&
                MessageBox.Show(this, Resources.UI.Forms.DoYouWantToDeleteTheme, Resources.UI.Forms.DeleteTheme, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                var topRow = dataGrid_Themes_List.TopItemRow;
                var focusedTheme = dataGrid_Themes_List.FocusedItem as UITheme;
                // Taken before any removal. If the focused theme is deleted, focus moves to the
                // row that then sits at this index, clamped to the last row. For example, with 10
                // rows, focus at 9 and two deleted, focus goes to Min(9, 7) = 7.
                var focusedThemeIndex = focusedTheme is not null ? uiThemes.IndexOf(focusedTheme) : 0;

                try
                {
                    foreach (var theme in themes)
                    {
                        // A row leaves the list only after its file is deleted. The first failure
                        // stops the loop, and the rows already deleted stay removed.
                        File.Delete(theme.Filename);

                        uiThemes.Remove(theme);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(null,
                        string.Format("{0} \r\n {1}", Resources.UI.Forms.AnErrorOccurred, ex.Message),
                        MessageBoxIcon.Error);
                }

                // Rebinds the edited list in place rather than calling loadThemes, so there is no
                // background reload and no flicker.
                dataGrid_Themes_List.SetDataSource(uiThemes);

                if (focusedTheme is null || !uiThemes.Contains(focusedTheme))
                    focusedTheme = uiThemes[Math.Min(focusedThemeIndex, uiThemes.Count - 1)];

                dataGrid_Themes_List.FocusedItem = focusedTheme;
                dataGrid_Themes_List.SelectedRows.Add(dataGrid_Themes_List.FocusedRow);

                // Restores the previous scroll position after refocusing.
                dataGrid_Themes_List.TopItemRow = topRow;
            }
        }

        /// <summary>
        /// Colours come from the active theme for each column name, so the name and author lines
        /// follow the current look.
        /// </summary>
        private void dataGrid_Themes_List_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
        {
            if (e.Column.Name == "name")
            {
                e.Color = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineFirstLineColor;
            }
            else if (e.Column.Name == "author")
            {
                e.Color = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineSecondLineColor;
            }
        }

        private void linkLabel_GetMoreThemes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the branding URL with the standard query appended. The link is hidden in
            // OnLoad when no URL exists.
            if (BrandingUtils.ThemesUrl is not null)
                UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.ThemesUrl));
        }

        /// <summary>
        /// Designer layout. The waiting control and the grid share panel1 and are toggled by
        /// loadThemes. The grid is grouped and multi-select, shows no column header, and is wired
        /// to the focus, font, colour and key handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ControlSettingsThemes));
            group_Themes_Themes = new SeparatorBox();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            panel1 = new Panel();
            controlWaiting_Themes = new ControlWaiting();
            dataGrid_Themes_List = new ControlDataGrid();
            linkLabel_GetMoreThemes = new LinkLabelEx();
            flowLayout_Themes_Advanced = new FlowLayoutPanelEx();
            button_Themes_Advanced = new ControlButton();
            button_Themes_ThemeEditor = new ControlButton();
            button_Themes_Import = new ControlButton();
            contextMenu_Themes_Advanced = new ContextMenuStripEx(components);
            menu_Themes_SaveCurrentTheme = new ToolStripMenuItem();
            menu_Themes_ChangeThemeDirectory = new ToolStripMenuItem();
            menu_Themes_CreateThemeFromColor = new ToolStripMenuItem();
            group_Themes_Themes.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            panel1.SuspendLayout();
            flowLayout_Themes_Advanced.SuspendLayout();
            contextMenu_Themes_Advanced.SuspendLayout();
            SuspendLayout();
            // 
            // group_Themes_Themes
            // 
            group_Themes_Themes.BoxStyle = SeparatorBox.Style.Box;
            group_Themes_Themes.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(group_Themes_Themes, "group_Themes_Themes");
            group_Themes_Themes.Name = "group_Themes_Themes";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Controls.Add(linkLabel_GetMoreThemes, 1, 1);
            tableLayoutPanel1.Controls.Add(flowLayout_Themes_Advanced, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.SetColumnSpan(panel1, 2);
            // 
            // panel1
            // 
            panel1.Controls.Add(controlWaiting_Themes);
            panel1.Controls.Add(dataGrid_Themes_List);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // controlWaiting_Themes
            // 
            controlWaiting_Themes.BackColor = Color.Transparent;
            resources.ApplyResources(controlWaiting_Themes, "controlWaiting_Themes");
            controlWaiting_Themes.Name = "controlWaiting_Themes";
            controlWaiting_Themes.ShowInAutomationContentView = false;
            controlWaiting_Themes.TabStop = false;
            // 
            // dataGrid_Themes_List
            // 
            dataGrid_Themes_List.AllowGroupHeaderSelection = false;
            dataGrid_Themes_List.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(dataGrid_Themes_List, "dataGrid_Themes_List");
            dataGrid_Themes_List.HandleGroupsAutomatically = true;
            dataGrid_Themes_List.MultiLine = true;
            dataGrid_Themes_List.MultilineLineHeight = 50;
            dataGrid_Themes_List.MultiSelect = true;
            dataGrid_Themes_List.Name = "dataGrid_Themes_List";
            dataGrid_Themes_List.ShowColumnHeader = false;
            dataGrid_Themes_List.SortGroups = false;
            dataGrid_Themes_List.UseGroups = true;
            dataGrid_Themes_List.FocusedIndexChanged += dataGrid_Themes_List_FocusedIndexChanged;
            dataGrid_Themes_List.CellNeedForegroundColor += dataGrid_Themes_List_CellNeedForegroundColor;
            dataGrid_Themes_List.CellNeedFont += dataGrid_Themes_List_CellNeedFont;
            dataGrid_Themes_List.KeyDown += dataGrid_Themes_List_KeyDown;
            // 
            // linkLabel_GetMoreThemes
            // 
            resources.ApplyResources(linkLabel_GetMoreThemes, "linkLabel_GetMoreThemes");
            linkLabel_GetMoreThemes.Name = "linkLabel_GetMoreThemes";
            linkLabel_GetMoreThemes.TabStop = true;
            linkLabel_GetMoreThemes.LinkClicked += linkLabel_GetMoreThemes_LinkClicked;
            // 
            // flowLayout_Themes_Advanced
            // 
            resources.ApplyResources(flowLayout_Themes_Advanced, "flowLayout_Themes_Advanced");
            flowLayout_Themes_Advanced.Controls.Add(button_Themes_Advanced);
            flowLayout_Themes_Advanced.Controls.Add(button_Themes_ThemeEditor);
            flowLayout_Themes_Advanced.Controls.Add(button_Themes_Import);
            flowLayout_Themes_Advanced.Name = "flowLayout_Themes_Advanced";
            // 
            // button_Themes_Advanced
            // 
            resources.ApplyResources(button_Themes_Advanced, "button_Themes_Advanced");
            button_Themes_Advanced.Name = "button_Themes_Advanced";
            button_Themes_Advanced.Click += button_Themes_Advanced_Click;
            // 
            // button_Themes_ThemeEditor
            // 
            resources.ApplyResources(button_Themes_ThemeEditor, "button_Themes_ThemeEditor");
            button_Themes_ThemeEditor.Name = "button_Themes_ThemeEditor";
            button_Themes_ThemeEditor.Click += button_Themes_ThemeEditor_Click;
            // 
            // button_Themes_Import
            // 
            resources.ApplyResources(button_Themes_Import, "button_Themes_Import");
            button_Themes_Import.Name = "button_Themes_Import";
            button_Themes_Import.Click += button_Themes_Import_Click;
            // 
            // contextMenu_Themes_Advanced
            // 
            contextMenu_Themes_Advanced.Items.AddRange(new ToolStripItem[] {
                menu_Themes_SaveCurrentTheme,
                menu_Themes_ChangeThemeDirectory,
                menu_Themes_CreateThemeFromColor });
            contextMenu_Themes_Advanced.Name = "contextMenu_Themes_Advanced";
            resources.ApplyResources(contextMenu_Themes_Advanced, "contextMenu_Themes_Advanced");
            // 
            // menu_Themes_SaveCurrentTheme
            // 
            menu_Themes_SaveCurrentTheme.Name = "menu_Themes_SaveCurrentTheme";
            resources.ApplyResources(menu_Themes_SaveCurrentTheme, "menu_Themes_SaveCurrentTheme");
            menu_Themes_SaveCurrentTheme.Click += menu_Themes_SaveCurrentTheme_Click;
            // 
            // menu_Themes_ChangeThemeDirectory
            // 
            menu_Themes_ChangeThemeDirectory.Name = "menu_Themes_ChangeThemeDirectory";
            resources.ApplyResources(menu_Themes_ChangeThemeDirectory, "menu_Themes_ChangeThemeDirectory");
            menu_Themes_ChangeThemeDirectory.Click += menu_Themes_ChangeThemeDirectory_Click;
            // 
            // menu_Themes_CreateThemeFromColor
            // 
            menu_Themes_CreateThemeFromColor.Name = "menu_Themes_CreateThemeFromColor";
            resources.ApplyResources(menu_Themes_CreateThemeFromColor, "menu_Themes_CreateThemeFromColor");
            menu_Themes_CreateThemeFromColor.Click += menu_Themes_CreateThemeFromColor_Click;
            // 
            // ControlSettingsThemes
            // 
            Controls.Add(group_Themes_Themes);
            Name = "ControlSettingsThemes";
            resources.ApplyResources(this, "$this");
            group_Themes_Themes.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            panel1.ResumeLayout(false);
            flowLayout_Themes_Advanced.ResumeLayout(false);
            flowLayout_Themes_Advanced.PerformLayout();
            contextMenu_Themes_Advanced.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
