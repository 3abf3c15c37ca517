using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Utils;
using System.ComponentModel;
using Drawing = System.Drawing;

namespace RenriVel.UI.Controls;

/// <summary>
/// Represents a combo box color selector control.
/// </summary>
public class ComboBoxColorSelector : ComboBoxWithDataGrid
{
  /// <summary>
  /// Represents the type of info data associated with a color and used to draw the item.
  /// </summary>
  public enum ColorInfoType
  {
    /// <summary>
    /// Represents a color with a custom display name.
    /// </summary>
    Color,

    /// <summary>
    /// Represents no color.
    /// </summary>
    None,

    /// <summary>
    /// Represents a custom color with a custom display name.
    /// </summary>
    Custom,

    /// <summary>
    /// Represents another color not in the pre-defined list.
    /// </summary>
    Other,

    /// <summary>
    /// Represents a separator options.
    /// </summary>
    Separator,

    /// <summary>
    /// Represents the default color value.
    /// </summary>
    Default
  }

  /// <summary>
  /// Represents a color and a display name.
  /// </summary>
  public class ColorInfo
  {
    /// <summary>
    /// Color has an internal setter so the shared custom entry can be recoloured in place.
    /// </summary>
    private Drawing.Color color;
    private string displayName;
    private ColorInfoType type;

    /// <summary>
    /// Gets the color.
    /// </summary>
    public Drawing.Color Color
    {
      get => color;
      internal set => color = value;
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public string DisplayName => displayName;

    /// <summary>
    /// Gets the type of this color info instance.
    /// </summary>
    public ColorInfoType Type => type;

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <param name="displayName">The display name.</param>
    public ColorInfo(Drawing.Color color, string displayName)
        : this(color, displayName, ColorInfoType.Color)
    {

    }

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="type">The color info type.</param>
    public ColorInfo(Drawing.Color color, string displayName, ColorInfoType type)
    {
      this.type = type;
      this.color = color;
      this.displayName = displayName;
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents the current <see cref="ColorInfo"/> instance.
    /// </summary>
    /// <returns>The <see cref="DisplayName"/>.</returns>
    public override string ToString()
    {
      return DisplayName;
    }
  }

  /// <summary>
  /// Gets the default color info entry.
  /// </summary>
  public static ColorInfo DefaultColorInfo { get; } = new ColorInfo(Drawing.Color.Empty,
                                                                    Resources.UI.Controls_base.Default,
                                                                    ColorInfoType.Default);
  private ColorInfo? customColorInfo;
  private ColorInfo? defaultColorSeparator;
  private bool settingColor;
  private ColorInfo? lastSelectedItem;
  private BindableList<ColorInfo>? dataSource;
  private bool showDefaultColorOption;

  /// <summary>
  /// Gets or sets the color.
  /// </summary>
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Drawing.Color Color
  {
    get
    {
      if (SelectedItem is ColorInfo ci)
      {
        return ci.Color;
      }

      return Drawing.Color.Empty;
    }

    set
    {
      // Stops OnSelectedIndexChanged from opening the colour dialog while the custom entry is
      // selected from code.
      settingColor = true;
      bool found = false;
      foreach (ColorInfo ci in DataGrid.DataSource ?? Array.Empty<ColorInfo>())
      {
        // Only preset entries are matched, by ARGB value, so a custom entry holding the same
        // colour is never chosen here.
        if (ci.Type == ColorInfoType.Color &&
            value.ARGBEquals(ci.Color))
        {
          SelectedItem = ci;
          found = true;
          break;
        }
      }

      // Any colour not in the presets, including Empty, goes into the single custom entry; this
      // needs customColorInfo, which is only created outside design mode.
      if (!found)
      {
        customColorInfo!.Color = value;
        SelectedItem = customColorInfo;
      }

      settingColor = false;
    }
  }

  /// <summary>
  /// Gets or sets a value indicating whether the default color option should be shown.
  /// </summary>
  [DefaultValue(false)]
  public bool ShowDefaultColorOption
  {
    get => showDefaultColorOption;
    set
    {
      if (showDefaultColorOption == value)
      {
        return;
      }

      showDefaultColorOption = value;
      // In design mode no data source exists, so only the flag is stored.
      if (UIUtils.DesignMode)
      {
        return;
      }

      // One separator is made lazily and reused, so toggling the option adds and removes the same
      // object.
      defaultColorSeparator ??= new ColorInfo(Drawing.Color.Empty, "", ColorInfoType.Separator);
      if (value)
      {
        // Appended after the custom entry, so the default option always sits at the end of the
        // list.
        dataSource!.Add(defaultColorSeparator);
        dataSource!.Add(DefaultColorInfo);
      }
      else
      {
        dataSource!.Remove(defaultColorSeparator);
        dataSource!.Remove(DefaultColorInfo);
      }
    }
  }

  /// <summary>
  /// Gets or sets the default color for the <see cref="ColorInfoType.Default"/>.
  /// </summary>
  [Browsable(false)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public Drawing.Color DefaultColor { get; set; } = Drawing.Color.Empty;

  /// <summary>
  /// Creates a new instance.
  /// </summary>
  public ComboBoxColorSelector()
  {
    UseDatagridForPaint = true;

    DataGrid.MaxAutoHeightRows = 12;
    DataGrid.Columns.Clear();
    var column = new DataGridColumn("Color", "", 24)
    {
      UseFixedWidth = true,
      UseBindingImages = true,
      ContentVerticalAlign = VerticalAlignment.Stretch
    };
    DataGrid.Columns.Add(column);
    column = new DataGridColumn("Name", "", 200);
    column.SetBinding<ColorInfo>(item => item.DisplayName);
    DataGrid.Columns.Add(column);

    DataGrid.CellNeedImage += DataGrid_CellNeedImage;
    DataGrid.DrawCell += DataGrid_DrawCell;

    if (!UIUtils.DesignMode)
    {
      customColorInfo = new ColorInfo(Drawing.Color.Empty, Resources.UI.Controls_base.CustomColor, ColorInfoType.Custom);
      dataSource =
      [
        new ColorInfo(Drawing.Color.White, Resources.UI.Controls_base.ColorWhite),
        new ColorInfo(Drawing.Color.Black, Resources.UI.Controls_base.ColorBlack),
        new ColorInfo(Drawing.Color.Gray, Resources.UI.Controls_base.ColorGray),
        new ColorInfo(Drawing.Color.Red, Resources.UI.Controls_base.ColorRed),
        new ColorInfo(Drawing.Color.Orange, Resources.UI.Controls_base.ColorOrange),
        new ColorInfo(Drawing.Color.Yellow, Resources.UI.Controls_base.ColorYellow),
        new ColorInfo(Drawing.Color.FromArgb(0, 255, 255), Resources.UI.Controls_base.ColorTurquoise),
        new ColorInfo(Drawing.Color.Blue, Resources.UI.Controls_base.ColorBlue),
        new ColorInfo(Drawing.Color.FromArgb(153, 0, 255), Resources.UI.Controls_base.ColorViolet),
        new ColorInfo(Drawing.Color.FromArgb(255, 0, 255), Resources.UI.Controls_base.ColorPink),
        new ColorInfo(Drawing.Color.Empty, "", ColorInfoType.Separator),
        customColorInfo
      ];
      DataGrid.SetDataSource(dataSource);
      // Selects black initially; this goes through the setter, so it matches the preset rather
      // than the custom entry.
      Color = Drawing.Color.Black;
    }
  }

  protected override bool CanShowDropDown()
  {
    return true;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      foreach (var bmp in cachedColors.Values)
      {
        bmp.Dispose();
      }

      cachedColors.Clear();
    }

    base.Dispose(disposing);
  }

  /// <summary>
  /// One 16x16 swatch per distinct colour, kept until disposal; the custom entry can add a new
  /// bitmap for every colour it is given.
  /// </summary>
  private Dictionary<Drawing.Color, Drawing.Bitmap> cachedColors = new();

  private void DataGrid_CellNeedImage(object? sender, DataGridCellNeedValueEventArgs e)
  {
    if (e.Column?.Name == "Color")
    {
      var colorInfo = (ColorInfo)e.BoundObject;
      // The default entry shows a swatch only when DefaultColor is set; separators and other types
      // get no image.
      if (colorInfo.Type == ColorInfoType.Color || colorInfo.Type == ColorInfoType.Custom ||
          (colorInfo.Type == ColorInfoType.Default && DefaultColor != Drawing.Color.Empty))
      {
        var color = colorInfo.Type == ColorInfoType.Color || colorInfo.Type == ColorInfoType.Custom
                                  ? colorInfo.Color : DefaultColor;
        if (!cachedColors.TryGetValue(color, out var bmp))
        {
          bmp = new Drawing.Bitmap(16, 16);
          using (var graph = Drawing.Graphics.FromImage(bmp))
          {
            using (Drawing.Brush brush = new Drawing.SolidBrush(color))
            {
              graph.FillRectangle(brush, new Drawing.Rectangle(0, 0, 16, 16));
            }
          }

          cachedColors[color] = bmp;
        }

        e.Value = bmp;
      }
    }
  }

  private void DataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
  {
    var colorInfo = (ColorInfo)e.BoundObject.EnsureNotNull();
    if (colorInfo.Type == ColorInfoType.Separator)
    {
      // Separators paint their background and a grey line across the middle of the row, indented 4
      // pixels in the first column.
      int y = e.Bounds.Top + (e.Bounds.Height / 2);
      e.Graphics.FillRectangle(e.BackBrush, e.Bounds);
      e.Graphics.DrawLine(Drawing.Pens.DarkGray, e.Bounds.X + (e.Column.Index == 0 ? 4 : 0), y, e.Bounds.Right, y);
      e.Handled = true;
    }
  }

  protected override void OnSelectedIndexChanged(EventArgs e)
  {
    base.OnSelectedIndexChanged(e);
    // A separator cannot stay selected; the previous entry is restored, which re-enters this
    // method with that entry.
    if (SelectedItem is not null && ((ColorInfo)SelectedItem).Type == ColorInfoType.Separator)
    {
      SelectedItem = lastSelectedItem;
    }
    else if (!settingColor && SelectedItem is not null && ((ColorInfo)SelectedItem).Type == ColorInfoType.Custom)
    {
      // Starts the dialog at the custom entry's current colour.
      var color = Color;
      if (CommonUIUtils.ShowColorDialog(this, ref color) == System.Windows.Forms.DialogResult.OK)
      {
        Color = color;
        Invalidate();
      }
      else
      {
        // Cancelling the dialog reverts to the entry selected before the custom one.
        SelectedItem = lastSelectedItem;
      }
    }

    // Recorded on every path, after any revert, so it always holds the latest accepted selection.
    lastSelectedItem = SelectedItem as ColorInfo;
  }
}
