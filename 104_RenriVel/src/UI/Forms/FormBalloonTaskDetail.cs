using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Text;
using RenriVel.Storage.Application.Task;
using RenriVel.Schedule.Attendee;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Balloon window showing the details of a task.
    /// </summary>
    public class FormBalloonTaskDetail : BalloonForms.FormBalloonTextDetail
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormBalloonTaskDetail"/> class.
        /// </summary>
        public FormBalloonTaskDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases all unmanaged resources and performs other cleanup operations before the <see cref="T:BaseForm"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">True to cleanup managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    //
                    // Dispose the all managed components :-)
                    //
                    components.Dispose();
                } 
            }

            // Called to dispose resouces from the base class.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonTaskDetail));
            this.SuspendLayout();
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientPadding = new System.Windows.Forms.Padding(7);
            this.Name = "FormBalloonTaskDetail";
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set the value of the form.
        /// </summary>
        /// <param name="value">Value of the form inside an object</param>
        /// <returns>True if setting was successfull othervise false</returns>
        public override bool SetValue(object value)
        {
            // A null or non-task value clears the text and returns false.
            TaskItem ti = value as TaskItem;            
            if (ti != null)
            {
                // Rows appear in the order they are added: summary, location, start, end,
                // description, attendees, attachments.
                List<KeyValuePair<string, string>> data = new List<KeyValuePair<string, string>>();

                if (!String.IsNullOrEmpty(ti.Summary))
                {
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Summary, ti.Summary));
                }
                if (!String.IsNullOrEmpty(ti.Location))
                {
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Location, ti.Location));
                }
                // DateTime.MinValue marks an unset start, so that row is left out rather than
                // showing 01/01/0001.
                if (DateTime.MinValue != ti.StartLocal)
                {
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeFrom, String.Format("{0} {1}", ti.StartLocal.ToShortDateString(), ti.StartLocal.ToShortTimeString())));
                }
                // An unset end is skipped the same way, so a task can show a start without an end.
                if (DateTime.MinValue != ti.EndLocal)
                {
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.TimeTo, String.Format("{0} {1}", ti.EndLocal.ToShortDateString(), ti.EndLocal.ToShortTimeString())));
                }                                                
                if (!String.IsNullOrEmpty(ti.Description))
                {
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Description, ti.Description));
                }

                // The list is joined with ", ", and the separator is added before every entry
                // except the first.
                if (ti.Attendees != null && ti.Attendees.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    bool first = true;
                    foreach (IAttendee a in ti.Attendees)
                    {
                        if (!first)
                            sb.Append(", ");

                        if (!String.IsNullOrEmpty(a.DisplayName))
                            sb.Append(a.DisplayName);
                        else if (a.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
                            sb.Append(a.AttendeeAddress.OriginalString.Substring(7));
                        else
                            sb.Append(a.AttendeeAddress.OriginalString);

                        first = false;
                    }
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Attendees, sb.ToString()));
                }

                // Attachments are listed by file name only, joined the same way as attendees.
                if(ti.Attachments != null && ti.Attachments.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    bool first = true;
                    foreach(RenriVel.Attachments.IAttachment att in ti.Attachments)
                    {
                        if(!first)
                            sb.Append(", ");

                        sb.Append(att.Filename);

                        first = false;
                    }
                    data.Add(new KeyValuePair<string, string>(RenriVel.Resources.UI.Forms.Attachments, sb.ToString()));
                }

                // A task with every field empty returns false but, unlike the non-task path,
                // leaves the current text untouched.
                if (data.Count == 0)
                    return false;

                SetText(data, true);
                return true;
            }
            Text = string.Empty;
            return false;
        }
    }
}
