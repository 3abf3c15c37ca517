/*
 * A quick-select box whose drop-down lists the suggestions returned by the caller's
 * SuggestionProvider for the typed text. Each row starts with an avatar column drawn to suit the
 * value's type (folder, category, quick action, snippet or contact), and the typed text is
 * highlighted in the other columns. An optional tinted icon is painted inside the box, with the
 * left text padding widened to make room for it. Choosing a suggestion stores its Value in
 * ChosenSuggestion and leaves the text alone. PreselectedValue lets a caller fill the text from a
 * Folder, and any later edit or suggestion query clears it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.QuickActions;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Utils;
using DataGridColumn = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.TextBox;

public class ControlQuickSelectSuggestionTextBox : ControlSuggestionTextBox<Suggestion>
{
    private const int AVATAR_SIZE = 35;
    private object? preselectedValue;
    /// <summary>
    /// Set only by ChooseSuggestion, to the Value of the chosen suggestion.
    /// </summary>
    public object? ChosenSuggestion;
    /// <summary>
    /// The text of the last query; it is used as the highlight word in the result rows.
    /// </summary>
    private string? lastSuggestedValue;
    /// <summary>
    /// True only while the PreselectedValue setter writes Text, so that OnTextChanged does not
    /// clear the value being set.
    /// </summary>
    private bool settingPreselected;
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Func<string, Suggestion[]>? SuggestionProvider { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public object? PreselectedValue
    {
        get
        {
            return preselectedValue;
        }
        set
        {
            preselectedValue = value;
            // Only a Folder changes the text, to its display path, selected so that typing
            // replaces it. Other values are just stored.
            if (preselectedValue is Folder folder)
            {
                settingPreselected = true;
                Text = folder.DisplayPath;
                SelectAll();
                settingPreselected = false;
            }
        }
    }

    private const int IMAGE_SIZE = 16;
    private ImageList? imageList;
    private int imagePadding;
    /// <summary>
    /// The padding as the caller set it. The base TextPadding holds this plus the room for the
    /// icon.
    /// </summary>
    private Padding textPaddingWithoutImage;

    /// <summary>
    /// The icon drawn inside the box before the text (black icons, drawn in <see cref="ImageListTint"/>).
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageList? ImageList
    {
        get => imageList;
        set
        {
            imageList = value;
            UpdateImageTextPadding();
        }
    }

    /// <summary>
    /// The space left and right of the icon.
    /// </summary>
    [DefaultValue(0)]
    public int ImagePadding
    {
        get => imagePadding;
        set
        {
            imagePadding = value;
            UpdateImageTextPadding();
        }
    }

    /// <summary>
    /// The colour the icon is drawn in; an empty colour draws it as it is.
    /// </summary>
    public Color ImageListTint { get; set; }

    /// <summary>
    /// The padding set for the text; the icon's width is added on the left.
    /// </summary>
    public override Padding TextPadding
    {
        get => base.TextPadding;
        set
        {
            textPaddingWithoutImage = value;
            UpdateImageTextPadding();
        }
    }

    private void UpdateImageTextPadding()
    {
        var padding = textPaddingWithoutImage;
        // For example, at a scale of one with the default ImagePadding of 8, the left padding
        // grows by 16 + 2×8 = 32 pixels.
        if (imageList != null)
            padding.Left += ScaleUtils.Scale(this, IMAGE_SIZE) + 2 * ScaleUtils.Scale(this, imagePadding);
        base.TextPadding = padding;
        Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (imageList == null)
            return;

        int side = ScaleUtils.Scale(this, IMAGE_SIZE);
        var size = new Size(side, side);
        // A fully transparent tint, such as the empty colour, draws the icon unchanged; otherwise
        // its black pixels are recoloured to the tint.
        Image? image = ImageListTint.A == 0
            ? imageList.GetSuitableImageForSize(size, false)
            : imageList.GetSuitableImageForSizeRecolored(e.Graphics, size, Color.Black, ImageListTint);
        if (image != null)
            e.Graphics.DrawImage(image, new Rectangle(new Point(ScaleUtils.Scale(this, imagePadding), (ClientSize.Height - side) / 2), size));
    }

    public ControlQuickSelectSuggestionTextBox()
    {
        // Captured first because setting ImagePadding below runs UpdateImageTextPadding, which
        // writes base.TextPadding from this field.
        textPaddingWithoutImage = base.TextPadding;
        stopSuggestionOnSelection = false;
        ImagePadding = 8;
        ImageListTint = Color.FromArgb(153, 153, 153);
        AllowSuggestionWidthExceed = true;
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);

        if (!UIUtils.DesignMode)
            Font = this.ScaleFont(FontCache.CreateFont(Font.FontFamily.Name, (float)(Font.Size * 1.2)));
    }

    protected override void CreateDataGrid()
    {
        base.CreateDataGrid();

        dataGrid!.HoverSelection = false;
        dataGrid.DrawCell += dataGrid_DrawCell;
        dataGrid.ColumnNeedHighlightWord += DataGrid_ColumnNeedHighlightWord;
    }

    protected override void CreateDataGridColumns()
    {
        // A fixed-width, image-only, unselectable column, added before the base columns so it
        // precedes them.
        var avatarColumn = new DataGridColumn("Avatar", string.Empty, AVATAR_SIZE)
        {
            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
            UseFixedWidth = true,
            AllowSelection = false,
        };

        dataGrid!.Columns.Add(avatarColumn);
        base.CreateDataGridColumns();
    }

    protected void dataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
    {
        // Only the avatar cell is drawn here; the other cells keep the grid's default drawing.
        if (e.Column.Name == "Avatar")
        {
            if (e.BoundObject is Suggestion suggestion)
            {
                var itemRect = e.Bounds;
                // Fills the background one pixel inside the cell edge before the image goes on
                // top.
                itemRect.Inflate(-1, -1);
                e.Graphics.FillRectangle(e.BackBrush, itemRect);

                var scaleF = this.GetScaleFactor();

                // The avatar side is the smaller of twice the cell height and the scaled
                // AVATAR_SIZE. It is centred horizontally in the cell and vertically in the row,
                // and each branch below shrinks it further.
                var avatarSize = Math.Min(e.Bounds.Height * 2, scaleF.Scale(AVATAR_SIZE));
                var targetRect = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - avatarSize) / 2,
                    e.RowBounds.Y + (e.RowBounds.Height - avatarSize) / 2, avatarSize, avatarSize);

                var obj = suggestion.Value;

                Image? img = null;

                // For a folder, the image is chosen in this order: the account's image list, then
                // for a dummy account the special-folder icon tinted with the theme's tree colour,
                // then a 128×128 account image.
                if (obj is Folder folder)
                {
                    CenterRectInRect(ref targetRect, avatarSize, 0.85);

                    var accountImageList = AccountAvatarCache.GetAccountImageList(folder.Account);

                    if (accountImageList != null)
                    {
                        img = accountImageList.GetSuitableImageForSize(null, targetRect.Size);
                    }
                    else
                    {
                        if (folder.Account is DummyAccount)
                        {
                            var specialFolder = UIUtils.GetSpecialFolderImageList(folder.SpecialType);

                            if (specialFolder != null)
                            {
                                img = specialFolder.GetSuitableImageForSizeRecolored(null, targetRect.Size, Color.Black,
                                                                                     ThemeManager.Instance.GetActiveTheme(this).MainFormTreeViewColors.ItemImageColor);
                            }
                        }

                        if (img == null)
                        {
                            var avatarOrImg = new ImageList();
                            avatarOrImg.AddImage(AccountAvatarCache.GetAccountImage(folder.Account, new Size(128, 128)), ImageListSize.Size128x128);

                            img = avatarOrImg.GetSuitableImageForSize(null, targetRect.Size);
                        }
                    }
                }
                else if (obj is CategoryItem { } category)
                {
                    CenterRectInRect(ref targetRect, avatarSize, 0.5);

                    // A category with a colour gets a filled tag in that colour. One without a
                    // colour gets an outline tag, white on a dark grid background and black
                    // otherwise.
                    if (category.TryGetDrawingColor(out var categoryColor))
                    {
                        img = MultiResImageResources.Tag.GetSuitableImageForSizeRecolored(null, targetRect.Size, Color.Black,
                                                                                      categoryColor).EnsureNotNull();
                    }
                    else
                    {
                        img = MultiResImageResources.TagOutline.GetSuitableImageForSizeRecolored(null, targetRect.Size,
                                                                                              Color.Black,
                                                                                              (dataGrid?.BackColor.IsDarkColor() ?? false) ? Color.White : Color.Black).EnsureNotNull();
                    }
                }
                else if (obj is QuickAction or Snippet)
                {
                    CenterRectInRect(ref targetRect, avatarSize, 0.5);

                    if (obj is QuickAction)
                    {
                        img = MultiResImageResources.QuickAction.GetSuitableImageForSize(null, targetRect.Size, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                    }
                    else
                    {
                        img = MultiResImageResources.Quicktext.GetSuitableImageForSize(null, targetRect.Size, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
                    }
                }
                else if (obj is ContactItem contactItem)
                {
                    // A contact with a primary IM is drawn as a chat entry at half size; any other
                    // contact gets its avatar at 85%.
                    var im = contactItem.PrimaryIM;
                    if (im != null)
                    {
                        CenterRectInRect(ref targetRect, avatarSize, 0.5);
                        DrawChatContact(e, targetRect, contactItem, im);
                    }
                    else
                    {
                        CenterRectInRect(ref targetRect, avatarSize, 0.85);
                        img = AvatarHelper.GetAvatarWithFallback(contactItem, null, Program.AvatarManager, null).GetImage(targetRect.Size);
                    }
                }

                // Drawn with antialiasing, and the previous smoothing mode is restored afterwards
                // so later cells are unaffected. Values of other types leave img null here.
                if (img is not null)
                {
                    var oldSmoothingMode = e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.DrawImage(img, targetRect);
                    e.Graphics.SmoothingMode = oldSmoothingMode;
                    e.Handled = true;
                }
            }
        }
    }

    /// <summary>
    /// Group chats get the multichat icon. Channels get the encryption icon when the contact is
    /// confidential or not public, and the topic icon otherwise. Any other chat type gets the
    /// avatar with an online-status badge.
    /// </summary>
    private void DrawChatContact(DrawDataGridCellEventArgs e, Rectangle targetRect, ContactItem contactItem, ContactIM im)
    {
        var onlineStatus = RenriVel.IM.Common.GetHighestIMOnlineStatus(contactItem);
        var avatarSize = targetRect.Size;

        Image? overlayImg = null;

        if (im.ContactType == IMContactType.Multichat)
        {
            overlayImg = MultiResImageResources.Multichat.GetSuitableImageForSize(avatarSize, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
        }
        else if (im.ContactType is IMContactType.ReadOnlyChannel or IMContactType.OneWayChannel)
        {
            if (contactItem.PrivacyClass.Class == StandardContactClass.Confidential || !im.Flags.HasFlag(ContactChatFlags.IsPublic))
            {
                overlayImg = MultiResImageResources.Encryption.GetSuitableImageForSize(avatarSize, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
            }
            else
            {
                overlayImg = MultiResImageResources.Topic.GetSuitableImageForSize(avatarSize, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme);
            }
        }
        else
        {
            // The avatar image is disposed of at the end of this block, after it has been drawn.
            using var avatar = AvatarHelper.GetAvatarWithFallback(contactItem, null, Program.AvatarManager, null).GetImage(avatarSize);

            AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, avatar, onlineStatus, targetRect, BackColor, this.GetScaleFactor(), false, 10, 3);

            e.Handled = true;
        }

        if (overlayImg is not null)
        {
            var oldSmoothingMode = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.DrawImage(overlayImg, new Rectangle(targetRect.Location, avatarSize));
            e.Graphics.SmoothingMode = oldSmoothingMode;
            e.Handled = true;
        }
    }

    protected override void OnTextChanged(TextChangedEventArgs e)
    {
        // A user edit drops the preselection; only the preselect setter itself keeps it.
        if (!settingPreselected)
        {
            PreselectedValue = null;
        }

        base.OnTextChanged(e);
    }

    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
    {
        // Return skips the base preview handling entirely.
        if (e.KeyCode == Keys.Return)
        {
            return;
        }

        base.OnPreviewKeyDown(e);
    }

    protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
    {
        // Any new query also clears the preselection.
        PreselectedValue = null;

        base.OnSuggestionNeeded(e);

        // If the base class or a handler has already supplied suggestions, the provider is not
        // asked.
        if (e.Handled)
            return;

        // With no provider, the list is empty. The query text is remembered before the highlight
        // refresh so that the highlight handler sees it.
        SetSuggestions(SuggestionProvider != null ? SuggestionProvider(e.Text) : []);
        lastSuggestedValue = e.Text;
        dataGrid?.RefreshHighlightWord();
    }

    private void DataGrid_ColumnNeedHighlightWord(object? sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumnNeedHighlightWordEventArgs e)
    {
        // The last query is highlighted in every column except the avatar column, and not at all
        // before the first query.
        if (e.Column.Name != "Avatar" && lastSuggestedValue != null)
            e.HighlightWords = [lastSuggestedValue];
    }

    protected override void ChooseSuggestion(Suggestion suggestion, ConfirmationSource confirmationSource)
    {
        // The text is not changed; callers read ChosenSuggestion.
        ChosenSuggestion = suggestion.Value;
    }

    /// <summary>
    /// Shrinks the rectangle to a square of side avatarSize×scale, centred in its old bounds. For
    /// example, avatarSize 35 with scale 0.5 gives side 17, and a 35-wide rectangle moves right by
    /// (35−17)/2 = 9.
    /// </summary>
    internal static void CenterRectInRect(ref Rectangle targetRect, int avatarSize, double scale)
    {
        var s = (int)(avatarSize * scale);
        var size = new Size(s, s);

        targetRect.X += (targetRect.Width - s) / 2;
        targetRect.Y += (targetRect.Height - s) / 2;
        targetRect.Size = size;
    }
}
