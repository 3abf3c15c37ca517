using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;


namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Balloon weather detail form.
	/// </summary>
	public class FormBalloonWeatherDetail : FormBalloonDetail
	{
		private bool hasSummary = false;

        /// <summary>
        /// Control designer members
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel_Logo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonWeatherDetail));
            this.panel_Logo = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel_Logo
            // 
            resources.ApplyResources(this.panel_Logo, "panel_Logo");
            this.panel_Logo.BackColor = System.Drawing.Color.Transparent;
            this.panel_Logo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panel_Logo.Name = "panel_Logo";
            // 
            // FormBalloonWeatherDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientPadding = new System.Windows.Forms.Padding(7);
            this.Controls.Add(this.panel_Logo);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Name = "FormBalloonWeatherDetail";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormBalloonWeatherDetail_MouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FormBalloonWeatherDetail_MouseClick);
            this.ResumeLayout(false);

        }

        #endregion

        #region Public methods

		/// <summary>
		/// Sets the event details.
		/// </summary>
		/// <param name="value">Value.</param>
        public override bool SetValue(object value)
        {
			if (Value == value)
			{
				return true;
			}

			base.SetValue(value);

			hasSummary = false;
			
			DayForecast val = value as DayForecast;

            if (val != null)
            {
				List<KeyValuePair<string, string>> details = new List<KeyValuePair<string, string>>();
				
				details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.WeatherDetailDate, val.Date.ToShortDateString()));
				details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.WeatherDetailSunrise, val.SunRise.ToShortTimeString()));
				details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.WeatherDetailSunset, val.SunSet.ToShortTimeString()));

                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "en" &&
                    !string.IsNullOrEmpty(val.ShortDayText))
                {
                    hasSummary = true;
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Summary, val.ShortDayText));
                }

                string format = val.Format == TemperatureFormat.Celsium ? "C" : "F";

                details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.WeatherDetailDay, 
                    string.Format("{0} °{1}", val.DayHigh, format)));
                details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.WeatherDetailNight,
                    string.Format("{0} °{1}", val.NightLow, format)));
               
				SetText(details, false);

				this.ClientSize = new Size(this.ClientSize.Width, 10 + this.panel_Logo.Height + 20 + 
					(10 + this.Font.Height) * details.Count);

                return true;
            }

            this.Text = string.Empty;
            return false;
        }

		/// <summary>
		/// Raises the paint event.
		/// </summary>
		/// <param name="e">Arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			e.Graphics.DrawImage(this.panel_Logo.BackgroundImage, this.panel_Logo.Bounds);

			// Draw weather icons
			DayForecast df = (DayForecast)Value;

			if (df == null)
			{
				return;
			}

			Size daySize = TextRenderer.MeasureText(string.Format("{0} °C", df.DayHigh), this.Font);
			Size nightSize = TextRenderer.MeasureText(string.Format("{0} °C", df.NightLow), this.Font);
			int dayLeft = this.textRect2.Left + Math.Max(daySize.Width, nightSize.Width) + 5;

			int summaryLines = 1;
		
			// Check summary text
			if (hasSummary)
			{
				DayForecast forecast = this.Value as DayForecast;
	
				if (forecast != null)
				{
					int width = TextRenderer.MeasureText(forecast.ShortDayText, this.Font).Width;

					summaryLines = (width / this.textRect2.Width) + 1;

					if (width == this.textRect2.Width)
					{
						summaryLines--;
					}
				}	
			}

			int yPos = this.textRect1.Top + (this.textLines.Count - 2) * (this.Font.Height + 10) + 
				(summaryLines - 1) * this.FontHeight;

			if (df.DayIcon != null)
			{
				e.Graphics.DrawImage(df.DayIcon, new Rectangle(dayLeft, yPos - 2, df.DayIcon.Width, df.DayIcon.Height),
					new Rectangle(0, 0, df.DayIcon.Width, df.DayIcon.Height), GraphicsUnit.Pixel);
			}

			if (df.NightIcon != null)
			{
				e.Graphics.DrawImage(df.NightIcon, new Rectangle(dayLeft, yPos + Font.Height + 8, df.NightIcon.Width, df.NightIcon.Height),
					new Rectangle(0, 0, df.NightIcon.Width, df.NightIcon.Height), GraphicsUnit.Pixel);
			}
		}

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the RenriVel.UI.Forms.FormBalloonWeatherDetail class.
		/// </summary>
        public FormBalloonWeatherDetail()
        {
            InitializeComponent();

            this.panel_Logo.Visible = false;
        }
		
		#endregion
		
		#region Eventy handlers

		private void FormBalloonWeatherDetail_MouseMove(object sender, MouseEventArgs e)
		{
			if (panel_Logo.Bounds.Contains(e.Location))
			{
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.Cursor = Cursors.Arrow;
			}
		}
		
		private void FormBalloonWeatherDetail_MouseClick(object sender, MouseEventArgs e)
		{
			if (this.panel_Logo.Bounds.Contains(e.Location))
			{
				try
				{
					Process.Start(string.Format("http://www.accuweather.com/world-forecast-hourly.asp?partner={0}&zipcode={1}",
						"YOUR_PARTNER_CODE", Program.Settings.GetValue("AccuWeatherLocationCode", string.Empty)));
				}
				catch (Exception)
				{
				}
			}
		}

		#endregion
	}
}
