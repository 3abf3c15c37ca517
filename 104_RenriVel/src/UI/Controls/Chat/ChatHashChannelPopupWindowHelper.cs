/*
 * Supplies the popup that suggests hash channels in the chat editor and inserts the chosen one as
 * a mention link. Default suggestions come from handlers of the DefaultSuggestions event, while
 * typed text is matched through the suggestion provider; both lists are capped at MaxEntries. The
 * grid built here has an avatar column painted by dataGrid_DrawCell and a caption column bound to
 * ChannelSuggestion.Caption. UpdateDataGridSize sizes the popup from the captions and row count.
 * Choosing a row writes the link into the browser first and then raises ChannelChosen.
 */
using System.ComponentModel;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query.TextConversion;
using UiDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid;
using RenriVel.UI.Contacts;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.Chat;

internal class ChatHashChannelPopupWindowHelper : BaseSuggestionPopupWindowHelper<ChatHashChannelPopupWindowHelper.ChannelSuggestion>
{
    #region Event members

    /// <summary>
    /// Pairs a contact with the caption shown for it; Priority is the only mutable member and is
    /// the first sort key.
    /// </summary>
    public class ChannelSuggestion : IComparable<ChannelSuggestion>
    {
        public ChannelSuggestion(ContactItem channel, string name)
        {
            Channel = channel;
            Caption = name;
        }

        public ContactItem Channel { get; }

        public string Caption { get; }

        public int Priority { get; set; }

        /// <summary>
        /// A lower Priority sorts first: Priority 0 against 1 gives -1. Equal priorities fall back
        /// to Caption through string.CompareTo. Any instance sorts after null.
        /// </summary>
        public int CompareTo(ChannelSuggestion? other)
        {
            if (other == null)
            {
                return 1;
            }

            if (Priority != other.Priority)
            {
                return Priority.CompareTo(other.Priority);
            }

            return Caption.CompareTo(other.Caption);
        }
    }

    public class ChannelChosenEventArgs : EventArgs
    {
        public ChannelSuggestion Suggestion { get; }

        public ChannelChosenEventArgs(ChannelSuggestion suggestion)
        {
            Suggestion = suggestion;
        }
    }

    /// <summary>
    /// Handlers add entries to Suggestions; the list starts empty, so with no handler there are no
    /// default suggestions.
    /// </summary>
    public class DefaultSuggestionsEventArgs : EventArgs
    {
        public List<ChannelSuggestion> Suggestions { get; } = [];
    }

    public event EventHandler<ChannelChosenEventArgs>? ChannelChosen;

    public event EventHandler<DefaultSuggestionsEventArgs>? DefaultSuggestions;
    #endregion
    
    public const string CaptionColumnName = "Caption";

    public const int AvatarSize = 16;
    
    [DefaultValue(true)]
    public bool ShowRecipientsHistory { get; set; } = true;

    [DefaultValue(true)]
    public bool ShowSentSuggestions { get; set; } = true;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISuggestionProvider SuggestionProvider { get; set; } = Program.EmailSuggestionProvider;

    public ChatHashChannelPopupWindowHelper(IContainer container) : base(HtmlEditorControl.HtmlEditorBrowser.SuggestionType.HashChannel, container)
    {
    }

    protected override async Task<IEnumerable<ChannelSuggestion>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        IEnumerable<ChannelSuggestion> defaultSuggestions = await GetDefaultSuggestionsFromEventAsync(cancellationToken).ConfigureAwait(false);
        return GetDefaultSuggestions(defaultSuggestions, cancellationToken);
    }

    private async Task<IEnumerable<ChannelSuggestion>> GetDefaultSuggestionsFromEventAsync(CancellationToken cancellationToken)
    {
        // The lambda returns null when cancellation is already requested. The token is checked
        // again after the await, so a cancelled call throws instead of returning an empty list.
        List<ChannelSuggestion>? suggestions = await this.SafeInvokeAsync(() =>
        {
            // If the operation is cancelled, we are expecting the call to return null.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }
            
            DefaultSuggestionsEventArgs args = new();
            DefaultSuggestions?.Invoke(this, args);
            return args.Suggestions;
        }).ConfigureAwait(false);

        cancellationToken.ThrowIfCancellationRequested();
        
        return suggestions ?? [];
    }

    /// <summary>
    /// Keeps the first MaxEntries event suggestions in their given order: with MaxEntries 8 and 12
    /// defaults, the first 8 are returned.
    /// </summary>
    private IEnumerable<ChannelSuggestion> GetDefaultSuggestions(IEnumerable<ChannelSuggestion> defaultSuggestions, CancellationToken cancellationToken)
    {
        List<ChannelSuggestion> suggestions = new(MaxEntries);

        if (suggestions.Count < MaxEntries)
        {
            suggestions.AddRange(defaultSuggestions.Take(MaxEntries - suggestions.Count));
        }

        cancellationToken.ThrowIfCancellationRequested();
        
        return suggestions;
    }
    
    /// <summary>
    /// Runs synchronously and returns an already completed task.
    /// </summary>
    protected override Task<IEnumerable<ChannelSuggestion>> GetSuggestionsAsync(string text, string? fallbackText, CancellationToken cancellationToken)
    {
        List<ChannelSuggestion> suggestions = [];

        List<EmailSuggestion> emailSuggestions = SuggestionProvider.GetSuggestions(text, MaxEntries, ShowRecipientsHistory, true, ShowSentSuggestions, true, null, cancellationToken);
        cancellationToken.ThrowIfCancellationRequested();
        
        // The fallback text is queried only when the typed text gave fewer than MaxEntries
        // results. Its results are appended, so the combined list can exceed the cap until the
        // final Take: 3 plus 8 gives 11, trimmed to 8.
        if (emailSuggestions.Count < MaxEntries && !fallbackText.IsNullOrEmpty())
        {
            List<EmailSuggestion> fallbackSuggestions = SuggestionProvider.GetSuggestions(fallbackText, MaxEntries, ShowRecipientsHistory, true, ShowSentSuggestions, true, null, cancellationToken);
            emailSuggestions.AddRange(fallbackSuggestions);
            cancellationToken.ThrowIfCancellationRequested();
        }

        // Entries without a contact are skipped. A contact already present by == is not added
        // again, so the first caption wins and typed-text results come before fallback ones.
        foreach (EmailSuggestion suggestion in emailSuggestions.Where(s => s is { Contact: not null })) 
        {
            if (!suggestions.Any(s => s.Channel == suggestion.Contact))
            {
                suggestions.Add(new ChannelSuggestion(suggestion.Contact!, suggestion.Caption));
            }
        }
        
        cancellationToken.ThrowIfCancellationRequested();
        
        return Task.FromResult(suggestions.Take(MaxEntries));
    }

    protected override UiDataGrid GetSuggestionsDataGrid()
    {        
        UiDataGrid dataGrid = new()
        {
            AutoScaleMode = AutoScaleMode.None,
            AllowRoundedCorners = false,
            HoverSelection = true,
            FakeFocused = true,
            BorderStyle = BorderStyle.None,
            ShowColumnHeader = false,
            EditableMode = UiDataGrid.EditableModeType.Nothing,
            FullRowSelect = true,
            ShowFocusRectangle = false,
            UseOddItemBackColor = false,
            GridStyle = UiDataGrid.GridStyleFormat.None,
            AutomaticallyResizeColumnsToFit = true
        };

        // This column has no binding; dataGrid_DrawCell recognises it by the name "Avatar" and
        // paints the image itself.
        dataGrid.Columns.Add(new DataGridColumn("Avatar", string.Empty, 20) 
            { 
            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly, 
                UseFixedWidth = true, 
                AllowSelection = false 
            });

        DataGridColumn column = new(CaptionColumnName, string.Empty, 100)
        {
            EditMode = EditModeType.ReadOnly
        };
        
        column.SetBinding<ChannelSuggestion>(item => item.Caption);
        dataGrid.Columns.Add(column);
        
        // Without this handler the avatar column would stay empty.
        dataGrid.DrawCell += dataGrid_DrawCell;

        return dataGrid;
    }

    /// <summary>
    /// Only the avatar column is painted here; other cells keep the grid's default drawing.
    /// </summary>
    private void dataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
    {
        if (e.Column.Name == "Avatar")
        {
            ChannelSuggestion item = (ChannelSuggestion)e.BoundObject.EnsureNotNull();

            // Size is the smaller of twice the cell height and the scaled AvatarSize: at scale 1.5
            // with a 20-pixel cell, min(40, 24) gives 24.
            SizeF scaleFactor = Browser.GetScaleFactor();

            // Add an extra scale to prevent blurry avatar images
            int size = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(scaleFactor, AvatarSize));

            Size iconSize = new(size, size);
            Image image = GetChannelAvatar(item.Channel, iconSize);

            // Centres the image in the cell horizontally with a 2-pixel shift to the right, and
            // vertically within the row bounds.
            Rectangle drawRect = new(e.ClientBounds.X + (e.ClientBounds.Width - size) / 2 + 2, e.RowBounds.Y + (e.RowBounds.Height - size) / 2, size, size);
            
            // The background is filled before drawing, and Handled stops the default painting from
            // covering the image.
            e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
            e.Graphics.DrawImage(image, drawRect);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Rooms get the multichat icon, and any other type without a match falls back to the topic
    /// icon. The image is chosen for the requested size and the active theme's dark setting.
    /// PrimaryIM must not be null.
    /// </summary>
    private Image GetChannelAvatar(ContactItem contact, Size size)
    {
        ImageList? imageList = null;
        IMContactType contactType = contact.PrimaryIM.EnsureNotNull().ContactType;
        
        // Team channels get the encryption icon only when their privacy class is Private;
        // otherwise they fall through to the topic icon.
        if (contactType is IMContactType.TeamChannel)
        {
            if (contact.PrivacyClass.Class == StandardContactClass.Private)
            {
                imageList = MultiResImageResources.Encryption;
            }
        }
        else if (contactType == IMContactType.Room)
        {
            imageList = MultiResImageResources.Multichat;
        }

        imageList ??= MultiResImageResources.Topic;
        
        return imageList.GetSuitableImageForSize(size, ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme).EnsureNotNull();
    }
    
    /// <summary>
    /// Caption and a mentionchannel link carrying the contact's Uin twice are written into the
    /// browser before ChannelChosen handlers run.
    /// </summary>
    protected override void ChooseSuggestion(ChannelSuggestion item)
    {
        Browser.SetHashChannel(item.Caption, $"mentionchannel://{item.Channel.PrimaryIM?.Uin}?uin={item.Channel.PrimaryIM?.Uin}");

        ChannelChosen?.Invoke(this, new ChannelChosenEventArgs(item));
    }

    /// <summary>
    /// Width is the widest measured caption plus 12 scaled pixels, plus 20 more for the avatar.
    /// Height is row height times vertical scale times row count, plus 1, then truncated: 20 × 1.25
    /// × 5 + 1 = 126. GetSuggestionSize receives the result.
    /// </summary>
    protected override Size UpdateDataGridSize(IList<ChannelSuggestion> suggestions)
    {
        SizeF scaleFactor = Browser.GetScaleFactor();
        int maxWidth = 0;
        int imageMargin = ScaleUtils.Scale(scaleFactor, 12);
        int avatarMargin = ScaleUtils.Scale(scaleFactor, 20);

        foreach (ChannelSuggestion suggestion in suggestions)
        {
            maxWidth = Math.Max(maxWidth, TextRenderer.MeasureText(suggestion.Caption, dataGrid.Font).Width + imageMargin);
        }

        Size suggestionSize = new(maxWidth + avatarMargin, (int)(dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count + 1));
        return GetSuggestionSize(suggestionSize);
    }
}
