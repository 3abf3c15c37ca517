/*
 * Shows one day's forecast in a balloon built on the text-detail form: SetValue turns a
 * DayForecast into label/value records for the base class to lay out, and OnPaint draws the day
 * and night icons beside the temperature rows. The hasSummary flag set by SetValue tells OnPaint
 * whether an extra summary row shifts those icons down. Mouse handlers hit-test the logo panel's
 * bounds to switch the cursor and open a forecast web page.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using RenriVel.Common.UI;

namespace RenriVel.UI.Forms.BalloonForms
{
	public partial class FormBalloonWeatherDetail : FormBalloonTextDetail
	{
        /// <summary>
        /// Set by SetValue and read by OnPaint to place the icons below the summary text.
        /// </summary>
        private bool hasSummary;

		public FormBalloonWeatherDetail()
		{
			InitializeComponent();

			LimitLeftColumnWidth = false;
            panel_Logo.Visible = false;
			
            // Scaling runs after InitializeComponent so it applies to the size loaded from
            // resources.
            this.ClientSize = new System.Drawing.Size(
                DisplaySettingsManager.Instance.Scale(this.ClientSize.Width), 
                DisplaySettingsManager.Instance.Scale(this.ClientSize.Height));
		}

        private void FormBalloonWeatherDetail_MouseMove(object sender, MouseEventArgs e)
        {
            // This tests the panel's bounds whether or not the panel is visible.
            if (panel_Logo.Bounds.Contains(e.Location))
                this.Cursor = CommonUIUtils.HandCursor;
            else
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        private void FormBalloonWeatherDetail_MouseClick(object sender, MouseEventArgs e)
        {
            if (panel_Logo.Bounds.Contains(e.Location))
            {
                try
                {
                    // The location code comes from settings and is empty if none is stored; any
                    // failure to start the process is ignored.
                    Process.Start(string.Format("http://www.accuweather.com/world-forecast-hourly.asp?partner={0}&zipcode={1}",
                        "YOUR_PARTNER_CODE", Program.Settings.GetValue<string>("AccuWeatherLocationCode", string.Empty)));
                }
                catch (Exception) { }
            }
        }

        public override bool SetValue(object value)
        {
            // Passing the same object again skips rebuilding the text.
            if (this.Value == value)
                return true;

            base.SetValue(value);

            // Reset before parsing so a flag left by an earlier value cannot shift the icons.
            hasSummary = false;

            DayForecast dayForecast = value as DayForecast;
            if (dayForecast != null)
            {
                List<TextRecord> text = new List<TextRecord>();

                text.Add(new TextRecord(Resources.UI.Forms.WeatherDetailDate, DateTimeUtils.ToShortDateString(dayForecast.Date)));
                text.Add(new TextRecord(Resources.UI.Forms.WeatherDetailSunrise, DateTimeUtils.ToShortTimeString(dayForecast.SunRise)));
                text.Add(new TextRecord(Resources.UI.Forms.WeatherDetailSunset, DateTimeUtils.ToShortTimeString(dayForecast.SunSet)));

                // The summary row is added only for an English UI language and a non-empty
                // LongDayText.
                if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "en")
                {
                    if (!string.IsNullOrEmpty(dayForecast.LongDayText))
                    {
                        hasSummary = true;
                        text.Add(new TextRecord(Resources.UI.Forms.Summary, dayForecast.LongDayText));
                    }
                }

                string temperatureType = dayForecast.Format == TemperatureFormat.Celsius ? "C" : "F";
                text.Add(new TextRecord(Resources.UI.Forms.WeatherDetailDay, string.Format("{0} °{1}", dayForecast.DayHigh, temperatureType)));
                text.Add(new TextRecord(Resources.UI.Forms.WeatherDetailNight, string.Format("{0} °{1}", dayForecast.NightLow, temperatureType)));
                SetText(text);

                return true;
            }
            else
            {
                // A value that is not a DayForecast clears the text and reports failure.
                Text = string.Empty;
                return false;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (panel_Logo.Visible)
            {
                e.Graphics.DrawImage(panel_Logo.BackgroundImage, panel_Logo.Bounds);
            }

            DayForecast weatherData = (DayForecast)Value;
            if (weatherData != null)
            {
                // Both labels are measured with "°C" whatever the format; the icons start 5 pixels
                // right of the wider one.
                Size maxDayLabelSize = TextRenderer.MeasureText(string.Format("{0} °C", weatherData.DayHigh), Font);
                Size maxNightLabelSize = TextRenderer.MeasureText(string.Format("{0} °C", weatherData.NightLow), Font);
                int imageX = textRect2.Left + Math.Max(maxDayLabelSize.Width, maxNightLabelSize.Width) + 5;

                int plusHeight = 0;
                if (hasSummary)
                {
                    DayForecast dayForecast = Value as DayForecast;
                    if (dayForecast != null)
                    {
                        plusHeight = getLinesCount(e.Graphics, textLines[3], dayForecast.LongDayText, 7);
                    }
                }

                // Without a summary, 5 records give Count - 2 = 3 rows of (realFontHeight + 10)
                // above the day icon; with a summary wrapping to 2 lines, 6 records still give 3
                // rows, plus 2 * realFontHeight + 10.
                int imageY = textRect1.Top + (textLines.Count - 2 - (plusHeight > 0 ? 1 : 0)) * (realFontHeight + 10) + (plusHeight > 0 ? plusHeight * realFontHeight + 10 : 0);

                Bitmap dayIcon = weatherData.DayIcon;
                Bitmap nightIcon = weatherData.NightIcon;
                // On a dark background the icons are inverted so they stay visible.
                if (this.BackColor.IsDarkColor())
                {
                    if (dayIcon != null) dayIcon = dayIcon.MakeInvertedImage();
                    if (nightIcon != null) nightIcon = nightIcon.MakeInvertedImage();
                }

                if (dayIcon != null)
                    e.Graphics.DrawImage(dayIcon, new Rectangle(imageX, imageY - 2, dayIcon.Width, dayIcon.Height), new Rectangle(0, 0, dayIcon.Width, dayIcon.Height), GraphicsUnit.Pixel);

                // The night icon sits one row (realFontHeight + 10) below the day row, while the
                // day icon is raised 2 pixels.
                if (nightIcon != null)
                    e.Graphics.DrawImage(nightIcon, new Rectangle(imageX, imageY + realFontHeight + 10, nightIcon.Width, nightIcon.Height), new Rectangle(0, 0, nightIcon.Width, nightIcon.Height), GraphicsUnit.Pixel);
            }
        }
    }
}
