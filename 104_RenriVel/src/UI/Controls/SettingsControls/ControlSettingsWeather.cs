/*
 * A settings page for weather. LoadSettings fills the controls with the temperature unit, the
 * stored location and the enable flag, and SaveSettingsInternal writes all three back. A location
 * picked in the dialog stays in a field until saving, so saving without picking one leaves the
 * stored location as it was. The provider logo is refreshed on load and on every theme change,
 * using a white image set for dark themes and a black one otherwise. GetAllowedControls maps each
 * setting key to the controls that edit it.
 */
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsWeather : ControlSettingsBase
    {
        /// <summary>
        /// The location shown in the text box. It stays null when none is stored and none is
        /// picked, and then saving skips the location.
        /// </summary>
        private Weather.Objects.CityDto weatherLocation;

        private System.ComponentModel.IContainer components;
        private Common.UI.Controls.LabelEx label_Weather_Info;
        private Common.UI.Controls.SeparatorBox group_Weather_Weather;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_Weather_EnableWeather;
        private Common.UI.Controls.LabelEx label_Weather_PoweredBy;
        private Common.UI.Controls.PictureBoxEx picture_Weather_Logo;
        private Common.UI.Controls.ControlButtons.ControlRadioButton radio_Weather_Fahrenheit;
        private Common.UI.Controls.ControlButtons.ControlRadioButton radio_Weather_Celsius;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_Weather_Location;
        private Common.UI.Controls.LabelEx label_Weather_Location;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_Weather_Location;
        private Common.UI.Controls.ControlButton button_Weather_ChangeLocation;

        public ControlSettingsWeather()
        {
            InitializeComponent();

            // Dispose removes this handler again, so the ThemeManager instance does not keep a
            // reference to a disposed control.
            if (!UIUtils.DesignMode)
            {
                ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.UpdateImages();
        }

        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            this.UpdateImages();
        }

        private void UpdateImages()
        {
            var img = ThemeManager.Instance.GetActiveTheme(this).IsDarkTheme ? MultiResImageResources.AccuWeatherWhite : MultiResImageResources.AccuWeatherBlack;

            // Picks the available size whose height is closest to 15. For heights 12, 16 and 24
            // the distances are 3, 1 and 9, so 16 wins. On a tie the earlier size is kept, and an
            // image with no sizes makes First throw.
            picture_Weather_Logo.ImageListDefaultSize = img.GetAvailableSizes(false).OrderBy(s => Math.Abs(s.Height - 15)).First();
            picture_Weather_Logo.ImageList = img;
        }

        public override void LoadSettings()
        {
            // With no stored preference, the default unit follows whether the current region uses
            // the metric system.
            if (!Program.Settings.TryGetUseCelsiusWeatherFormat(out bool celsiusFormat))
            {
                celsiusFormat = RegionInfo.CurrentRegion.IsMetric;
            }

            // Both radios are set explicitly, so exactly one of them is checked after loading.
            radio_Weather_Celsius.Checked = celsiusFormat;
            radio_Weather_Fahrenheit.Checked = !celsiusFormat;

            this.weatherLocation = Program.WeatherProvider.GetStoredWeatherLocation();
            if (this.weatherLocation != null)
            {
                // Shows "Name (Area)". A null administrative area gives "Name ()".
                this.text_Weather_Location.Text = $"{this.weatherLocation.Name} ({this.weatherLocation.AdministrativeArea?.Name ?? string.Empty})";
            }

            this.check_Weather_EnableWeather.Checked = Program.Settings.GetEnableWeather(true);
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.SetUseCelsiusWeatherFormat(radio_Weather_Celsius.Checked);
            if (this.weatherLocation != null)
            {
                Program.WeatherProvider.StoreWeatherLocation(this.weatherLocation);
            }

            Program.Settings.SetEnableWeather(this.check_Weather_EnableWeather.Checked);
        }

        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            // All three location keys map to the same text box and button, because one picked city
            // covers them together.
            return new Dictionary<string, Control[]>
            {
                { "AccuWeatherLocationCity", new Control[] { this.text_Weather_Location, this.button_Weather_ChangeLocation } },
                { "AccuWeatherLocationCode", new Control[] { this.text_Weather_Location, this.button_Weather_ChangeLocation } },
                { "AccuWeatherLocationState", new Control[] { this.text_Weather_Location, this.button_Weather_ChangeLocation } },
                { "EnableWeather", new Control[] { this.check_Weather_EnableWeather } },
                { "UseCelsiusWeatherFormat", new Control[] { this.radio_Weather_Fahrenheit, this.radio_Weather_Celsius } },
            };
        }

        private void button_Calendar_ChangeLocation_Click(object sender, EventArgs e)
        {
            using (var frm = new Forms.FormChangeLocation())
            {
                // Only OK replaces the location. Cancelling keeps the previous choice and its
                // text.
                if(frm.ShowDialog(this) == DialogResult.OK)
                {
                    this.weatherLocation = frm.SelectedCity;

                    this.text_Weather_Location.Text = $"{this.weatherLocation.Name} ({this.weatherLocation.AdministrativeArea?.Name ?? string.Empty})";
                }
            }
        }
        
        private void picture_Weather_Logo_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from opening the page is swallowed, so a failed launch leaves the
                // settings page usable.
                UIUtils.OpenUrl("http://www.accuweather.com");
            }   
            catch(Exception)
            {
                // Ignore
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Flow breaks put the enable checkbox, the location row, the unit radios and the logo on
        /// separate lines. The text box is read-only, so the location changes only through the
        /// button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsWeather));
            this.label_Weather_Info = new RenriVel.Common.UI.Controls.LabelEx();
            this.group_Weather_Weather = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanel_Weather_Location = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.check_Weather_EnableWeather = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.label_Weather_Location = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_Weather_Location = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.button_Weather_ChangeLocation = new RenriVel.Common.UI.Controls.ControlButton();
            this.radio_Weather_Celsius = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_Weather_Fahrenheit = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.label_Weather_PoweredBy = new RenriVel.Common.UI.Controls.LabelEx();
            this.picture_Weather_Logo = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.group_Weather_Weather.SuspendLayout();
            this.flowLayoutPanel_Weather_Location.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Weather_Info
            // 
            resources.ApplyResources(this.label_Weather_Info, "label_Weather_Info");
            this.label_Weather_Info.Name = "label_Weather_Info";
            // 
            // group_Weather_Weather
            // 
            this.group_Weather_Weather.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBoxStyle;
            this.group_Weather_Weather.Controls.Add(this.flowLayoutPanel_Weather_Location);
            resources.ApplyResources(this.group_Weather_Weather, "group_Weather_Weather");
            this.group_Weather_Weather.Name = "group_Weather_Weather";
            // 
            // flowLayoutPanel_Weather_Location
            // 
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.check_Weather_EnableWeather);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.label_Weather_Location);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.text_Weather_Location);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.button_Weather_ChangeLocation);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.radio_Weather_Celsius);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.radio_Weather_Fahrenheit);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.label_Weather_PoweredBy);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.picture_Weather_Logo);
            this.flowLayoutPanel_Weather_Location.Controls.Add(this.label_Weather_Info);
            resources.ApplyResources(this.flowLayoutPanel_Weather_Location, "flowLayoutPanel_Weather_Location");
            this.flowLayoutPanel_Weather_Location.Name = "flowLayoutPanel_Weather_Location";
            this.flowLayoutPanel_Weather_Location.SetFlowBreak(this.check_Weather_EnableWeather, true);
            // 
            // check_Weather_EnableWeather
            // 
            resources.ApplyResources(this.check_Weather_EnableWeather, "check_Weather_EnableWeather");
            this.check_Weather_EnableWeather.Name = "check_Weather_EnableWeather";
            // 
            // label_Weather_Location
            // 
            resources.ApplyResources(this.label_Weather_Location, "label_Weather_Location");
            this.label_Weather_Location.Name = "label_Weather_Location";
            // 
            // text_Weather_Location
            // 
            resources.ApplyResources(this.text_Weather_Location, "text_Weather_Location");
            this.text_Weather_Location.Name = "text_Weather_Location";
            this.text_Weather_Location.ReadOnly = true;
            // 
            // button_Weather_ChangeLocation
            // 
            resources.ApplyResources(this.button_Weather_ChangeLocation, "button_Weather_ChangeLocation");
            this.flowLayoutPanel_Weather_Location.SetFlowBreak(this.button_Weather_ChangeLocation, true);
            this.button_Weather_ChangeLocation.Name = "button_Weather_ChangeLocation";
            this.button_Weather_ChangeLocation.Click += new System.EventHandler(this.button_Calendar_ChangeLocation_Click);
            // 
            // radio_Weather_Celsius
            // 
            resources.ApplyResources(this.radio_Weather_Celsius, "radio_Weather_Celsius");
            this.radio_Weather_Celsius.Name = "radio_Weather_Celsius";
            // 
            // radio_Weather_Fahrenheit
            // 
            resources.ApplyResources(this.radio_Weather_Fahrenheit, "radio_Weather_Fahrenheit");
            this.flowLayoutPanel_Weather_Location.SetFlowBreak(this.radio_Weather_Fahrenheit, true);
            this.radio_Weather_Fahrenheit.Name = "radio_Weather_Fahrenheit";
            // 
            // label_Weather_PoweredBy
            // 
            resources.ApplyResources(this.label_Weather_PoweredBy, "label_Weather_PoweredBy");
            this.label_Weather_PoweredBy.Name = "label_Weather_PoweredBy";
            // 
            // picture_Weather_Logo
            // 
            this.flowLayoutPanel_Weather_Location.SetFlowBreak(this.picture_Weather_Logo, true);
            resources.ApplyResources(this.picture_Weather_Logo, "picture_Weather_Logo");
            this.picture_Weather_Logo.Name = "picture_Weather_Logo";
            this.picture_Weather_Logo.TabStop = false;
            this.picture_Weather_Logo.Click += new System.EventHandler(this.picture_Weather_Logo_Click);
            // 
            // ControlSettingsWeather
            // 
            this.Controls.Add(this.group_Weather_Weather);
            this.Name = "ControlSettingsWeather";
            resources.ApplyResources(this, "$this");
            this.group_Weather_Weather.ResumeLayout(false);
            this.flowLayoutPanel_Weather_Location.ResumeLayout(false);
            this.flowLayoutPanel_Weather_Location.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
