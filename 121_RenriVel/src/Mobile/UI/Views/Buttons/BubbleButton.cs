/*
 * A tappable rounded card with an icon on the left and a title and subtitle on the right, whose
 * text colors follow the bindable TitleColor and SubtitleColor properties. The string-title
 * constructor wraps the text in a one-span FormattedString and delegates to the main constructor.
 * The main constructor builds the layout, then attaches onTap and a touch effect colored with the
 * theme's list-selection color.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Markup;
using RenriVel.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;

namespace RenriVel.Mobile.UI.Views.Buttons;

public class BubbleButton : Microsoft.Maui.Controls.Border
{
    public Color TitleColor
    {
        get => (Color)GetValue(TitleColorProperty);
        set => SetValue(TitleColorProperty, value);
    }
    public Color SubtitleColor
    {
	    get => (Color)GetValue(SubtitleColorProperty);
	    set => SetValue(SubtitleColorProperty, value);
    }
    
    /// <summary>
    /// The default is black; the title label binds to this property, so assigning TitleColor after
    /// construction recolors the label.
    /// </summary>
    public static readonly BindableProperty TitleColorProperty =
	    BindableProperty.Create(
		    propertyName: nameof(TitleColor),
		    returnType: typeof(Color),
		    declaringType: typeof(BubbleButton),
		    defaultValue: Colors.Black,
		    BindingMode.OneWay);

	/// <summary>
	/// The subtitle label follows this property in the same way, starting out gray.
	/// </summary>
	public static readonly BindableProperty SubtitleColorProperty =
	    BindableProperty.Create(
		    propertyName: nameof(SubtitleColor),
		    returnType: typeof(Color),
		    declaringType: typeof(BubbleButton),
		    defaultValue: Colors.Gray,
		    BindingMode.OneWay);

	public BubbleButton(string icon, string title, string subtitle, Func<Task> onTap) : this(icon, new FormattedString() { Spans = { new Span { Text = title } } }, subtitle, onTap)
	{
	}

	public BubbleButton(string icon, FormattedString title, string subtitle, Func<Task> onTap)
	{
		StrokeShape = new RoundRectangle { CornerRadius = 12 };
		
		// Two Star rows surround an Auto row, so the text block sits vertically centered while the
		// icon spans all three rows. The 68-unit first column minus the image's two 15-unit side
		// margins leaves 38 units of width for the icon.
		var grid = new Grid
		{
			RowSpacing = 0,
			ColumnDefinitions =
			{
				new ColumnDefinition { Width = 68 },
				new ColumnDefinition { Width = GridLength.Star },
			},
			RowDefinitions =
			{
				new RowDefinition { Height = GridLength.Star },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Star }
			},
			
			Children =
			{
				new TintedImage
				{
					// The string converts implicitly to an ImageSource, so icon can be a file name
					// or an absolute URI.
					Source = icon,
					HeightRequest = 48,
					Margin = new Thickness(15, 12, 15, 12)
				}.Row(0,3).Column(0),
				new Grid { 
					Margin = new Thickness(0, 10, 10, 10), 
					RowSpacing = 2, 
					Padding = 0,
			        RowDefinitions =
			        {
				        new RowDefinition { Height = GridLength.Auto },
				        new RowDefinition { Height = GridLength.Auto },
			        },
					
					Children =
					{
						new LabelEx { FormattedText = title }.Bind(Label.TextColorProperty,
							getter: (BubbleButton b) => b.TitleColor,
							handlers: new (Func<BubbleButton, object>, string)[] { (b => b, nameof(TitleColor)) },
							source: this).Row(0),
						new LabelEx { Text = subtitle, }.WithFontSizeFactor(0.8)
							.Bind(Label.TextColorProperty,
								getter: (BubbleButton b) => b.SubtitleColor,
								handlers: new (Func<BubbleButton, object>, string)[] { (b => b, nameof(SubtitleColor)) },
								source: this).Row(1),
						
					}
				}.Column(1).Row(1),
			},
		};

		Content = grid;

		// Tap handling goes on the Border itself rather than on a child view, after the grid has
		// been set as its content.
		this.TouchEffectOnTap(onTap)
	        .NativeTouchEffect(ThemeColors.ItemListSelected);
	}
}
