/*
 * A button with a spinning activity indicator in its left column, next to the inherited label. The
 * constructor styles that label from the app's theme resources. CreateContent binds the
 * indicator's IsRunning and IsVisible to this button's IsRunning, so setting that one property
 * starts, stops and hides the spinner.
 */
using System;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Application = Microsoft.Maui.Controls.Application;

namespace RenriVel.Mobile.UI.Views.Buttons
{
    public class ActivityIndicatorButton : ContentButton
    {
        private const int size = 30;

        /// <summary>
        /// 42 equals the indicator's 12-unit left margin plus its 30-unit width, so the column fits
        /// the spinner exactly.
        /// </summary>
        public override GridLength LeftAndRightColumnWidth => 42;

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public ActivityIndicatorButton()
        {
            // The ResourceDictionary indexer throws if the key is missing from the application's
            // resources.
            this.WithStyle((Style)Application.Current?.Resources["ActivityIndicatorButton"]);
            
            label.SetByThemeColor(Label.TextColorProperty, ThemeColors.PrimaryText);

            label.Margins(12, 0, 12, 0);
            label.WithFontSizeFactor(1);
            // Platforms that render button text in capitals get an uppercase label here to match.
            if (App.PlatformUtils.IsButtonAllCapsTextTransformation)
                label.TextTransform = TextTransform.Uppercase;
        }

        protected override View CreateContent()
        {
            return new ContentView
            {
                WidthRequest = size,
                HeightRequest = size,
                HorizontalOptions = LayoutOptions.Start,
                Content = new ActivityIndicator
                {
                    WidthRequest = size,
                    HeightRequest = size,
                }.SetByThemeColor(ActivityIndicator.ColorProperty, ThemeColors.PrimaryText)
                .Bind(ActivityIndicator.IsRunningProperty,
                    getter: (ActivityIndicatorButton b) => b.IsRunning,
                    handlers: new (Func<ActivityIndicatorButton, object>, string)[] { (b => b, nameof(IsRunning)) },
                    source: this)
                .Bind(IsVisibleProperty,
                    getter: (ActivityIndicatorButton b) => b.IsRunning,
                    handlers: new (Func<ActivityIndicatorButton, object>, string)[] { (b => b, nameof(IsRunning)) },
                    source: this)
            }.Column(0).Margins(12, 0, 0, 0);
        }

        public static readonly BindableProperty IsRunningProperty =
            BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ContentButton), null,
                BindingMode.OneWay);
    }
}
