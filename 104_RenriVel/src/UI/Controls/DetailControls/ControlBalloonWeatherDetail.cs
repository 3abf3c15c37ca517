/*
 * Shows one forecast day as rows for date, sunrise, sunset, an optional summary and day and night
 * temperatures, using the record table of the text balloon. SetValue turns a
 * WeatherForecastDayRecord into TextRecords and passes them to SetText. OnPaint then adds day and
 * night weather icons beside the temperature rows, finding them by the row order that SetValue
 * built. A hidden logo panel gets a hand cursor and, when clicked, opens a forecast page for the
 * stored weather location.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RenriVel.Common.UI;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Utils;
using RenriVel.Weather.Objects;

namespace RenriVel.UI.Controls.DetailControls;

public class ControlBalloonWeatherDetail : ControlBalloonTextDetail
{
    /// <summary>
    /// True when a summary row was added at index 3; OnPaint uses it to place the icons lower.
    /// </summary>
    private bool hasSummary;

    private System.ComponentModel.IContainer? components = null;
    private Panel panel_Logo;

    public override bool IsValueSupported(object? value)
    {
        return value is WeatherForecastDayRecord;
    }

    public override void SetValue([AllowNull]object value)
    {
        // Assigning the same object again skips rebuilding the rows.
        if (Value == value)
        {
            return;
        }

        base.SetValue(value);

        hasSummary = false;

        if (value is WeatherForecastDayRecord day)
        {
            var texts = new List<TextRecord>()
            {
                new TextRecord(RenriVel.Resources.UI.Forms.WeatherDetailDate, DateTimeUtils.ToShortDateString(day.Date.ToDateTime(TimeOnly.MinValue))),
                new TextRecord(RenriVel.Resources.UI.Forms.WeatherDetailSunrise, day.Sunrise.ToString("t")),
                new TextRecord(RenriVel.Resources.UI.Forms.WeatherDetailSunset, day.Sunset.ToString("t")),
            };

            // The summary phrase is added only under an English UI culture, and only when it is
            // not empty.
            if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "en" && !string.IsNullOrEmpty(day.Day.IconPhrase))
            {
                hasSummary = true;
                texts.Add(new TextRecord(RenriVel.Resources.UI.Forms.Summary, day.Day.IconPhrase));
            }

            // A stored setting wins; without one, the current region's metric flag picks Celsius.
            var isCelsius = Program.Settings.TryGetUseCelsiusWeatherFormat(out var celsius)
                ? celsius
                : RegionInfo.CurrentRegion.IsMetric;
            
            var temperatureUnit = isCelsius ? "C" : "F";
            
            texts.Add(new TextRecord(RenriVel.Resources.UI.Forms.WeatherDetailDay, @$"{day.Day.TemperatureMax} °{temperatureUnit}"));
            texts.Add(new TextRecord(RenriVel.Resources.UI.Forms.WeatherDetailNight, @$"{day.Night.TemperatureMin} °{temperatureUnit}"));

            SetText(texts);
        }
        else
        {
            // Any other value falls back to plain-text mode with no text.
            Text = string.Empty;
        }
        
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (panel_Logo.Visible && panel_Logo.BackgroundImage != null)
        {
            e.Graphics.DrawImage(panel_Logo.BackgroundImage, panel_Logo.Bounds);
        }

        if (Value is WeatherForecastDayRecord day && textLines != null)
        {
            var size1 = TextRenderer.MeasureText($"{day.Day.TemperatureMax} °C", Font);
            var size2 = TextRenderer.MeasureText($"{day.Night.TemperatureMin} °C", Font);
            // The icons go 5 px right of the wider of the two temperature texts.
            var leftOffset = textRect2.Left + Math.Max(size1.Width, size2.Width) + 5;
            int iconLineCount = 0;
            if (hasSummary && day.Day.IconPhrase is not null)
            {
                // The summary is row 3, after date, sunrise and sunset; its line count decides how
                // far the temperature rows move down.
                iconLineCount = getLinesCount(textLines[3], day.Day.IconPhrase, 7);
            }
            // Each single-line row above the day temperature takes realFontHeight + LINE_SPACING,
            // and the summary adds its line count times the line height plus one gap. Example
            // without a summary at 15 px lines: 5 rows leave 3 above, so 3 × 25 = 75 px below
            // textRect1's top.
            var topOffset = textRect1.Top + (textLines.Count - 2 - (iconLineCount > 0 ? 1 : 0)) * (realFontHeight + LINE_SPACING) + (iconLineCount > 0 ? iconLineCount * realFontHeight + LINE_SPACING : 0);
            var iconSize = ScaleUtils.Scale(this, new Size(16, 16));

            // Weather icon for day
            var dayIcon = CalendarView.GetWeatherIconImage(Program.WeatherProvider.GetWeatherIconForCode(day.Day.Icon))?.GetSuitableImageForSize(e.Graphics, iconSize, false);

            // Weather icon for night
            var nightIcon = CalendarView.GetWeatherIconImage(Program.WeatherProvider.GetWeatherIconForCode(day.Night.Icon))?.GetSuitableImageForSize(e.Graphics, iconSize, false);

            // On a light foreground the icons are inverted so they stay visible.
            if (!ForeColor.IsDarkColor())
            {
                if (dayIcon != null)
                {
                    dayIcon = CommonPaintUtils.MakeInvertedImage(dayIcon);
                }
                if (nightIcon != null)
                {
                    nightIcon = CommonPaintUtils.MakeInvertedImage(nightIcon);
                }
            }
            if (dayIcon != null)
            {
                e.Graphics.DrawImage(dayIcon, new Rectangle(leftOffset, topOffset - 2, iconSize.Width, iconSize.Height), new Rectangle(0, 0, dayIcon.Width, dayIcon.Height), GraphicsUnit.Pixel);
            }

            if (nightIcon != null)
            {
                // The night icon sits one row below the day icon.
                e.Graphics.DrawImage(nightIcon, new Rectangle(leftOffset, topOffset + realFontHeight + LINE_SPACING, iconSize.Width, iconSize.Height), new Rectangle(0, 0, nightIcon.Width, nightIcon.Height), GraphicsUnit.Pixel);
            }
        }
    }

    public ControlBalloonWeatherDetail()
    {
        InitializeComponent();
        // The weather table keeps its natural key column width.
        LimitLeftColumnWidth = false;
        panel_Logo.Visible = false;
    }

    private void FormBalloonWeatherDetail_MouseMove(object? sender, MouseEventArgs e)
    {
        if (panel_Logo.Bounds.Contains(e.Location))
        {
            Cursor = CommonUIUtils.HandCursor;
        }
        else
        {
            Cursor = Cursors.Arrow;
        }
    }

    private void FormBalloonWeatherDetail_MouseClick(object? sender, MouseEventArgs e)
    {
        // Any exception while reading the location or opening the page is caught and ignored.
        if (panel_Logo.Bounds.Contains(e.Location))
        {
            // Open browser
            try
            {
                var city = Program.WeatherProvider.GetStoredWeatherLocation();
                if (city != null)
                {
                    UIUtils.OpenUrl(string.Format(@"http://www.accuweather.com/world-forecast-hourly.asp?partner={0}&zipcode={1}", "YOUR_ACCUWEATHER_PARTNER_ID", city.Key));
                }
            }
            catch (Exception)
            {
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonWeatherDetail));
        panel_Logo = new Panel();
        SuspendLayout();
        // 
        // panel_Logo
        // 
        resources.ApplyResources(panel_Logo, "panel_Logo");
        panel_Logo.BackColor = Color.Transparent;
        panel_Logo.Cursor = CommonUIUtils.HandCursor;
        panel_Logo.Name = "panel_Logo";
        // 
        // ControlBalloonWeatherDetail
        // 
        resources.ApplyResources(this, "$this");
        Controls.Add(panel_Logo);
        Cursor = Cursors.Arrow;
        Name = "ControlBalloonWeatherDetail";
        MouseClick += FormBalloonWeatherDetail_MouseClick;
        MouseMove += FormBalloonWeatherDetail_MouseMove;
        ResumeLayout(false);
    }
}
