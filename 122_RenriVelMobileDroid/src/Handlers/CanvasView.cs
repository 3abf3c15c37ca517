using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Microsoft.Maui.Platform;
using RenriVel.Categories;
using RenriVel.Mobile.UI.Pages;
using Microsoft.Maui.ApplicationModel;
using RenriVel.Mobile.Utils;
using RenriVel.Utils;
using Color = Microsoft.Maui.Graphics.Color;
using RenriVel.Mobile.UI.FontSizes;
using System;
using System.Globalization;
using System.Linq;
using static RenriVel.Mobile.Resources.UI.Pages;

namespace RenriVel.Mobile.Droid.Handlers
{
    /// <summary>
    /// Represents a custom view that is used to draw a mail items 3rd line
    /// </summary>
    public class CanvasView : Android.Views.View
    {
        /// <summary>
        /// Gets the third line instance
        /// </summary>
        public MailsPage.ThirdLine ThirdLine => thirdLine;

        /// <summary>
        /// Only index 0 is ever written, so the first line is indented past the tags and the second
        /// line starts at the left edge.
        /// </summary>
        private readonly int[] leftIndents = new int[2];
        private readonly MailsPage.ThirdLine thirdLine;
        private readonly float scale;
        private bool isDisposing;
        private int width;

        /// <summary>
        /// Initializes a new instance of the <see cref="CanvasView"/> class.
        /// </summary>
        /// <param name="context"><see cref="Android.Content.Context"/></param>
        /// <param name="thirdLine"><see cref="MailsPage.ThirdLine"/></param>
        public CanvasView(Context context, MailsPage.ThirdLine thirdLine) : base(context)
        {
            this.thirdLine = thirdLine;
            scale = this.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// Called whenever something changed and the view should be updated
        /// </summary>
        public void OnChanged()
        {
            // OnChanged can be called from any thread, but Invalidate has to run on the UI thread,
            // so the call is marshalled there.
            MainThread.InvokeOnMainThreadAsync(() =>
            {
                // The view may be torn down before the queued callback runs, and invalidating it
                // then must not happen.
                if (isDisposing) return;
                Invalidate();
            });
        }

        /// <summary>
        /// Sets whether the view is currently being disposed of
        /// </summary>
        /// <param name="disposing">Whether the view is currently being disposed of or not</param>
        public void SetDisposing(bool disposing)
        {
            // Once disposing is set it stays set; a later call with false does not clear it.
            if (isDisposing) return;
            isDisposing = disposing;
        }

        /// <inheritdoc />
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // The width is cached here because OnDraw only gets the canvas, and the preview layout
            // needs the view's width.
            width = w;
        }

        /// <inheritdoc />
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            // A setting of zero preview lines skips all drawing, including the category tags.
            if (thirdLine.MessagePreviewLines <= 0) return;

            var text = thirdLine.PreviewText;
            // Blank or whitespace-only previews show a placeholder string instead of leaving the
            // line empty.
            if (string.IsNullOrWhiteSpace(text)) text = PreviewNotAvailable;

            // After this call everything is drawn in dp units, so the pixel width must be divided
            // by the same density. For example, 1080 px at density 2.75 gives a scaled width of
            // 393 dp.
            canvas.Scale(scale, scale);
            var scaledWidth = (int)Math.Round(width / scale);

            // draw stuff and gather indentation
            var totalWidth = 0f;
            // Compact mode is decided once for all categories, so tags in one row are never a mix
            // of clouds and icons.
            var forceCompactMode = IsCompactMode(scaledWidth);

            if (thirdLine.GmailImportantCategory != null)
            {
                // The Gmail important marker is always drawn as an icon, even outside compact
                // mode.
                totalWidth = DrawImage(canvas, thirdLine.GmailImportantCategory, totalWidth) + thirdLine.PaddingLeftAndRight / 2f;
            }

            foreach (var categoryItem in thirdLine.CategoriesWithoutGmailImportant)
            {
                if (forceCompactMode)
                {
                    totalWidth = DrawImage(canvas, categoryItem, totalWidth);
                }
                else
                {
                    totalWidth = DrawCloud(canvas, categoryItem, totalWidth);
                }

                // Half of the horizontal padding is added after every tag, which keeps a gap
                // before the next tag or the text.
                totalWidth += thirdLine.PaddingLeftAndRight / 2f;
            }

            // The indent is the combined width of all tags, so the preview text starts right after
            // them on the first line.
            leftIndents[0] = (int)Math.Round(totalWidth);
            DrawPreviewText(canvas, scaledWidth, leftIndents, text);
        }

        /// <summary>
        /// Renders a svg image with the colors from the given color item at the given totalWidth
        /// </summary>
        /// <param name="canvas">The <see cref="Android.Graphics.Canvas"/> where the drawing should take place at</param>
        /// <param name="categoryItem">The <see cref="CategoryItem"/> containing the image color and type</param>
        /// <param name="totalWidth">The total width</param>
        /// <returns>The next available position to render something</returns>
        private float DrawImage(Canvas canvas, CategoryItem categoryItem, float totalWidth)
        {
            var (tintColor, image) = thirdLine.GetImageProp(categoryItem);
            // This decodes the bitmap on every draw.
            var bitmap = BitmapFactory.DecodeResource(global::Android.App.Application.Context.Resources, this.Context.GetDrawableId(image));
            var paint = new Paint { FilterBitmap = true, AntiAlias = true };
            var filter = new PorterDuffColorFilter(tintColor.ToPlatform(), PorterDuff.Mode.SrcIn);
            paint.SetColorFilter(filter);

            // The bitmap is scaled so the icon height fits the text size, and the returned width
            // moves the position forward by the scaled size, not the raw one.
            var bitmapScaleFactor = thirdLine.GetBitmapScaleFactor(bitmap.Width);

            int dWidth = (int)Math.Round(bitmap.Width * bitmapScaleFactor);
            int dHeight = (int)Math.Round(bitmap.Height * bitmapScaleFactor);

            var (textPaint, _) = MeasureText(categoryItem.DisplayName, tintColor);

            using var metrics = textPaint.GetFontMetrics();
            // The text paint is only needed for its font metrics, which set the icon's vertical
            // offset so it lines up with the cloud text.
            canvas.DrawBitmap(bitmap, new Rect(0, 0, bitmap.Width, bitmap.Height), new RectF(totalWidth, metrics.Descent, totalWidth + dWidth, dHeight + metrics.Descent), paint);
            textPaint.Dispose();

            return totalWidth + dWidth;
        }

        /// <summary>
        /// Renders a cloud with the colors from the given color item at the given totalWidth
        /// </summary>
        /// <param name="canvas">The <see cref="Android.Graphics.Canvas"/> where the drawing should take place at</param>
        /// <param name="categoryItem">The <see cref="CategoryItem"/> containing the image color and type</param>
        /// <param name="totalWidth">The total width</param>
        /// <returns>The next available position to render something</returns>
        private float DrawCloud(Canvas canvas, CategoryItem categoryItem, float totalWidth)
        {
            var (tintColor, _) = thirdLine.GetImageProp(categoryItem);
            var (textPaint, textWidth) = MeasureText(categoryItem.DisplayName, tintColor);

            using var metrics = textPaint.GetFontMetrics();
            var textHeight = metrics.Descent - metrics.Ascent;

            // The rectangle is one dp in from the given position, and it is wider and taller than
            // the text by twice the padding.
            using var rect = new RectF(totalWidth + 1f, metrics.Bottom / 4, textWidth + thirdLine.PaddingLeftAndRight * 2 + totalWidth,
                textHeight + thirdLine.PaddingTopAndBottom * 2 + metrics.Bottom / 2);

            var paint = new Paint { AntiAlias = true, Color = tintColor.ToPlatform() };
            // Smaller system font scales get a thinner outline.
            paint.StrokeWidth = SystemFontSizes.ScaleFactor < 1 ? 0.4f : 1f;

            using (paint)
            {
                // Gray categories are drawn as an outline only, and the other colors as filled
                // pills. GetTextPaint also switches the text color for gray.
                paint.SetStyle(tintColor == Colors.Gray ? Paint.Style.Stroke : Paint.Style.Fill);

                canvas.DrawRoundRect(rect, 6f, 6f, paint);
                canvas.DrawText(categoryItem.DisplayName, rect.Left + thirdLine.PaddingLeftAndRight - 1, metrics.Bottom - metrics.Top - metrics.Descent, textPaint);
                textPaint.Dispose();

                // The next position comes from the actual rectangle width, so it includes the one
                // dp offset and the padding.
                return totalWidth + rect.Width();
            }
        }

        /// <summary>
        /// Draws the preview text <paramref name="text"/> to the canvas
        /// </summary>
        /// <param name="canvas">The <see cref="Android.Graphics.Canvas"/> where the drawing should take place at</param>
        /// <param name="scaledWidth">The scaled (dp) width</param>
        /// <param name="leftIndents">The left indents of the lines</param>
        /// <param name="text">The text to render</param>
        private void DrawPreviewText(Canvas canvas, int scaledWidth, int[] leftIndents, string text)
        {
            using var textPaint = new TextPaint
            {
                TextSize = thirdLine.GetDefaultFontSize(),
                Color = thirdLine.TextColor.ToPlatform(),
                AntiAlias = true,
                LinearText = true
            };

            textPaint.SetTypeface(thirdLine.IsBoldText ? Typeface.DefaultBold : Typeface.Default);

            using var textLayout = GetPreviewTextLayout(scaledWidth, leftIndents, textPaint, text);
            textLayout.Draw(canvas);
        }

        /// <summary>
        /// Returns the text layout 
        /// </summary>
        /// <param name="scaledWidth">The scaled (dp) width</param>
        /// <param name="leftIndents">The left indents of the lines</param>
        /// <param name="textPaint">The <see cref="TextPaint"/></param>
        /// <param name="text">The text to render</param>
        /// <returns>The <see cref="StaticLayout"/> containing the rendered text</returns>
        private StaticLayout GetPreviewTextLayout(int scaledWidth, int[] leftIndents, TextPaint textPaint, string text)
        {
            const float defaultSpacingMulti = 1.0f;
            const float defaultSpacingAdd = 0.3f;
            // Extra line spacing grows as the system font scale shrinks. For example, a scale of
            // 0.5 gives 1/0.5 + 0.3 = 2.3.
            var spacingAdd = 1f / (float)SystemFontSizes.ScaleFactor + defaultSpacingAdd;

            // The end index comes from the plain string length. This works because the spannable
            // is built from that same string.
            var textBuilder = StaticLayout.Builder
                .Obtain(GetPreviewText(text), 0, text.Length, textPaint, scaledWidth)
                .SetAlignment(Layout.Alignment.AlignNormal)
                .SetBreakStrategy(global::Android.Text.BreakStrategy.Simple)
                .SetEllipsizedWidth(scaledWidth)
                .SetEllipsize(TextUtils.TruncateAt.End)
                .SetMaxLines(thirdLine.MessagePreviewLines)
                .SetIndents(leftIndents, null)
                .SetLineSpacing(spacingAdd, defaultSpacingMulti);

            return textBuilder!.Build()!;
        }

        /// <summary>
        /// Returns the preview text with marked words
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>The preview text with marked words</returns>
        private SpannableString GetPreviewText(string text)
        {
            var compareInfo = CultureInfo.CurrentCulture.CompareInfo;
            SpannableString span = new(text);

            // With no highlight words the text is returned unmarked. The check uses PreviewText,
            // while the text being searched may be the placeholder.
            if (thirdLine.PreviewHighlightWords == null || thirdLine.PreviewText == null) return span;

            var color = UIUtils.GetColor(ThemeColors.SearchHighlight);
            foreach (var searchWord in thirdLine.PreviewHighlightWords)
            {
                int offset = 0;

                var span1 = text.AsSpan();
                while (true)
                {
                    // The match length can differ from searchWord.Length when case and accents are
                    // ignored, so the span uses the length that was actually matched.
                    int index = compareInfo.IndexOf(span1, searchWord,
                        CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace, out int matchedLength);

                    if (index < 0)
                        break;

                    span.SetSpan(new BackgroundColorSpan(color.ToPlatform()),
                        offset + index,
                        offset + index + matchedLength,
                        SpanTypes.InclusiveInclusive);

                    // The search moves past each match, so matches never overlap. The offset turns
                    // positions in the slice back into positions in the full string.
                    span1 = span1.Slice(index + matchedLength);
                    offset += index + matchedLength;
                }
            }

            return span;
        }

        /// <summary>
        /// Gets whether the compact mode should be forced, e.g. only small status bar circles should be drawn to save space
        /// </summary>
        /// <param name="scaledWidth">The scaled (dp) width</param>
        /// <returns>Whether the compact mode should be used</returns>
        private bool IsCompactMode(float scaledWidth)
        {
            if (thirdLine.ForcedCompactMode) return true;

            var totalWidth = 0f;
            // Widths are measured with a small text paint. The color only changes the paint color,
            // not the width.
            foreach (var (paint, width) in thirdLine.CategoriesWithoutGmailImportant.Select(i => i.DisplayName).Select(i => MeasureText(i, Colors.Black)))
            {
                totalWidth += width;
                paint.Dispose();
            }

            // Compact mode is used when the tag labels alone would take up more than half of the
            // row.
            return totalWidth > scaledWidth * 0.5f;
        }

        /// <summary>
        /// Measures the given <paramref name="text"/> with the given <paramref name="color"/>
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="color">The color</param>
        /// <returns>The text paint used for measuring and the measured width</returns>
        private (TextPaint, float width) MeasureText(string text, Color color)
        {
            var textPaint = GetTextPaint(color);
            var textWidth = textPaint.MeasureText(text);

            return (textPaint, textWidth);
        }

        /// <summary>
        /// Gets the default text paint
        /// </summary>
        /// <returns>The <see cref="TextPaint"/></returns>
        private TextPaint GetTextPaint(Color color)
        {
            var textPaint = new TextPaint
            {
                AntiAlias = true,
                TextSize = thirdLine.GetSmallFontSize(),
                Color = color != Colors.Gray ? color.ToDrawingColor().IsDarkColor() ? Colors.White.ToPlatform() : Colors.Black.ToPlatform() : UIUtils.GetColor(ThemeColors.DefaultText).ToPlatform()
            };

            textPaint.SetTypeface(Typeface.Default);
            return textPaint;
        }
    }
}
