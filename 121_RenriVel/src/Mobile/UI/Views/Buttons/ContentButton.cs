using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Controls.Shapes;
using RenriVel.Mobile.Resources.UI;

namespace RenriVel.Mobile.UI.Views.Buttons;

/// <summary>
/// Base class for buttons with custom content.
/// </summary>
public abstract class ContentButton : Border
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ContentButton));

    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ContentButton), FontSizes.Instance.Default);

    protected Label label;

    /// <summary>
    /// Creates the content for the button (excluding the label).
    /// </summary>
    protected abstract View CreateContent();

    /// <summary>
    /// Button text.
    /// </summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// Button text font size.
    /// </summary>
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    /// <summary>
    /// Gets the width for the left and right columns of the content layout.
    /// </summary>
    public virtual GridLength LeftAndRightColumnWidth { get; } = GridLength.Star;

    /// <summary>
    /// Default <see cref="ContentButton"/> constructor.
    /// </summary>
    public ContentButton()
    {
        // CreateLabel, CreateContent and LeftAndRightColumnWidth are virtual and run here, before
        // any derived constructor body. Overrides must not rely on fields a subclass sets in its
        // own constructor.
        label = CreateLabel();

        // Three columns with the label in the middle one. With the default Star widths all three
        // are equal. Content that sets no column lands in column 0.
        var grid = new Grid
        {
            ColumnDefinitions = new()
            {
                new ColumnDefinition { Width = LeftAndRightColumnWidth },
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = LeftAndRightColumnWidth }
            },
            Children =
                {
                    CreateContent()
                }
        }
        .Invoke(grid =>
        {
            // CreateLabel may return null, as OutlineImageButton does. Then nothing goes in the
            // middle column and the content must show the text itself.
            if (label is not null)
            {
                grid.Children.Add(label.Column(1));
            }
        });

        Content = grid;

        // A corner radius of half the height gives a pill shape. For example, height 40 gives
        // radius 20. The binding keeps it in step as the height changes.
        this.Bind(StrokeShapeProperty,
                    getter: (View i) => i.Height,
                    source: this,
                    convert: (double h) => new RoundRectangle { CornerRadius = h / 2 });

        this.NativeTouchEffect();
    }

    protected virtual Label CreateLabel() => new LabelEx
    {
        VerticalOptions = LayoutOptions.Center,
        HorizontalTextAlignment = TextAlignment.Center
    }
    .Column(1)
    .Bind(Label.TextProperty,
            getter: (ContentButton b) => b.Text,
            source: this)
    .Bind(Label.FontSizeProperty,
            getter: (ContentButton b) => b.FontSize,
            source: this);
}
