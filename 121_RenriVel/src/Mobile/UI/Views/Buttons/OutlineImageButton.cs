/*
 * Outline button that shows an image followed by its text, centered together in the middle column
 * of the ContentButton grid, with the outer columns collapsed to zero width. The text label is
 * built inside the content stack, so the label hook returns null and the base constructor adds no
 * second label.
 */
using CommunityToolkit.Maui.Markup;
using RenriVel.Mobile.UI.Effects;

namespace RenriVel.Mobile.UI.Views.Buttons;

/// <summary>
/// Outline / circle border button including image.
/// </summary>
public class OutlineImageButton : ContentButton
{
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(string), typeof(OutlineImageButton));

    /// <summary>
    /// Initializes a <see cref="OutlineImageButton"/> instance.
    /// </summary>
    public OutlineImageButton()
    {
        this.WithFontSizeFactor(0.9);
        this.WithStyle(Application.Current?.Resources["OutlineImageButton"] as Style);
    }

    public string ImageSource
    {
        get { return (string)GetValue(ImageSourceProperty); }
        set { SetValue(ImageSourceProperty, value); }
    }

    /// <summary>
    /// Read by the base constructor while it builds the grid, so it must not depend on state set in
    /// this constructor.
    /// </summary>
    public override GridLength LeftAndRightColumnWidth => 0;

    protected override View CreateContent() => new HorizontalStackLayout
    {
        HorizontalOptions = LayoutOptions.Center,
        Children =
        {
            new TintedImage { Margin = new Thickness(0, 8, 2, 8) }
                .Bind(Microsoft.Maui.Controls.Image.SourceProperty,
                      getter:(OutlineImageButton b) => b.ImageSource,
                      source: this)
                .SetByThemeColor(TintImageEffect.TintColorProperty, ThemeColors.ImageTintAlternate),
            base.CreateLabel()
        }
    }
    .Column(1);

    protected override Label? CreateLabel() => null;
}
