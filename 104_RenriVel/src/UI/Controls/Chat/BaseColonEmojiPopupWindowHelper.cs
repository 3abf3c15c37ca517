/*
 * Fills a suggestion popup for colon-typed emoji, leaving the emoji type, provider, image, caption
 * and priority to subclasses. Default suggestions come from the DefaultSuggestions event and are
 * capped at ten. Typed text goes to the provider for up to ten matches in the current input
 * language, topped up from fallback text, then sorted by priority and caption unless the emoji
 * type is comparable. The grid built here has an image column painted in DrawCell and a caption
 * column filled through CellNeedText, and its popup size is computed from the measured captions
 * and the row count.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Emoji;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Controls.Chat
{
    internal abstract class BaseColonEmojiPopupWindowHelper<TEmoji> : BaseSuggestionPopupWindowHelper<TEmoji>
    {
        public class DefaultSuggestionsEventArgs : EventArgs
        {
            public List<TEmoji> Suggestions { get; } = new List<TEmoji>();
        }

        public abstract IEmojiSuggestionProvider<TEmoji> SuggestionProvider { get; }

        /// <summary>
        /// Hidden keeps the Windows Forms designer from serializing this property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public abstract bool AtLeastTwoCharacters { get; set; }

        public event EventHandler<DefaultSuggestionsEventArgs>? DefaultSuggestions;

        protected abstract System.Drawing.Image? GetEmojiImage(TEmoji emoji, System.Drawing.Size size);

        protected abstract string GetEmojiCaption(TEmoji emoji);

        protected abstract int GetEmojiPriority(TEmoji emoji);

        /// <summary>
        /// Registers with the base helper as the ColonEmoji suggestion type.
        /// </summary>
        public BaseColonEmojiPopupWindowHelper(IContainer container) : base(HtmlEditorControl.HtmlEditorBrowser.SuggestionType.ColonEmoji, container)
        {
        }

        protected override async Task<IEnumerable<TEmoji>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
        {
            IEnumerable<TEmoji> defaultSuggestions = await this.GetDefaultSuggestionsFromEventAsync(cancellationToken).ConfigureAwait(false);
            return GetDefaultSuggestions(defaultSuggestions, cancellationToken);
        }

        [SuppressMessage("Performance", "CA1851:Possible multiple enumerations of 'IEnumerable' collection", Justification = "Optimized using local variables")]
        private async Task<IEnumerable<TEmoji>> GetDefaultSuggestionsFromEventAsync(CancellationToken cancellationToken)
        {
            // With no subscribers the event step is skipped and an empty sequence results.
            if (this.DefaultSuggestions == null)
            {
                return Array.Empty<TEmoji>();
            }
            // The handler is run through Marshalling.SafeInvokeAsync with this helper as the
            // target. Cancellation is checked twice: inside, by returning null before the event is
            // raised, and after, by throwing, so a cancelled request never yields suggestions.
            List<TEmoji>? suggestions = await RenriVel.Common.UI.Marshalling
                .SafeInvokeAsync(this, () =>
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return null;
                    }
                    DefaultSuggestionsEventArgs e = new DefaultSuggestionsEventArgs();
                    // The null-conditional call covers a handler removed between the check above
                    // and this point.
                    this.DefaultSuggestions?.Invoke(this, e);
                    return e.Suggestions;
                }).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();
            // A null result becomes an empty sequence rather than passing null on.
            return suggestions ?? Enumerable.Empty<TEmoji>();
        }

        private IEnumerable<TEmoji> GetDefaultSuggestions(IEnumerable<TEmoji> defaultSuggestions, CancellationToken cancellationToken)
        {
            // The list starts empty, so at most the first ten defaults are taken; fifteen from the
            // handler become ten.
            List<TEmoji> suggestions = new List<TEmoji>(MaxEntries);
            if (suggestions.Count < 10)
            {
                suggestions.AddRange(defaultSuggestions.Take(10 - suggestions.Count));
            }
            cancellationToken.ThrowIfCancellationRequested();
            return suggestions;
        }

        protected override Task<IEnumerable<TEmoji>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
        {
            // The limit of ten is passed to the provider and enforced again with Take. Matching
            // uses the culture of the current keyboard input language.
            List<TEmoji> results = this.SuggestionProvider.GetSuggestions(text, 10, System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture).Take(10).ToList();

            // too few results for the keyboard language, add suggestions for the fallback text
            if (results.Count < 10 && !string.IsNullOrWhiteSpace(fallbackText))
            {
                cancellationToken.ThrowIfCancellationRequested();
                // Only the missing slots are requested: with seven results, three more are asked
                // for and taken.
                results.AddRange(this.SuggestionProvider.GetSuggestions(fallbackText, 10 - results.Count, System.Windows.Forms.InputLanguage.CurrentInputLanguage.Culture).Take(10 - results.Count));
            }
            cancellationToken.ThrowIfCancellationRequested();
            // Only the first element is tested. When the emoji type implements
            // IComparable<TEmoji>, the provider's order is kept.
            if (results.Count > 0 && results[0] is not IComparable<TEmoji>)
            {
                // not using .NET's Unicode table, sorting must be explicitly specified :-(
                results.Sort((TEmoji a, TEmoji b) =>
                {
                    int pa = GetEmojiPriority(a);
                    int pb = GetEmojiPriority(b);
                    // Negating the comparison puts higher priority first: priorities 5 and 2 give
                    // -1, so a precedes b.
                    int res = -pa.CompareTo(pb);
                    if (res != 0)
                    {
                        return res;
                    }
                    // Hyphens become underscores before the culture-aware compare, so two captions
                    // that differ only by '-' versus '_' compare equal.
                    string ema = GetEmojiCaption(a).Replace('-', '_');
                    string emb = GetEmojiCaption(b).Replace('-', '_');
                    return StringComparer.CurrentCulture.Compare(ema, emb);
                });
            }
            return Task.FromResult<IEnumerable<TEmoji>>(results);
        }

        public const string CaptionColumnName = "Caption";

        protected override ControlDataGrid GetSuggestionsDataGrid()
        {
            // A borderless, headerless, read-only grid with hover selection and full-row select,
            // suited to a popup list.
            ControlDataGrid result = new ControlDataGrid
            {
                AutoScaleMode = System.Windows.Forms.AutoScaleMode.None,
                AllowRoundedCorners = false,
                HoverSelection = true,
                FakeFocused = true,
                BorderStyle = System.Windows.Forms.BorderStyle.None,
                ShowColumnHeader = false,
                EditableMode = ControlDataGrid.EditableModeType.Nothing,
                FullRowSelect = true,
                ShowFocusRectangle = false,
                UseOddItemBackColor = false,
                GridStyle = ControlDataGrid.GridStyleFormat.None,
                AutomaticallyResizeColumnsToFit = true
            };
            // A fixed 28-pixel image column that cannot be selected; its content is painted in
            // DataGrid_DrawCell.
            result.Columns.Add(new DataGridColumn("Avatar", string.Empty, 28)
            {
                DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
                UseFixedWidth = true,
                AllowSelection = false
            });
            // Custom binding makes the grid ask CellNeedText for the caption text.
            result.Columns.Add(new DataGridColumn(CaptionColumnName, string.Empty, 100) { UseCustomBinding = true, EditMode = EditModeType.ReadOnly });
            result.DrawCell += this.DataGrid_DrawCell;
            result.CellNeedText += this.DataGrid_CellNeedText;
            return result;
        }

        public const int AvatarSize = 24;

        private void DataGrid_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column?.Name == CaptionColumnName)
            {
                // Rows are bound to emoji objects, so the bound object is cast back to TEmoji.
                TEmoji emoji = (TEmoji)e.BoundObject!;
                e.Value = GetEmojiCaption(emoji);
            }
        }

        private void DataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
        {
            if (e.Column.Name == "Avatar")
            {
                TEmoji emoji = (TEmoji)e.BoundObject.EnsureNotNull();
                System.Drawing.SizeF scaleFactor = ScaleUtils.GetScaleFactor(this.Browser);
                // The image edge is the scaled AvatarSize, capped at twice the cell height; with
                // 10-pixel cells the cap is 20.
                int yield = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(scaleFactor, AvatarSize));
                System.Drawing.Size suitable = CommonUIUtils.GetSuitableImageSize(e.Graphics, new System.Drawing.Size(yield, yield));
                System.Drawing.Image? image = GetEmojiImage(emoji, suitable);
                if (image != null)
                {
                    // Centres the image horizontally in the cell, shifted 2 pixels right, and
                    // vertically in the row: a 28-wide cell and a 24-pixel image give X + 4.
                    System.Drawing.Rectangle rect = new System.Drawing.Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - yield) / 2 + 2, e.RowBounds.Y + (e.RowBounds.Height - yield) / 2, yield, yield);
                    // The background is filled only when an image exists, but Handled is set
                    // either way, so the grid's default drawing never runs for this column.
                    e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
                    e.Graphics.DrawImage(image, rect);
                }
                e.Handled = true;
            }
        }

        protected override System.Drawing.Size UpdateDataGridSize(IList<TEmoji> suggestions)
        {
            System.Drawing.SizeF scaleFactor = ScaleUtils.GetScaleFactor(this.Browser);
            int maxWidth = 0;
            int scaledMargin = ScaleUtils.Scale(scaleFactor, 12);
            foreach (TEmoji suggestion in suggestions)
            {
              // Width is the widest measured caption plus a scaled 12-pixel margin.
              maxWidth = Math.Max(maxWidth, System.Windows.Forms.TextRenderer.MeasureText(GetEmojiCaption(suggestion), dataGrid.Font).Width + scaledMargin);
            }
            // Height is the unscaled row height times the vertical scale times the row count, plus
            // 1 before truncation. An empty list gives width 0 and height 1.
            return this.GetSuggestionSize(new System.Drawing.Size(maxWidth, (int)(dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count + 1f)));
        }
    }
}
