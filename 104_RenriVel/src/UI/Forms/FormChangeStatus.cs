/*
 * A form tied to one WebService, which the constructor stores. For Facebook, the constructor fills
 * the read-only current-status box from each local Facebook account's user info. The Post button
 * dispatches on the stored service. A second button syncs each Facebook account's events into a
 * calendar folder. It removes stored items whose ids the service no longer lists and adds events
 * that are not yet stored. All work iterates AccountManager's local accounts and acts only on
 * those that are FacebookAccount instances.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Resources.UI;
using RenriVel.SocialNrenralor.FacebookService;
using RenriVel.Schedule.Event;
using RenriVel.Schedule;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application;
using System.Collections.Generic;

using System.Collections.ObjectModel;

#endregion

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Form to post a status message to Facebook or Twitter.
    /// </summary>
    public class FormChangeStatus : Form
    {
        #region enum WebService

        /// <summary>
        /// Webservices that support this form.
        /// </summary>
        public enum WebService
        {
            /// <summary>
            /// Facebook web service.
            /// </summary>
            Facebook,
            /// <summary>
            /// Twitter web service.
            /// </summary>
            Twitter
        }

        #endregion

        #region Private member variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textNewStatus;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.TextBox textCurrentStatus;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Set once in the constructor and read by buttonSend_Click to pick the posting path.
        /// </summary>
        private WebService service;

        #endregion

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal; the base class is disposed
            // in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        #region Initialization

        /// <summary>
        /// Builds the layout and wires Post to buttonSend_Click, button1 to button1_Click and Load
        /// to FormChangeStatus_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textNewStatus = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.textCurrentStatus = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "New Status";
            // 
            // textNewStatus
            // 
            this.textNewStatus.Location = new System.Drawing.Point(12, 98);
            this.textNewStatus.Multiline = true;
            this.textNewStatus.Name = "textNewStatus";
            this.textNewStatus.Size = new System.Drawing.Size(321, 80);
            this.textNewStatus.TabIndex = 1;
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(258, 187);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(75, 23);
            this.buttonSend.TabIndex = 2;
            this.buttonSend.Text = "Post";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // textCurrentStatus
            // 
            this.textCurrentStatus.Location = new System.Drawing.Point(12, 27);
            this.textCurrentStatus.Multiline = true;
            this.textCurrentStatus.Name = "textCurrentStatus";
            this.textCurrentStatus.ReadOnly = true;
            this.textCurrentStatus.Size = new System.Drawing.Size(321, 45);
            this.textCurrentStatus.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Current Status";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(129, 185);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 5;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormChangeStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 222);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textCurrentStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.textNewStatus);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "FormChangeStatus";
            this.ShowIcon = false;
            this.Text = "Change Facebook Status";
            this.Load += new System.EventHandler(this.FormChangeStatus_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void buttonSend_Click(object sender, EventArgs e)
        {
            switch (service)
            {
                case WebService.Facebook:
                    sendFacebookStatus();
                    break;
                case WebService.Twitter:
                    sendTwitterStatus();
                    break;
            }
        }

        private void sendTwitterStatus()
        {

        }

        /// <summary>
        /// Posts the new-status text through the first FacebookAccount found.
        /// </summary>
        private void sendFacebookStatus()
        {
            try
            {
                foreach (IAccount account in AccountManager.Instance.LocalAccounts)
                {
                    if (account is FacebookAccount)
                    {
                        ((FacebookAccount)account).FacebookAPI.SetStatus(this.textNewStatus.Text);
                        // Stops after one account, so with several Facebook accounts only the
                        // first in enumeration order is updated.
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Initialize an instance of <see cref="FormChangeStatus"/>.
        /// </summary>
        public FormChangeStatus(WebService service)
        {
            // Must run first, because the text boxes assigned below are created here.
            InitializeComponent();

            this.service = service;
            Facebook.Entity.Status status;
            switch (service)
            {
                case WebService.Facebook:
                    // There is no break here, so each Facebook account overwrites the box and the
                    // last one enumerated wins.
                    foreach (IAccount account in AccountManager.Instance.LocalAccounts)
                    {
                        if (account is FacebookAccount)
                        {
                            status = ((FacebookAccount)account).FacebookAPI.GetUserInfo().Status;
                            // A blank or whitespace-only message is replaced by the NoStatus
                            // resource text, giving "time - NoStatus text".
                            if (status.Message.Trim() == string.Empty)
                            {
                                this.textCurrentStatus.Text = string.Format("{0} - {1}",
                                    status.Time.ToString(),
                                    RenriVel.Resources.UI.Controls_base.NoStatus);
                            }
                            else
                            {
                                this.textCurrentStatus.Text = string.Format("{0} - {1}",
                                    status.Time.ToString(),
                                    status.Message);
                            }
                        }
                    }
                    // For Twitter the current-status box is left empty.
                    break;
            }
        }

        #endregion

        private void FormChangeStatus_Load(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            FacebookAPI facebookApi;
            Folder folder;
            Collection<string> eventIds;
            List<string> idsToArchive;
            List<EventItem> eventsToDelete;
            EventComposer eventComposer;
            EventItem newEventItem;

            foreach (IAccount account in AccountManager.Instance.LocalAccounts)
            {
                if (account is FacebookAccount)
                {
                    // Each Facebook account is synced into the same folder.
                    facebookApi = ((FacebookAccount)account).FacebookAPI;

                    //Get folder at path.
                    folder = Folder.GetFolder("Local Folders/Calendar/Facebook");
                    // When the path lookup gives null, a Facebook event folder is created under
                    // the Calendar folder.
                    if (folder == null)
                    {
                        folder = Folder.GetFolder("/Local Folders/Calendar").CreateFolder(
                            new Folder(FolderType.Event, "Facebook"));
                    }

                    // Ids come back as strings, so stored UniqueIds are compared through ToString.
                    eventIds = facebookApi.GetEventIds();
                    idsToArchive = new List<string>();
                    eventsToDelete = new List<EventItem>();
                    // Partitions stored items. With service ids {A,B} and stored {B,C}, C is
                    // deleted, B is remembered, and A is added below.
                    foreach (EventItem eventItem in folder.EventItems)
                    {
                        if (!eventIds.Contains(eventItem.DataObject.UniqueId.ToString()))
                        {
                            eventsToDelete.Add(eventItem);
                        }
                        else
                        {
                            idsToArchive.Add(eventItem.DataObject.UniqueId.ToString());
                        }
                    }

                    // Items are collected first and removed in one call, so the collection is not
                    // changed while it is being enumerated.
                    folder.EventItems.RemoveRange(eventsToDelete);

                    foreach (FacebookEvent facebookEvent in facebookApi.GetEvents())
                    {
                        // Skips events that are already stored.
                        if (!idsToArchive.Contains(facebookEvent.EventId))
                        {
                            // Start and end are taken as local times and converted to UTC with the
                            // local zone; the creation time is the current UTC time, the class is
                            // Public and the transparency Opaque.
                            eventComposer = new EventComposer(
                                null,
                                null,
                                DateTime.UtcNow,
                                facebookEvent.StartDate,
                                RenriVel.TimeZone.TimeZoneInfo.Local.ConvertTimeToUtc(facebookEvent.StartDate),
                                RenriVel.TimeZone.TimeZoneInfo.Local,
                                facebookEvent.EndDate,
                                RenriVel.TimeZone.TimeZoneInfo.Local.ConvertTimeToUtc(facebookEvent.EndDate),
                                RenriVel.TimeZone.TimeZoneInfo.Local,
                                facebookEvent.Name,
                                facebookEvent.Description,
                                facebookEvent.Location,
                                null,
                                null,
                                null,
                                facebookEvent.Host,
                                null,
                                new ScheduleClass(StandardScheduleClass.Public),
                                ScheduleTransparency.Opaque,
                                new TimeSpan(-1L),
                                default(DateTime),
                                DateTime.MinValue,
                                DateTime.MinValue,
                                RenriVel.TimeZone.TimeZoneInfo.Local,
                                null);

                            // The service's event id is passed to the new item along with the
                            // composer.
                            newEventItem = new EventItem(eventComposer, facebookEvent.EventId, string.Empty);
                            folder.EventItems.Add(newEventItem);
                        }
                    }
                }
            }
        }
    }
}
