using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Storage.Application.Event;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Balloon event details form.
	/// </summary>
	public class FormBalloonEventDetail : BalloonForms.FormBalloonTextDetail
	{
        /// <summary>
        /// Control designer members
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonEventDetail));
            this.SuspendLayout();
            // 
            // FormBalloonEventDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientPadding = new System.Windows.Forms.Padding(7);
            this.Name = "FormBalloonEventDetail";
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
            base.SetValue(value);

            EventItem val = value as EventItem;

            if (val != null)
            {
                List<KeyValuePair<string, string>> details = new List<KeyValuePair<string, string>>();
                if (!string.IsNullOrEmpty(val.Summary))
                {
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Summary, val.Summary));
                }

                if (!string.IsNullOrEmpty(val.Location))
                {
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Location, val.Location));
                }

                if (!val.IsAllDay())
                {
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeFrom, string.Format("{0} {1}", val.StartLocal.ToShortDateString(), val.StartLocal.ToShortTimeString())));
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeTo, string.Format("{0} {1}", val.EndLocal.ToShortDateString(), val.EndLocal.ToShortTimeString())));
                }
                else
                {
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeFrom, val.StartLocal.ToShortDateString()));
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeTo, val.EndLocal.ToShortDateString()));
                }

                if (!string.IsNullOrEmpty(val.Description))
                {
                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Description, val.Description));
                }

                if (val.Attendees != null && val.Attendees.Count > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    bool first = true;
                    foreach (var attendant in val.Attendees)
                    {
                        if (!first)
                        {
                            sb.Append(", ");
                        }
                        if (!string.IsNullOrEmpty(attendant.DisplayName))
                        {
                            sb.Append(attendant.DisplayName);
                        }
                        else if (attendant.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sb.Append(attendant.AttendeeAddress.OriginalString.Substring("mailto:".Length));
                        }
                        else
                        {
                            sb.Append(attendant.AttendeeAddress.OriginalString);
                        }
                        first = false;
                    }

                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Attendees, sb.ToString()));
                }

                if (val.Attachments != null && val.Attachments.Count > 0)
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    bool first = true;
                    foreach (var attendant in val.Attachments)
                    {
                        if (!first)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(attendant.Filename);
                        first = false;
                    }

                    details.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Attachments, sb.ToString()));

                }

                if (details.Count == 0)
                {
                    return false;
                }

                SetText(details, true);

                return true;
            }

            this.Text = string.Empty;
            return false;
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the RenriVel.UI.Forms.FormBalloonEventDetail class.
        /// </summary>
        public FormBalloonEventDetail()
        {
            InitializeComponent();
        }

        #endregion
    }
}
