using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Facebook.API;
using RenriVel.Accounts;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using TimeZoneInfo = RenriVel.TimeZone.TimeZoneInfo;

namespace RenriVel.SocialNrenralor.FacebookService
{
    public class FacebookAccount : ISocialNetworkAccount
    {
        private bool loaded;
        protected FacebookAccountConfiguration config;
        private FacebookAPI facebookAPI;
        private Credentials credentials;

        internal FacebookAccount(FacebookAccountConfiguration config)
        {
            this.config = config;
        }
        

        /// <summary>
        /// Gets the FacebookAPI.
        /// </summary>
        /// <value>The FacebookAPI.</value>
        public FacebookAPI FacebookAPI
        {
            get { return facebookAPI; }
        }

        #region ISocialNetworkAccount Members

        /// <summary>
        /// Gets the capabilities.
        /// </summary>
        /// <value>The capabilities.</value>
        public SocialNetworkCapabilities Capabilities
        {
            get { return RenriVel.SocialNrenralor.SocialNetworkCapabilities.ChangeStatus | RenriVel.SocialNrenralor.SocialNetworkCapabilities.UploadPhotos | SocialNetworkCapabilities.DownloadUserInfo; }
        }

        #endregion

        #region IStandaloneAccount Members

        /// <summary>
        /// Gets a value indicating whether this account can receive.
        /// </summary>
        /// <value><c>true</c> if this account can receive; otherwise, <c>false</c>.</value>
        public bool CanReceive
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this account can send.
        /// </summary>
        /// <value><c>true</c> if this account can send; otherwise, <c>false</c>.</value>
        public bool CanSend
        {
            get { return false; }
        }

        /// <summary>
        /// Receives this instance.
        /// </summary>
        public void Receive()
        {
            FacebookAPI api = FacebookAPI;

            Folder localFolder;
            if ((localFolder = Folder.GetFolder("Local Folders/Calendar/Facebook")) == null)
                localFolder = Folder.GetFolder("/Local Folders/Calendar").CreateFolder(new Folder(FolderType.Event, "Facebook"));

            

            Collection<string> facebookIds = api.GetEventIds();
            
            List<string> localIds = new List<string>();
            List<EventItem> itemsToRemove = new List<EventItem>();
            foreach (EventItem eventItem in localFolder.EventItems)
            {
                if (!facebookIds.Contains(eventItem.DataObject.UniqueId.ToString()))
                    itemsToRemove.Add(eventItem);
                else
                    localIds.Add(eventItem.DataObject.UniqueId.ToString());
            }

            localFolder.EventItems.RemoveRange(itemsToRemove);

            foreach (Facebook.Entity.FacebookEvent fbe in api.GetEvents())
            {
                if (!localIds.Contains(fbe.EventId))
                {
                    EventComposer ec = new EventComposer(null, null, DateTime.UtcNow, fbe.StartDate, TimeZoneInfo.Local.ConvertTimeToUtc(fbe.StartDate), TimeZoneInfo.Local, fbe.EndDate, TimeZoneInfo.Local.ConvertTimeToUtc(fbe.EndDate), TimeZoneInfo.Local, fbe.Name, fbe.Description, fbe.Location, null, null, null, fbe.Host, null, new ScheduleClass(StandardScheduleClass.Public), ScheduleTransparency.Opaque, new TimeSpan(-1), default(DateTime), DateTime.MinValue, DateTime.MinValue, TimeZoneInfo.Local, null);

                    EventItem ei = new EventItem(ec, fbe.EventId, string.Empty);
                    localFolder.EventItems.Add(ei);
                }
            }

        }

        /// <summary>
        /// Receives this instance asynchronously.
        /// </summary>
        public void ReceiveAsync()
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Handles the DoWork event of the worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Receive();
        }
        
        /// <summary>
        /// Sends this instance.
        /// </summary>
        public void Send()
        {

        }

        /// <summary>
        /// Sends this instance asynchronously.
        /// </summary>
        public void SendAsync()
        {
            
        }

        #endregion

        #region IAccount Members

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public IAccountConfiguration Configuration
        {
            get { return config; }
        }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        public void Load()
        {
            if (!loaded)
            {
                loaded = true;
                facebookAPI = new FacebookAPI();
                facebookAPI.ApplicationKey = "YOUR_FACEBOOK_APPLICATION_KEY";
                facebookAPI.Secret = config.Password;
                facebookAPI.AuthToken = config.AuthToken;
                facebookAPI.UserId = config.Username;
                facebookAPI.SessionKey = config.SessionKey;
                credentials = new Credentials(Configuration);
            }
        }

        /// <summary>
        /// Unloads this instance.
        /// </summary>
        public void Unload()
        {
            if (loaded)
            {
                loaded = false;
            }
        }

        /// <summary>
        /// Gets the readable type of the account.
        /// </summary>
        /// <value>The readable type of the account.</value>
        public string ReadableAccountType
        {
            get { return "Facebook"; }
        }

        /// <summary>
        /// Creates the options control.
        /// </summary>
        /// <returns>The options control.</returns>
        public OptionsControl CreateOptionsControl()
        {
            return new RenriVel.Accounts.OptionsControl();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FacebookAccount"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        public int Priority
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public event EventHandler<OnlineStatusEventArgs> OnlineChanged
        {
            add
            {
            }
            remove
            {
            }
        }
        private object onlineLock = new object();

        /// <summary>
        /// Goes online.
        /// </summary>
        public void GoOnline()
        {
        }

        /// <summary>
        /// Goes offline.
        /// </summary>
        public void GoOffline()
        {
        }

        #endregion
    }
}
