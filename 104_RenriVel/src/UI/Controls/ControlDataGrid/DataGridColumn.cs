using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Resources.UI;
using RenriVel.Storage.Query;
namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// Handles the columns in the <see cref="ControlDataGrid" />
    /// </summary>
    public class DataGridColumn
    {
        private ControlDataGrid ownerDataGrid;
        /// <summary>
        /// Internal pointers
        /// </summary>
        /// <value>
        /// The owner data grid.
        /// </value>
        internal ControlDataGrid OwnerDataGrid { get { return this.ownerDataGrid; } set { this.ownerDataGrid = value; } }
        private string name;
        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get { return this.name; } set { this.name = value; } }
        private int width;
        /// <summary>
        /// Gets or sets the width of the cell. This value should be scaled down.
        /// Use FixedWidth property for width which doesn't need to be scaled.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get { return this.width; } set { this.width = value; } }
        private bool useFixedWidth;
        /// <summary>
        /// Indicates whether to use fixed width. If this value is set, then
        /// column will always use this width and is never resized.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public bool UseFixedWidth { get { return this.useFixedWidth; } set { this.useFixedWidth = value; this.preferredWidth = this.width = this.FixedWidth; } }
        private int fixedWidth;

        /// <summary>
        /// Fixed width of the column. This property doesn't need to be scaled down like Width property.
        /// </summary>
        public int FixedWidth { get { return DisplaySettingsManager.Instance.Scale(fixedWidth); } set { this.fixedWidth = value; this.preferredWidth = this.width = this.FixedWidth; } }

        /// <summary>
        /// Width of the column in pixels as laid out (fixed widths are already scaled).
        /// </summary>
        public int ScaledWidth { get { return this.width; } }

        /// <summary>
        /// Whether the column is one of the grid's sub-items columns, or is made for them.
        /// </summary>
        public bool IsSubItemColumn { get { return this.isSubItemColumn || (this.ownerDataGrid != null && this.ownerDataGrid.SubItemsColumns.Contains(this)); } set { this.isSubItemColumn = value; } }

        private bool isSubItemColumn;

        /// <summary>
        /// Words highlighted in the cells of the column.
        /// </summary>
        public IEnumerable<string> HighlightWords { get; set; }

        /// <summary>
        /// Place of the column in the sort-by context menu; equal values keep the column order.
        /// </summary>
        public int ContextMenuOrder { get; set; }

        /// <summary>
        /// Whether the cell texts may hold emoji.
        /// </summary>
        public bool MayContainEmoji { get; set; }

        /// <summary>
        /// Shows the bound boolean value as a check box.
        /// </summary>
        public bool UseBindingCheckBox { get; set; }

        /// <summary>
        /// Reads from a row's item whether its check box is enabled; null: always enabled.
        /// </summary>
        public Func<object, object> CheckBoxEnabledBindingValueGetter { get; set; }

        private int preferredWidth;
        /// <summary>
        /// Preferred width when no widths are forced to certain columns
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int PreferredWidth { get { return preferredWidth; } set { preferredWidth = value; } }

        private string text;
        /// <summary>
        /// Gets or sets the text which is shown into the column header.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get { return text; } set { text = value; } }
        private string toolTipText;
        /// <summary>
        /// Gets or sets the text the which is shown when mouse hovers the 
        /// cell on top of this column.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; } }
        private System.Drawing.Color foreColor;
        /// <summary>
        /// Gets or sets the foreground color which override the foreground color
        /// of the collection. Defaults to <see cref="System.Drawing.Color.Empty"/>, which
        /// indicates that the collection's foreground color should be used.
        /// </summary>
        public System.Drawing.Color ForeColor { get { return this.foreColor; } set { this.foreColor = value; } }
        
        private DisplayModeType displayMode;
        /// <summary>
        /// Gets or sets the display mode of this column.
        /// </summary>
        /// <value>
        /// The display mode.
        /// </value>
        public DisplayModeType DisplayMode { get { return this.displayMode; } set { this.displayMode = value; } }
        private EditModeType editMode;
        /// <summary>
        /// Gets or sets the edit mode of the column.
        /// </summary>
        /// <value>
        /// The edit mode.
        /// </value>
        public EditModeType EditMode { get { return this.editMode; } set { this.editMode = value; } }
        private EditStyleType editStyle;
        /// <summary>
        /// Gets or sets the edit style of the column.
        /// </summary>
        /// <value>
        /// The edit style.
        /// </value>
        public EditStyleType EditStyle { get { return this.editStyle; } set { this.editStyle = value; } }
        private bool showSortArrow;
        /// <summary>
        /// Gets or sets a value indicating whether the sort arrow should be shown in the column header.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show sort arrow]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowSortArrow { get { return this.showSortArrow; } set { this.showSortArrow = value; } }
        private System.Drawing.Bitmap image;
        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Bitmap"/> which is always shown in the cell. 
        /// With <see cref="SetBindingImage(string, System.Drawing.Bitmap)"/> a <see cref="System.Drawing.Bitmap"/> is
        /// based upon the binded property value.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public System.Drawing.Bitmap Image { get { return this.image; } set { this.image = value; } }

        private bool masterDetailModeEnabled;
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DataGridColumn"/> is enabled for master detail.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [master detail mode enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool MasterDetailModeEnabled { get { return this.masterDetailModeEnabled; } set { this.masterDetailModeEnabled = value; } }
        private MasterDetailModeStyle masterDetailModeStyle;
        /// <summary>
        /// Style of the MasterDetail. Defaults to <see cref="MasterDetailModeStyle.OneToN"/>
        /// </summary>
        public MasterDetailModeStyle MasterDetailModeStyle { get { return this.masterDetailModeStyle; } }
        private string masterDetailKey;
        /// <summary>
        /// The Master Detail Key that will be checked to get detail rows for each master row
        /// </summary>
        public string MasterDetailKey { get { return this.masterDetailKey; } set { this.masterDetailKey = value; } }

        private string masterDetailDisplayProperty;
        /// <summary>
        /// The Master Detail Display Property that will be used to display the given object. If 
        /// not explicitly set, this value defaults to the Binding property i.e. same as Text.
        /// </summary>
        public string MasterDetailDisplayProperty { get { return this.masterDetailDisplayProperty; } set { this.masterDetailDisplayProperty = value; } }

        private int masterDetailMinimumComboWidth;
        /// <summary>
        /// The Master Detail Minimum Width of the drop down combo when the master detail cell is in edit mode
        /// Default value is 200
        /// </summary>
        public int MasterDetailMinimumComboWidth { get { return this.masterDetailMinimumComboWidth; } set { this.masterDetailMinimumComboWidth = value; } }

        private int masterDetailMaximumComboHeight;
        /// <summary>
        /// The Master Detail Maximum Height of the drop down combo when the master detail cell is in edit mode
        /// Default value is 150
        /// </summary>
        public int MasterDetailMaximumComboHeight { get { return this.masterDetailMaximumComboHeight; } set { this.masterDetailMaximumComboHeight = value; } }

        private bool masterDetailComboOwnerDraw;
        /// <summary>
        /// Gets or sets a value indicating whether [master detail combo owner draw].
        /// </summary>
        /// <value>
        /// <c>true</c> if [master detail combo owner draw]; otherwise, <c>false</c>.
        /// </value>
        public bool MasterDetailComboOwnerDraw { get { return this.masterDetailComboOwnerDraw; } set { this.masterDetailComboOwnerDraw = value; } }

        private bool masterDetailUseLetterLookup;
        /// <summary>
        /// Gets or sets a value indicating whether [master detail use letter lookup].
        /// </summary>
        /// <value>
        /// <c>true</c> if [master detail use letter lookup]; otherwise, <c>false</c>.
        /// </value>
        public bool MasterDetailUseLetterLookup { get { return this.masterDetailUseLetterLookup; } set { this.masterDetailUseLetterLookup = value; } }
        /// <summary>
        /// Contains a list of columns to be shown when master detail mode is enabled
        /// </summary>
        internal List<DataGridColumn> masterDetailColumnList;

        /// <summary>
        /// Contains a list of <see cref="System.Drawing.Bitmap" /> which are shown when <see cref="UseBindingImages" />
        /// is set to <b>True</b>. This collection connects a <b>object</b> to a <see cref="System.Drawing.Bitmap" />.
        /// </summary>
        /// <value>
        /// The images.
        /// </value>
        internal Dictionary<object, Bitmap> BindingImages { get { return this.bindingImages; } }
        private Dictionary<object, Bitmap> bindingImages;
        private bool useBindingImages;
        /// <summary>
        /// Sets if the <see cref="BindingImages"/> collection or <see cref="Image"/> should be used
        /// to show a <see cref="System.Drawing.Bitmap" />.
        /// </summary>
        public bool UseBindingImages
        {
            get
            {
                return this.useBindingImages;
            }
            set
            {
                // Changing which image source is used makes the owner rebuild its data bindings,
                // if the column has an owner yet.
                this.useBindingImages = value;
                if (this.ownerDataGrid != null)
                    this.ownerDataGrid.SetRefreshDataBindingFlag();
            }
        }
        /// <summary>
        /// Reads the cell value from the item through a function instead of a named property; set
        /// by SetBinding.
        /// </summary>
        public Func<object, object> BindingValueGetter { get; private set; }

        /// <summary>
        /// Stores an edited cell value back into the item; set by SetBinding when it is given a
        /// setter.
        /// </summary>
        public Action<object, object> BindingValueSetter { get; private set; }

        /// <summary>
        /// Binds the column to what the getter returns for an item of type T (items of another type
        /// show nothing); the setter, when given, takes edited values.
        /// </summary>
        public DataGridColumn SetBinding<T>(Func<T, object> getter, Action<T, object> setter = null)
        {
            BindingValueGetter = item => item is T typed ? getter(typed) : null;
            BindingValueSetter = setter == null ? null : (item, value) =>
            {
                if (item is T typed)
                    setter(typed, value);
            };
            return this;
        }

        /// <summary>
        /// Shows the boolean the getter returns as a check box; enabledGetter, when given, tells
        /// whether an item's check box is enabled, and the setter takes the new state.
        /// </summary>
        public void SetBindingCheckBox<T>(Func<T, object> getter, Func<T, object> enabledGetter = null, Action<T, object> setter = null)
        {
            SetBinding(getter, setter);
            CheckBoxEnabledBindingValueGetter = enabledGetter == null ? null : item => item is T typed ? enabledGetter(typed) : null;
            UseBindingCheckBox = true;
        }

        /// <summary>
        /// Shows the image the getter returns for an item.
        /// </summary>
        public void SetBindingImage<T>(Func<T, object> getter)
        {
            this.bindingImages.Clear();
            this.useBindingImages = true;
            SetBinding(getter);
        }

        /// <summary>
        /// Shows the image for items for which the getter returns true.
        /// </summary>
        public void SetBindingImage<T>(Func<T, object> getter, Image image)
        {
            SetBindingImage(null, (Bitmap)image);
            SetBinding(getter);
        }

        /// <summary>
        /// Shows the image for items for which the getter returns true; a click on it writes
        /// through the setter.
        /// </summary>
        public void SetBindingImage<T>(Func<T, object> getter, Action<T, object> setter, Image image)
        {
            SetBindingImage(null, (Bitmap)image);
            SetBinding(getter, setter);
        }

        /// <summary>
        /// Shows the image the dictionary holds for the getter's value of an item; a value without
        /// an entry shows no image.
        /// </summary>
        public void SetBindingImage<T>(Func<T, object> getter, Dictionary<object, Image> images)
        {
            this.bindingImages.Clear();
            foreach (var pair in images)
                this.bindingImages[pair.Key] = (Bitmap)pair.Value;
            this.useBindingImages = true;
            SetBinding(getter);
        }

        /// <summary>
        /// Shows one image for items for which the getter returns true and another for false.
        /// </summary>
        public void SetBindingImage<T>(Func<T, object> getter, Image imageWhenTrue, Image imageWhenFalse)
        {
            SetBindingImage(null, (Bitmap)imageWhenTrue, (Bitmap)imageWhenFalse);
            SetBinding(getter);
        }

        /// <summary>
        /// Gets or sets the binding property the value of which should always be shown in the cell.
        /// </summary>
        public string Binding
        {
            get
            {
                return this.binding;
            }
            set
            {
                // A new binding property invalidates the cached PropertyInfo, so the owner is
                // flagged to refresh its bindings.
                binding = value;
                if (this.ownerDataGrid != null)
                    this.ownerDataGrid.SetRefreshDataBindingFlag();
            }
        }

        /// <summary>
        /// Contains a list of <see cref="System.Drawing.Bitmap" /> which are shown when <see cref="UseBindingHoverImages" />
        /// is set to <b>True</b>. This collection connects a <b>object</b> to a <see cref="System.Drawing.Bitmap" />.
        /// </summary>
        /// <value>
        /// The images.
        /// </value>
        internal Dictionary<object, Bitmap> BindingHoverImages { get { return this.bindingHoverImages; } }

        private Dictionary<object, Bitmap> bindingHoverImages;
        private bool useBindingHoverImages;

        /// <summary>
        /// Sets if the <see cref="BindingHoverImages"/> collection or <see cref="Image"/> should be used
        /// to show a <see cref="System.Drawing.Bitmap" /> when hovered.
        /// </summary>
        public bool UseBindingHoverImages
        {
            get
            {
                return this.useBindingHoverImages;
            }
            set
            {
                // Unlike UseBindingImages, this setter does not flag the owner for a binding
                // refresh.
                useBindingHoverImages = value;
            }
        }
        /// <summary>
        /// Gets or sets the binding property the value of which should always be shown in the cell.
        /// </summary>
        public string BindingHover
        {
            get
            {
                return this.bindingHover;
            }
            set
            {
                // The owner is flagged so the hover PropertyInfo is resolved again.
                bindingHover = value;
                if (this.ownerDataGrid != null)
                    this.ownerDataGrid.SetRefreshDataBindingFlag();
            }
        }
        /// <summary>
        /// Gets or sets a value indicating how the color of the images should be inverted in dark mode. Setting this to anything but Default requires
        /// that the images are 32-bit ARGB.
        /// </summary>
        /// <value>
        /// The value that defines what images should be inverted. Default value means none.
        /// </value>
        public ImageInvertMode ImageInvertMode
        {
            get { return imageInvertMode; }
            // The inversion is applied at once if the column has an owner. Otherwise it is
            // deferred through the pending flag, because RefreshInvertedImages needs the owner's
            // background colour.
            set
            {
                imageInvertMode = value;

                // With no owner yet, a flag is left for the grid to act on once the column is
                // attached.
                if (ownerDataGrid == null) pendingRefreshInvertedImagesCall = true;
                else RefreshInvertedImages();
            }
        }
        /// <summary>
        /// Gets or sets a user-defined value associated with the column.
        /// </summary>
        /// <value>
        /// The tag.
        /// </value>
        public object Tag { get { return tag; } set { tag = value; } }

        private string binding;
        private string bindingHover;
        private ImageInvertMode imageInvertMode;

        private bool normalImagesAreInverted;
        private bool normalImagesInvertedAtLeastOnce;
        private bool hoveredImagesAreInverted;
        private bool hoveredImagesInvertedAtLeastOnce;
		internal bool pendingRefreshInvertedImagesCall;
        private object tag;
        private System.Windows.Forms.HorizontalAlignment horizontalAlign;
        private System.Windows.Forms.HorizontalAlignment contentHorizontalAlign;
        private VerticalAlignment contentVerticalAlign;
        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        /// <value>The horizontal alignment.</value>
        public System.Windows.Forms.HorizontalAlignment HorizontalAlign
        {
            get
            {
                return horizontalAlign;
            }
            set
            {
                horizontalAlign = value;
            }
        }
        /// <summary>
        /// Gets or sets the content horizontal align.
        /// </summary>
        /// <value>
        /// The content horizontal align.
        /// </value>
        public System.Windows.Forms.HorizontalAlignment ContentHorizontalAlign { get { return this.contentHorizontalAlign; } set { this.contentHorizontalAlign = value; } }
        /// <summary>
        /// Gets or sets the content vertical align.
        /// </summary>
        /// <value>
        /// The content vertical align.
        /// </value>
        public VerticalAlignment ContentVerticalAlign { get { return this.contentVerticalAlign; } set { this.contentVerticalAlign = value; } }

        private int index;

        internal int Index { get { return this.index; } set { this.index = value; } }

        private Padding cellSpacing;
        /// <summary>
        /// Gets or sets the spacing around the content of a cell in a column. Setting it does not
        /// effect the size of the column.
        /// </summary>
        public Padding CellSpacing { get { return this.cellSpacing; } set { this.cellSpacing = value; } }

        private int displayIndex;

        internal int DisplayIndexInternal
        {
            get
            {
                return this.displayIndex;
            }
            set
            {
                this.displayIndex = value;
            }
        }
        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        /// <value>
        /// The value of this property is indicative of the value of the index of
        /// the <see cref="DataGridColumn"/> in the 
        /// <see cref="DataGridColumnCollection"/> collection. Setting the
        /// DisplayIndex property to a value that is equal to or greater than the 
        /// value of the Count property pf the <see cref="DataGridColumnCollection"/>
        /// will throw an exception.
        /// </value>
        public int DisplayIndex
        {
            get
            {
                return this.displayIndex;
            }

            // Moves this column to a new display position and shifts the columns in between by
            // one. The value must be between 0 and Columns.Count - 1, and the column must already
            // have an owner grid. Example: moving the column at 1 to 3 lowers the columns at 2 and
            // 3 to 1 and 2, then sets this one to 3. Moving from 3 to 1 raises the columns at 1
            // and 2 to 2 and 3.
            set
            {
                // The check reads ownerDataGrid.Columns, so this setter needs the column to be
                // attached to a grid.
                if ((value < 0) || (value > this.ownerDataGrid.Columns.Count - 1))
                {
                    throw new System.ArgumentOutOfRangeException("DisplayIndex", "ColumnHeaderBadDisplayIndex");
                }
                else
                {
                    int startindex = System.Math.Min(this.displayIndex, value);
                    int endindex = System.Math.Max(this.displayIndex, value);
                    // When the target is higher, the columns in between move down by one.
                    // Otherwise they move up by one.
                    bool isDec = value > this.displayIndex;
                    DataGridColumn changedcolumn = null;
                    for (int j = 0; j < this.ownerDataGrid.Columns.Count; j++)
                    {
                        DataGridColumn col = this.ownerDataGrid.Columns[j];
                        // The column that currently holds the old display index is the one being
                        // moved. It is matched by index value, so it is left out of the shift.
                        if (col.DisplayIndex == this.displayIndex)
                        {
                            changedcolumn = col;
                        }
                        else
                        {
                            // Only columns inside the closed range between the old and new
                            // positions are shifted. Columns outside it keep their indices.
                            if (col.DisplayIndex >= startindex && col.DisplayIndex <= endindex)
                            {
                                // DisplayIndexInternal is used so that no nested reorder is
                                // triggered. Only the stored field changes.
                                col.DisplayIndexInternal -= isDec ? 1 : -1;
                            }
                        }
                    }
                    // The moved column is set last, after all the others have shifted, so no two
                    // columns end up with the same index.
                    changedcolumn.DisplayIndexInternal = value;
                    // The collection is re-sorted only after every index has been updated.
                    this.ownerDataGrid.Columns.Sort();
                }
            }
        }

        private PropertyInfo dataBindingPropertyInfo;

        internal PropertyInfo DataBindingPropertyInfo { get { return this.dataBindingPropertyInfo; } set { this.dataBindingPropertyInfo = value; } }

       
        private PropertyInfo dataBindingHoverPropertyInfo;

        internal PropertyInfo DataBindingHoverPropertyInfo { get { return this.dataBindingHoverPropertyInfo; } set { this.dataBindingHoverPropertyInfo = value; } }

        private bool allowSelection;
        /// <summary>
        /// Gets or sets a value indicating whether the cell should be selectable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this cell is selectable; otherwise, <c>false</c>.
        /// </value>
        public bool AllowSelection { get { return this.allowSelection; } set { this.allowSelection = value; } }

        private DataGridMultiLineContentPosition multiLineContentPosition;
        /// <summary>
        /// Specifies whether a <see cref="DataGridColumn"/> takes more than one line to display on screen with full content.
        /// This property must be null to indicate display on one line or to specify if it can take more than one line.
        /// </summary>
        public DataGridMultiLineContentPosition MultiLineContentPosition { get { return this.multiLineContentPosition; } set { this.multiLineContentPosition = value; } }
        
        private string dateTimeFormat;
        /// <summary>
        /// DateTime format string for this column. If this value is null, then DataGrid default is used instead.
        /// If both are null, then ToString() is called.
        /// </summary>
        public string DateTimeFormat { get { return this.dateTimeFormat; } set { this.dateTimeFormat = value; if (this.ownerDataGrid != null) this.ownerDataGrid.Invalidate(); } }

        private string ascendingSortText;
        /// <summary>
        /// Gets or sets the text which is shown into the column header when a column is sorted
        /// in ascending order.
        /// </summary>
        public string AscendingSortText { get { return this.ascendingSortText; } set { this.ascendingSortText = value; if (this.ownerDataGrid != null) this.ownerDataGrid.Invalidate(); } }

        private string descendingSortText;
        /// <summary>
        /// Gets or sets the text which is shown into the column header when a column is sorted
        /// in descending order.
        /// </summary>
        public string DescendingSortText { get { return this.descendingSortText; } set { this.descendingSortText = value; if (this.ownerDataGrid != null) this.ownerDataGrid.Invalidate(); } }

        private bool useCustomBinding;
        /// <summary>
        /// If this value is true, then custom binding is used for this column. 
        /// </summary>
        public bool UseCustomBinding { get { return this.useCustomBinding; } set { this.useCustomBinding = value; } }

        private bool useCustomEditControl;
        /// <summary>
        /// If this value is true, then a custom edit control is used for this column. 
        /// </summary>
        public bool UseCustomEditControl { get { return this.useCustomEditControl; } set { this.useCustomEditControl = value; } }

        private bool isButton;
        /// <summary>
        /// If this value is true, then mouse clicks or pressing enter are interpreted as button
        /// </summary>
        public bool IsButton { get { return this.isButton; } set { this.isButton = value; } }

        private bool useLetterLookup;
        /// <summary>Gets or sets a value indicating whether [use letter lookup].</summary>
        /// <value><c>true</c> if [use letter lookup]; otherwise, <c>false</c>.</value>
        public bool UseLetterLookup { get { return this.useLetterLookup; } set { this.useLetterLookup = value; } }

        private bool useGroups;
        /// <summary>
        /// Indicated whether the values of this column should be grouped when sorted by this column.
        /// </summary>
        public bool UseGroups
        {
            get { return this.useGroups; }
            set
            {
                this.useGroups = value;
                // Only the grid's current sort column draws groups, so the grid is repainted only
                // when this column is the one being sorted.
                if (this.ownerDataGrid != null && this.ownerDataGrid.SortColumn == this)
                    this.ownerDataGrid.Invalidate();
            }
        }

        private DataGridGroupTextType groupTextType;
        /// <summary>
        /// Indicates how the text of a group should be generated.
        /// </summary>
        public DataGridGroupTextType GroupTextType
        {
            get { return this.groupTextType; }
            set
            {
                this.groupTextType = value;
                if (this.ownerDataGrid != null && this.ownerDataGrid.SortColumn == this)
                    this.ownerDataGrid.Invalidate();
            }
        }

        private bool showColumnNameInGroup;
        /// <summary>
        /// Indicates whether the name of the column should also be shown in the group
        /// </summary>
        public bool ShowColumnNameInGroup
        {
            get { return this.showColumnNameInGroup; }
            set
            {
                this.showColumnNameInGroup = value;
                if (this.ownerDataGrid != null && this.ownerDataGrid.SortColumn == this)
                    this.ownerDataGrid.Invalidate();
            }
        }

        private bool showGroupItemsCount;
        /// <summary>
        /// Indicates whether the number of items in the group should also be shown.
        /// </summary>
        public bool ShowGroupItemsCount
        {
            get { return this.showGroupItemsCount; }
            set
            {
                this.showGroupItemsCount = value;
                if (this.ownerDataGrid != null && this.ownerDataGrid.SortColumn == this)
                    this.ownerDataGrid.Invalidate();
            }
        }

        /// <summary>
        /// Makes the group intervals of a column.
        /// </summary>
        public delegate IList<DataGridGroupInterval> GroupIntervalsGeneratorDelegate();

        private GroupIntervalsGeneratorDelegate groupIntervalsGenerator;
        /// <summary>
        /// Makes the <see cref="GroupIntervals"/> when set (for intervals that depend on the date).
        /// </summary>
        public GroupIntervalsGeneratorDelegate GroupIntervalsGenerator
        {
            get { return this.groupIntervalsGenerator; }
            set
            {
                this.groupIntervalsGenerator = value;
                GroupIntervals = value?.Invoke();
            }
        }

        private IList<DataGridGroupInterval> groupIntervals;
        /// <summary>
        /// Contains the groups if <see cref="GroupTextType"/> is set to 
        /// <see cref="DataGridGroupTextType.FromToDefinedIntervals"/>.
        /// </summary>
        public IList<DataGridGroupInterval> GroupIntervals
        {
            get { return this.groupIntervals; }
            set
            {
                this.groupIntervals = value;
                // New intervals change which group each row belongs to, so memberships are
                // recomputed, not just repainted. As with the other grouping settings, this
                // happens only when this column is the current sort column.
                if (this.ownerDataGrid != null && this.ownerDataGrid.SortColumn == this)
                    this.ownerDataGrid.refreshGroupMemberships();
            }
        }

        private SortFieldCallback sortFieldCallback;
        /// <summary>
        /// Callback to use when sorting by column. Must accept two objects to compare and return
        /// -1 if first is smaller than the second, 
        /// 1 if is greater than the second.
        /// 0 if they are about the same.
        /// </summary>
        /// <value>
        /// The sort field callback.
        /// </value>
        public SortFieldCallback SortFieldCallback { get { return this.sortFieldCallback; } set { this.sortFieldCallback = value; } }

        /// <summary>
        /// Indicates how to display the text in the column
        /// </summary>
        public enum DisplayModeType
        {
            /// <summary>
            /// Text only
            /// </summary>
            TextOnly,
            /// <summary>
            /// Image only
            /// </summary>
            ImageOnly,
            /// <summary>
            /// Image and text
            /// </summary>
            ImageAndText,
            /// <summary>
            /// Check box showing the bound boolean value
            /// </summary>
            CheckBox,
        }
        /// <summary>
        /// Shared by all public constructors and fills in every default. The index starts at -1 and
        /// keeps that value until it is assigned. A new column is read-only and text-only, shows
        /// the sort arrow, edits on click, and has empty image dictionaries and no image inversion.
        /// </summary>
        private DataGridColumn(string name, string text, int width, System.Windows.Forms.HorizontalAlignment alignment)
        {
            this.index = -1;
            this.name = name;
            this.text = text;
            this.toolTipText = string.Empty;
            this.foreColor = Color.Empty;
            // Width and preferred width start out equal. fixedWidth is left unscaled here, and
            // scaling only happens when it is read.
            this.width = this.preferredWidth = width;
            this.horizontalAlign = alignment;
            this.contentHorizontalAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.contentVerticalAlign = VerticalAlignment.Top;
            this.displayMode = DisplayModeType.TextOnly;
            this.showSortArrow = true;
            this.editMode = EditModeType.ReadOnly;
            this.bindingImages = new Dictionary<object, Bitmap>();
            this.bindingHoverImages = new Dictionary<object, Bitmap>();
            this.allowSelection = true;
            this.useFixedWidth = false;
            this.fixedWidth = 20;
            this.multiLineContentPosition = null;
            this.masterDetailModeEnabled = false;
            // These match the defaults stated on MasterDetailMinimumComboWidth (200) and
            // MasterDetailMaximumComboHeight (150).
            this.masterDetailMinimumComboWidth = 200;
            this.masterDetailMaximumComboHeight = 150;
            this.masterDetailComboOwnerDraw = false;
            this.masterDetailUseLetterLookup = true;
            this.editStyle = EditStyleType.OnClick;
            this.useCustomBinding = false;
            this.useCustomEditControl = false;
            this.dateTimeFormat = "[smart]";
            this.ascendingSortText = Controls_base.AtoZ;
            this.descendingSortText = Controls_base.ZtoA;
            // The default spacing is 4 pixels left and right and 1 pixel top and bottom around the
            // cell content. Per CellSpacing, it does not change the column width.
            this.cellSpacing = new Padding(4, 1, 4, 1);
            isButton = false;
            useGroups = true;
            showGroupItemsCount = true;
            groupTextType = DataGridGroupTextType.FromToString;
            groupIntervals = null;
            sortFieldCallback = null;
            imageInvertMode = ImageInvertMode.None;
            useLetterLookup = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumn" /> class.
        /// </summary>
        /// <param name="name">The name of the column</param>
        /// <param name="text">The text of the column</param>
        /// <param name="width">The width of the column</param>
        public DataGridColumn(string name, string text, int width) : this(name, text, width, System.Windows.Forms.HorizontalAlignment.Left)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataGridColumn" /> class.
        /// </summary>
        /// <param name="text">The text of the column</param>
        /// <param name="width">The width of the column</param>
        public DataGridColumn(string text, int width) : this(string.Empty, text, width, System.Windows.Forms.HorizontalAlignment.Left)
        {
            
        }
 
        /// <summary>
        /// Copies Column from a source column, including it's name. Use this for copying columns with
        /// <see cref="SetMasterDetailMode(List{DataGridColumn}, string)"/>
        /// </summary>
        /// <param name="dataGridColumn">Column to copy</param>
        public DataGridColumn(DataGridColumn dataGridColumn) : this(dataGridColumn.Name, dataGridColumn.Text, dataGridColumn.Width, System.Windows.Forms.HorizontalAlignment.Left)
        {
            toolTipText = dataGridColumn.toolTipText;
            preferredWidth = dataGridColumn.PreferredWidth;
            index = dataGridColumn.Index;
            foreColor = dataGridColumn.foreColor;
            displayIndex = dataGridColumn.displayIndex;
            horizontalAlign = dataGridColumn.HorizontalAlign;
            contentHorizontalAlign = dataGridColumn.contentHorizontalAlign;
            contentVerticalAlign = dataGridColumn.contentVerticalAlign;
            displayMode = dataGridColumn.DisplayMode;
            showSortArrow = dataGridColumn.ShowSortArrow;
            editMode = dataGridColumn.editMode;
            allowSelection = dataGridColumn.AllowSelection;
            useFixedWidth = dataGridColumn.UseFixedWidth;
            fixedWidth = dataGridColumn.FixedWidth;
            multiLineContentPosition = dataGridColumn.multiLineContentPosition;
            masterDetailDisplayProperty = dataGridColumn.masterDetailDisplayProperty;
            masterDetailMinimumComboWidth = dataGridColumn.masterDetailMinimumComboWidth;
            masterDetailMaximumComboHeight = dataGridColumn.masterDetailMaximumComboHeight;
            masterDetailComboOwnerDraw = dataGridColumn.masterDetailComboOwnerDraw;
            masterDetailUseLetterLookup = dataGridColumn.masterDetailUseLetterLookup;
            useBindingImages = dataGridColumn.useBindingImages;
            editStyle = dataGridColumn.editStyle;
            // The binding images are copied into a new dictionary, so adding or removing keys on
            // one column does not affect the other. The Bitmap objects themselves are shared
            // between the two.
            this.bindingImages = new Dictionary<object, Bitmap>(dataGridColumn.BindingImages);
            useCustomBinding = dataGridColumn.useCustomBinding;
            dateTimeFormat = dataGridColumn.dateTimeFormat;
            ascendingSortText = dataGridColumn.ascendingSortText;
            descendingSortText = dataGridColumn.descendingSortText;
            useCustomEditControl = dataGridColumn.useCustomEditControl;
            cellSpacing = dataGridColumn.CellSpacing;
            isButton = dataGridColumn.IsButton;
            useGroups = dataGridColumn.useGroups;
            showGroupItemsCount = dataGridColumn.showGroupItemsCount;
            groupTextType = dataGridColumn.groupTextType;
            // The interval list and the sort callback are shared with the source column, not
            // copied.
            groupIntervals = dataGridColumn.groupIntervals;
            showColumnNameInGroup = dataGridColumn.showColumnNameInGroup;
            sortFieldCallback = dataGridColumn.sortFieldCallback;
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/> and <see cref="Binding" /> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        public void SetBindingImage(string bindingProperty)
        {
            this.binding = bindingProperty;
            this.useBindingImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();

        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/> and <see cref="Binding" /> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        public void SetBindingImageIncludingHover(string bindingProperty, string bindingHoverProperty)
        {
            this.binding = bindingProperty;
            this.bindingHover = bindingHoverProperty;
            this.useBindingImages = true;
            // This goes through the property setter, which does not flag the owner. The flag is
            // raised once just below.
            this.UseBindingHoverImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();

        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="image"></param>
        public void SetBindingImage(string bindingProperty, System.Drawing.Bitmap image)
        {
            this.binding = bindingProperty;
            // Clearing first lets Add succeed, since Dictionary.Add throws on a duplicate key.
            this.bindingImages.Clear();
            // only one image required in this case so name the key 'True'
            this.bindingImages.Add(true, image);
            this.useBindingImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="image"></param>
        public void SetBindingImageIncludingHover(string bindingProperty, System.Drawing.Bitmap image, System.Drawing.Bitmap imageHover)
        {
            this.binding = bindingProperty;
            // Clearing bindingHover means only the main binding property selects the hover image.
            this.bindingHover = null;
            this.bindingImages.Clear();
            this.bindingHoverImages.Clear();
            // only one image required in this case so name the key 'True'
            this.bindingImages.Add(true, image);
            this.bindingHoverImages.Add(true, imageHover);
            this.useBindingImages = true;
            this.useBindingHoverImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" /> to null  and <see cref="bindingImages"/>
        /// properties. blank <see cref="Binding" />
        /// </summary>
        /// <param name="image"></param>
        public void SetBindingImage(System.Drawing.Bitmap image)
        {
            this.binding = null;
            // With Binding set to null, the single image is used without looking up any property.
            this.bindingImages.Clear();
            // only one image required in this case so name the key 'True'
            this.bindingImages.Add(true, image);
            this.useBindingImages = true;
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" /> to null  and <see cref="bindingImages"/>
        /// properties. blank <see cref="Binding" />
        /// </summary>
        /// <param name="image"></param>
        public void SetBindingImageIncludingHover(System.Drawing.Bitmap image, System.Drawing.Bitmap imageHover)
        {
            this.binding = null;
            this.bindingHover = null;
            this.bindingImages.Clear();
            this.bindingHoverImages.Clear();
            // only one image required in this case so name the key 'True'
            this.bindingImages.Add(true, image);
            this.bindingHoverImages.Add(true, imageHover);
            this.useBindingImages = true;
            this.useBindingHoverImages = true;
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="imageWhenTrue"></param>
        /// <param name="imageWhenFalse"></param>
        public void SetBindingImage(string bindingProperty, System.Drawing.Bitmap imageWhenTrue, System.Drawing.Bitmap imageWhenFalse)
        {
            this.binding = bindingProperty;
            this.bindingImages.Clear();
            // Each image is keyed by the boolean value of the bound property. The dictionary was
            // just cleared, so neither Add can hit a duplicate key.
            this.bindingImages.Add(true, imageWhenTrue);
            this.bindingImages.Add(false, imageWhenFalse);
            this.useBindingImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="imageWhenTrue"></param>
        /// <param name="imageWhenFalse"></param>
        public void SetBindingImageIncludingHover(string bindingProperty, System.Drawing.Bitmap imageWhenTrue, System.Drawing.Bitmap imageWhenFalse,
            System.Drawing.Bitmap imageHoverWhenTrue, System.Drawing.Bitmap imageHoverWhenFalse)
        {
            this.binding = bindingProperty;
            this.bindingHover = null;
            this.bindingImages.Clear();
            this.bindingImages.Add(true, imageWhenTrue);
            this.bindingImages.Add(false, imageWhenFalse);
            this.bindingHoverImages.Clear();
            this.bindingHoverImages.Add(true, imageHoverWhenTrue);
            this.bindingHoverImages.Add(false, imageHoverWhenFalse);
            this.useBindingImages = true;
            this.useBindingHoverImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="dictionary"></param>
        public void SetBindingImage(string bindingProperty, Dictionary<object, System.Drawing.Bitmap> dictionary)
        {
            this.binding = bindingProperty;
            // The caller's dictionary is copied, so later changes to it do not reach this column.
            this.bindingImages = new Dictionary<object, Bitmap>(dictionary);
            this.useBindingImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }

        /// <summary>
        /// Sets the <see cref="UseBindingImages"/>, <see cref="Binding" />, and <see cref="bindingImages"/> properties and refreshes the bindings
        /// </summary>
        /// <param name="bindingProperty"></param>
        /// <param name="dictionary"></param>
        public void SetBindingImageIncludingHover(string bindingProperty, Dictionary<object, System.Drawing.Bitmap> dictionary, Dictionary<object, System.Drawing.Bitmap>  dictionaryHover)
        {
            this.binding = bindingProperty;
            this.bindingHover = null;
            this.bindingImages = new Dictionary<object, Bitmap>(dictionary);
            // Both dictionaries are copied separately from the caller's, so neither the normal nor
            // the hover set tracks the caller's later changes.
            this.bindingHoverImages = new Dictionary<object, Bitmap>(dictionaryHover);
            this.useBindingImages = true;
            this.useBindingHoverImages = true;
            if (this.ownerDataGrid != null)
                this.ownerDataGrid.SetRefreshDataBindingFlag();
        }
        /// <summary>
        /// Enable master detail for [One-N ] relationship. Use this when one master Row has N number of Detail Rows.. e.g. One order has N number of Order Items
        /// All the details in mDetailRows must have a common property with a value e.g. OrderId. Verify your property names as they are case sensitive.
        /// 
        /// To use more than one MDetail column, Clone the first MDetail column and set a different Binding to get a different display e.g. For Order Items, you'll need
        /// Product Name, Amount, Quantity etc. Each of these three columns can have one Binding each and all three can be Cloned from the same source column.
        /// DataGrid will take care of managing the rows properly. 
        /// 
        /// If you prefer N to M mapping instead of one to N mapping, then use <see cref="SetMToNMasterDetailMode(List{DataGridColumn}, string)"/> 
        /// </summary>
        /// <param name="detailColumns">List of columns to display on the detail row</param>
        /// <param name="key">Key to use as a linker between Master and Detail rows e.g. Id in Order and OrderId in OrderItems</param>
        public void SetMasterDetailMode(List<DataGridColumn> detailColumns, string key)
        {
            // Turns on one-to-N master/detail. The detail column list is copied, so changing the
            // caller's list later does not alter the detail columns. Edit style is forced to
            // Immediately.
            MasterDetailModeEnabled = true;
            masterDetailColumnList = new List<DataGridColumn>(detailColumns);
            masterDetailKey = key;
            // The display property takes the binding value as it is at this moment. Changing
            // Binding afterwards does not update it.
            masterDetailDisplayProperty = this.binding;
            this.editStyle = EditStyleType.Immediately;
            masterDetailModeStyle = MasterDetailModeStyle.OneToN;
        }

        /// <summary>
        /// Enable master detail for [One-N ] relationship. Use this when one master Row has N number of Detail Rows.. e.g. One order has N number of Order Items
        /// All the details in mDetailRows must have a common property with a value e.g. OrderId. Verify your property names as they are case sensitive.
        /// 
        /// To use more than one MDetail column, Clone the first MDetail column and set a different Binding to get a different display e.g. For Order Items, you'll need
        /// Product Name, Amount, Quantity etc. Each of these three columns can have one Binding each and all three can be Cloned from the same source column.
        /// DataGrid will take care of managing the rows properly. 
        ///               
        /// If you prefer N to M mapping instead of one to N mapping, then use <see cref="SetMToNMasterDetailMode(List{DataGridColumn}, string)"/>
        /// </summary>
        /// <param name="detailColumns">List of columns to display on the detail row</param>
        /// <param name="key">Key to use as a linker between Master and Detail rows e.g. Id in Order and OrderId in OrderItems</param>
        /// <param name="displayProperty">The property to be displayed. Usually, this can be treated as the Primary Key in the target table which will be
        /// indirectly referenced via the key only e.g. ProductName in OrderItems for OrderId key</param>
        public void SetMasterDetailMode(List<DataGridColumn> detailColumns, string key, string displayProperty)
        {
            // Same as the two-argument overload, except that the display property is given
            // explicitly instead of taken from Binding.
            MasterDetailModeEnabled = true;
            masterDetailColumnList = new List<DataGridColumn>(detailColumns);
            masterDetailKey = key;
            masterDetailDisplayProperty = displayProperty;
            this.editStyle = EditStyleType.Immediately;
            masterDetailModeStyle = MasterDetailModeStyle.OneToN;
        }

        /// <summary>
        /// One-to-N master/detail like <see cref="SetMasterDetailMode(List{DataGridColumn}, string, string)"/>, with the key
        /// read from a detail item by <paramref name="keyGetter"/> and the shown value read by <paramref name="displayGetter"/>
        /// instead of named properties.
        /// </summary>
        public void SetMasterDetailMode<TKeyItem, TDisplayItem>(List<DataGridColumn> detailColumns, Func<TKeyItem, object> keyGetter, Func<TDisplayItem, object> displayGetter)
        {
            MasterDetailModeEnabled = true;
            masterDetailColumnList = new List<DataGridColumn>(detailColumns);
            MasterDetailKeyGetter = item => item is TKeyItem typed ? keyGetter(typed) : null;
            MasterDetailDisplayGetter = item => item is TDisplayItem typed ? displayGetter(typed) : null;
            this.editStyle = EditStyleType.Immediately;
            masterDetailModeStyle = MasterDetailModeStyle.OneToN;
        }

        /// <summary>
        /// Reads the master/detail key from an item; set by the generic SetMasterDetailMode.
        /// </summary>
        public Func<object, object> MasterDetailKeyGetter { get; private set; }

        /// <summary>
        /// Reads the master/detail shown value from an item; set by the generic SetMasterDetailMode.
        /// </summary>
        public Func<object, object> MasterDetailDisplayGetter { get; private set; }

        /// <summary>
        /// Whether the header shows a check box that checks or unchecks the column's check box in every row.
        /// </summary>
        public bool ShowHeaderCheckBox { get; set; }

        /// <summary>
        /// Enable master detail for [M-N ] relationship. Use this when Any master Row can have N number of Detail Rows and vice versa i.e.
        /// in One Master Row, more than one Detail Rows exist; and in the same Detail Rows, more than one Master Rows exist.
        /// e.g. One order has N number of Order Items and One Order Item has M number of Orders.
        /// All the details in mDetailRows must have a common property with a value e.g. OrderId. Verify your property names as they are case sensitive.
        /// To use more than one MDetail column, Clone the first MDetail column and set a different Binding to get a different display e.g. For Order Items, you'll need
        /// Product Name, Amount, Quantity etc. Each of these three columns can have one Binding each and all three can be Cloned from the same source column.
        /// DataGrid will take care of managing the rows properly.
        /// 
        /// Optionally you can set the DisplayProperty to a unique value e.g. OrderId in OrderItems for key=OrderId. This will display multiple Master Row OrderIds
        /// on the Detail Row.
        ///             
        /// If you don't need N to M mapping, then use <see cref="SetMasterDetailMode(List{DataGridColumn}, string)"/> 
        /// </summary>
        /// <param name="detailColumns">List of columns to display on the detail row</param>
        /// <param name="key">Key to use as a linker between Master and Detail rows e.g. Id in Order and OrderId in OrderItems</param>
        public void SetMToNMasterDetailMode(List<DataGridColumn> detailColumns, string key)
        {
            // Same setup as SetMasterDetailMode, but the style is set to MToN.
            MasterDetailModeEnabled = true;
            masterDetailColumnList = new List<DataGridColumn>(detailColumns);
            masterDetailKey = key;
            // The display property is taken from the current binding at call time.
            masterDetailDisplayProperty = this.binding;
            this.editStyle = EditStyleType.Immediately;
            masterDetailModeStyle = MasterDetailModeStyle.MToN;
        }

        /// <summary>
        /// Enable master detail for [M-N ] relationship. Use this when Any master Row can have N number of Detail Rows and vice versa i.e.
        /// in One Master Row, more than one Detail Rows exist; and in the same Detail Rows, more than one Master Rows exist.
        /// e.g. One order has N number of Order Items and One Order Item has M number of Orders.
        /// All the details in mDetailRows must have a common property with a value e.g. OrderId. Verify your property names as they are case sensitive.
        ///                
        /// To use more than one MDetail column, Clone the first MDetail column and set a different Binding to get a different display e.g. For Order Items, you'll need
        /// Product Name, Amount, Quantity etc. Each of these three columns can have one Binding each and all three can be Cloned from the same source column.
        /// DataGrid will take care of managing the rows properly.
        /// 
        /// Optionally you can set the DisplayProperty to a unique value e.g. OrderId in OrderItems for key=OrderId. This will display multiple Master Row OrderIds
        /// on the Detail Row.
        ///              
        /// If you don't need N to M mapping, then use <see cref="SetMasterDetailMode(List{DataGridColumn}, string)"/>
        /// </summary>
        /// <param name="detailColumns">List of columns to display on the detail row</param>
        /// <param name="key">Key to use as a linker between Master and Detail rows e.g. Id in Order and OrderId in OrderItems</param>
        /// <param name="displayProperty">The property to be displayed. Usually, this can be treated as the Primary Key in the target table which will be
        /// indirectly referenced via the key only e.g. ProductName in OrderItems for OrderId key</param>        
        public void SetMToNMasterDetailMode(List<DataGridColumn> detailColumns, string key, string displayProperty)
        {
            // M-to-N variant with an explicit display property.
            MasterDetailModeEnabled = true;
            masterDetailColumnList = new List<DataGridColumn>(detailColumns);
            masterDetailKey = key;
            masterDetailDisplayProperty = displayProperty;
            this.editStyle = EditStyleType.Immediately;
            masterDetailModeStyle = MasterDetailModeStyle.MToN;
        }

        /// <summary>
        /// Swaps the binding and hover images between their normal and colour-inverted forms so
        /// they match the owning grid's background. It must only run once the column has an owner,
        /// because it reads the owner's BackColor. Normal and hover images are tracked separately,
        /// so each set can be inverted or restored without touching the other.
        /// </summary>
        internal void RefreshInvertedImages()
        {
            bool dark = CommonPaintUtils.IsDarkColor(this.ownerDataGrid.BackColor);

            // The keys are copied into a list first because the loop below assigns to the
            // dictionary, and changing a Dictionary while enumerating its Keys throws.
            List<object> keys = new List<object>(this.bindingImages.Keys);
            // Normal images are inverted only when the background is dark, they are not inverted
            // yet, and the mode asks for normal images (NormalOnly or Both). They are turned back
            // whenever the background is light and they are currently inverted. Either way the
            // same inversion call runs, so each pass flips the current state.
            if ((dark && !normalImagesAreInverted && (imageInvertMode == ImageInvertMode.NormalOnly || imageInvertMode == ImageInvertMode.Both))
                    || (!dark && normalImagesAreInverted))
            {
                foreach (object key in keys)
                {
                    Bitmap inv = CommonPaintUtils.MakeInvertedImage(this.bindingImages[key]);
                    // On the first pass the stored bitmaps are the ones the caller supplied, so
                    // they are left alone. From then on the stored bitmaps were all made by
                    // MakeInvertedImage here, so the one being replaced is disposed.
                    if (normalImagesInvertedAtLeastOnce) this.bindingImages[key].Dispose();
                    this.bindingImages[key] = null;
                    this.bindingImages[key] = inv;
                }

                // Toggling records which form is now stored, so repeated calls with an unchanged
                // background do nothing.
                normalImagesAreInverted = !normalImagesAreInverted;
                normalImagesInvertedAtLeastOnce = true;
            }

            keys = new List<object>(this.bindingHoverImages.Keys);
            // Same rule as for normal images, but gated on HoveredOnly or Both.
            if ((dark && !hoveredImagesAreInverted && (imageInvertMode == ImageInvertMode.HoveredOnly || imageInvertMode == ImageInvertMode.Both))
                    || (!dark && hoveredImagesAreInverted))
            {
                foreach (object key in keys)
                {
                    Bitmap inv = CommonPaintUtils.MakeInvertedImage(this.bindingHoverImages[key]);
                    // Same ownership rule as for normal images: the caller's original hover
                    // bitmaps are never disposed here, only the ones this method created.
                    if (hoveredImagesInvertedAtLeastOnce) this.bindingHoverImages[key].Dispose();
                    this.bindingHoverImages[key] = null;
                    this.bindingHoverImages[key] = inv;
                }

                // Toggled so a later call with the same background leaves the hover images as they
                // are.
                hoveredImagesAreInverted = !hoveredImagesAreInverted;
                hoveredImagesInvertedAtLeastOnce = true;
            }
        }

        #region Object Overrides
        /// <summary>
        ///    Returns a hash code generated form <see cref="Binding" /> to ensure better performance on ContainsKey queries,
        ///    assuming that Binding is unique.
        /// </summary>
        /// <returns>
        ///    A 32-bit signed integer that is the hash code for this <see cref="DataGridColumn" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash uses Binding only. This stays consistent with Equals, because columns that
            // compare equal always have the same Binding.
            return this.Binding.GetHashCode();
        }
        ///////////////////////////////////////////////////////////////////////
        /// <summary>
        ///    Returns a value indicating whether this object instance is equal to
        ///    a specified object.
        /// </summary>
        /// <param name="obj">
        ///    An <see cref="object" /> to compare to this instance.
        /// </param>
        /// <returns>
        ///    A <see cref="bool" /> value. <see langword="true" /> if
        ///    <paramref name="obj" /> is equal to this instance.
        ///    <see langword="false" /> otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Two columns are equal when their layout, editing, grouping, master/detail and
            // binding settings all match. Image dictionaries, hover settings, tooltip, tag, sort
            // texts and the sort callback are not compared.
            DataGridColumn other = obj as DataGridColumn;
            if (other == null)
            {
                return false;
            }

            // Binding is compared first, and it is the same field the hash code is built from.
            if (!string.Equals(this.Binding, other.Binding))
            {
                return false;
            }
            if (this.AllowSelection != other.AllowSelection)
            {
                return false;
            }
            if (this.ContentHorizontalAlign != other.ContentHorizontalAlign || this.ContentVerticalAlign != other.ContentVerticalAlign)
            {
                return false;
            }
            if (!string.Equals(this.DateTimeFormat, other.DateTimeFormat))
            {
                return false;
            }
            if (this.DisplayMode != other.DisplayMode)
            {
                return false;
            }
            if (this.EditMode != other.EditMode || this.EditStyle != other.EditStyle)
            {
                return false;   
            }
            // FixedWidth is compared in its scaled form, as returned by the property.
            if (this.FixedWidth != other.FixedWidth)
            {
                return false;
            }
            if (!Equals(this.ForeColor, other.ForeColor))
            {
                return false;
            }
            if (this.GroupTextType != other.GroupTextType)
            {
                return false;
            }
            if (this.HorizontalAlign != other.HorizontalAlign)
            {
                return false;
            }
            if (!string.Equals(this.MasterDetailKey, other.MasterDetailKey) || !string.Equals(this.MasterDetailDisplayProperty, other.MasterDetailDisplayProperty))
            {
                return false;
            }
            if (this.MasterDetailMaximumComboHeight != other.MasterDetailMaximumComboHeight || this.MasterDetailMinimumComboWidth != other.MasterDetailMinimumComboWidth)
            {
                return false;
            }
            if (this.MasterDetailModeEnabled != other.MasterDetailModeEnabled || this.MasterDetailModeStyle != other.MasterDetailModeStyle)
            {
                return false;
            }
            if (!string.Equals(this.Name, other.Name))
            {
                return false;
            }
            if (this.PreferredWidth != other.PreferredWidth)
            {
                return false;
            }
            if (this.ShowColumnNameInGroup != other.ShowColumnNameInGroup || this.ShowGroupItemsCount != other.ShowGroupItemsCount)
            {
                return false;
            }
            if (this.ShowSortArrow != other.ShowSortArrow)
            {
                return false;
            }
            if (!string.Equals(this.Text, other.Text))
            {
                return false;
            }
            if (this.UseBindingImages != other.UseBindingImages || this.UseCustomBinding != other.UseCustomBinding)
            {
                return false;
            }
            if (this.UseFixedWidth != other.UseFixedWidth || this.UseGroups != other.UseGroups)
            {
                return false;
            }
            if (this.Width != other.Width)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
