using System;
using System.Collections.Generic;

using NSkype.Connector;

namespace NSkype 
{
    /// <summary>
    /// Skype API, through it you can control skype. The most part of all Skype objects
    /// depend on Skype connector, therefore they are invalid after connector detaching.
    /// Skype connector is a way how communicate with Skype application.
    /// </summary>
    public sealed class Skype : SkypeObject, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Skype"/> class.
        /// </summary>
        /// <param name="applicationName">application name; currently not used.</param>
        public Skype(string applicationName)
            : base(NSkype.Connector.Connector.Create())
        {
        }

        /// <summary>
        /// See <see cref="Connector"/>.
        /// </summary>
        public void Dispose()
        {
            // Every Chat, Call, User and SkypeClient this instance hands out holds this same
            // connector, so disposing it leaves all of them unusable.
            Connector.Dispose();
        }

        /// <summary>
        /// See <see cref="Connector"/>.
        /// </summary>
        public void Attach()
        {
            Connector.Attach();
        }

        /// <summary>
        /// See <see cref="Connector"/>.
        /// </summary>
        public void Detach()
        {
            Connector.Detach();
        }

        /// <summary>
        /// See <see cref="Connector"/>.
        /// </summary>
        public IntPtr ConnectorHandle
        {
            get { return Connector.Handle; }
        }

        /// <summary>
        /// Creates chat object for the specified user.
        /// </summary>
        /// <param name="userId">user identification</param>
        /// <exception cref="ArgumentNullException">userId is null</exception>
        /// <returns>
        /// Chat object.
        /// </returns>
        public Chat CreateChatWith(string userId)
        {
            if (userId == null) throw new ArgumentNullException("userId");

            try
            {
                string header = "CHAT ";
                string answer = Connector.ExecuteWithId("CHAT CREATE " + userId, header);
                CheckError(answer);
                // The id is the text between the header and " STATUS ": for "CHAT abc STATUS
                // DIALOG" the header is 5 chars and " STATUS " starts at 8, giving "abc". An
                // answer without " STATUS " makes the length negative and Substring throws
                // ArgumentOutOfRangeException.
                string chatId = answer.Substring(header.Length, answer.IndexOf(" STATUS ") - header.Length);
                return new Chat(Connector, chatId);
            }
            catch (ConnectorException e)
            {
                // Only ConnectorException is converted here; parsing errors and other exceptions
                // propagate unchanged.
                throw ConvertToSkypeException(e);
            }
        }

        /// <summary>
        /// Calls user with a user identification, which specified in 'userId' variable.
        /// </summary>
        /// <param name="userId">Current Skype User Identification</param>
        /// <exception cref="ArgumentNullException">userId is null</exception>
        /// <returns>
        /// Instance of Call object.
        /// </returns>
        public Call Call(string userId)
        {
            if (userId == null) throw new ArgumentNullException("userId");

            try
            {
                string header = "CALL ";
                string answer = Connector.ExecuteWithId("CALL " + userId, header);
                CheckError(answer);
                // Same cut as in CreateChatWith: "CALL 42 STATUS UNPLACED" yields "42".
                string callId = answer.Substring(header.Length, answer.IndexOf(" STATUS ") - header.Length);
                return new Call(Connector, callId);
            }
            catch (ConnectorException e)
            {
                throw ConvertToSkypeException(e);
            }
        }

        /// <summary>
        /// Gets current skype client.
        /// </summary>
        /// <returns>
        /// See <see cref="SkypeClient"/>.
        /// </returns>
        public SkypeClient Client
        {
            // Each read builds a new SkypeClient over the shared connector.
            get { return new SkypeClient(Connector); }
        }

        /// <summary>
        /// Gets a user by user Id.
        /// </summary>
        /// <param name="userId">user identification</param>
        /// <exception cref="ArgumentNullException">userId is null</exception>
        /// <returns>
        /// Instance of User.
        /// </returns>
        public User GetUser(string userId)
        {
            if(userId == null) throw new ArgumentNullException("userId");

            // The id is wrapped as given, and each call returns a distinct User instance.
            return new User(Connector, userId);
        }

        /// <summary>
        /// Gets all user's friends.
        /// </summary>
        /// <returns>List of users.</returns>
        public IEnumerable<User> Friends
        {
            get
            {
                return Search<User>(
                    "SEARCH FRIENDS", 
                    "USERS ",
                    (c, id) => new User(c, id));
            }
        }

        /// <summary>
        /// Gets all skype chats.
        /// </summary>
        /// <returns>List of chats</returns>
        public IEnumerable<Chat> Chats
        {
            get
            {
                return Search<Chat>(
                    "SEARCH CHATS", 
                    "CHATS ",
                    (c, id) => new Chat(c, id));
            }
        }

        /// <summary>
        /// See <see cref="Connector"/>.
        /// </summary>
        public event EventHandler<StatusEventArgs> ConnectorStatusChanged
        {
            add
            {
                // The connector is hooked only when the first handler arrives and unhooked after
                // the last one leaves, so at most one subscription exists.
                if(connectorStatusChanged == null)
                    Connector.StatusChangedAsync += Connector_StatusChanged;
                connectorStatusChanged += value;
            }
            remove
            {
                connectorStatusChanged -= value;
                if(connectorStatusChanged == null)
                    Connector.StatusChangedAsync -= Connector_StatusChanged;
            }
        }

        void Connector_StatusChanged(object sender, StatusEventArgs e)
        {
            // Handlers receive this Skype instance as sender, not the connector.
            if (connectorStatusChanged != null)
                connectorStatusChanged(this, e);
        }

        private event EventHandler<StatusEventArgs> connectorStatusChanged;

        /// <summary>
        /// Occurs when any of users' online status is changed.
        /// </summary>
        public event EventHandler<OnlineStatusEventArgs> OnlineStatusChanged
        {
            add
            {
                // Online status and mood share one connector handler, so it is hooked only while
                // both lists are empty and unhooked only once both are empty again. Changing one
                // check without the other would double-hook or drop the other event.
                if (onlineStatusChanged == null && userMoodChanged == null)
                    Connector.MessageReceivedAsync += Connector_PropertyChanged_MessageReceived;
                onlineStatusChanged += value;
            }
            remove
            {
                onlineStatusChanged -= value;
                // Must test both lists; the mood event may still need the shared handler.
                if(onlineStatusChanged == null && userMoodChanged == null)
                    Connector.MessageReceivedAsync -= Connector_PropertyChanged_MessageReceived;
            }
        }

        private event EventHandler<OnlineStatusEventArgs> onlineStatusChanged;

        /// <summary>
        /// Occurs when any of users' mood is changed.
        /// </summary>
        public event EventHandler<UserMoodEventArgs> UserMoodChanged
        {
            add
            {
                if (onlineStatusChanged == null && userMoodChanged == null)
                    Connector.MessageReceivedAsync += Connector_PropertyChanged_MessageReceived;
                userMoodChanged += value;
            }
            remove
            {
                userMoodChanged -= value;
                if (onlineStatusChanged == null && userMoodChanged == null)
                    Connector.MessageReceivedAsync -= Connector_PropertyChanged_MessageReceived;
            }
        }

        private event EventHandler<UserMoodEventArgs> userMoodChanged;

        public void Connector_PropertyChanged_MessageReceived(object sender, MessageEventArgs e)
        {
            // Only "USER <handle> <property> <value>" notifications are handled here.
            if (!e.Message.StartsWith("USER ")) return;

            // The limit of 4 keeps spaces inside the value: "USER bob MOOD_TEXT gone fishing"
            // gives "bob", "MOOD_TEXT" and "gone fishing".
            string[] part = e.Message.Split(new[] { ' ' }, 4);
            // A message without a value part, such as "USER bob MOOD_TEXT", is ignored; a trailing
            // space still yields an empty fourth part.
            if (part.Length != 4) return;

            string userHandle = part[1];
            string propertyName = part[2];
            string ps = part[3];
            if (propertyName == "ONLINESTATUS")
            {
                // Properties other than ONLINESTATUS and MOOD_TEXT are dropped, and each event
                // carries a new User object.
                if (onlineStatusChanged != null)
                    onlineStatusChanged(this, new OnlineStatusEventArgs(new User(Connector, userHandle), 
                        ParseStatus(ps)));
            }
            else if (propertyName == "MOOD_TEXT" && userMoodChanged != null)
            {
                // The mood text is passed as received and may be empty.
                userMoodChanged(this, new UserMoodEventArgs(new User(Connector, userHandle), ps));
            }
        }

        /// <summary>
        /// Gets connection status.
        /// </summary>
        /// <returns>
        /// See <see cref="ConnectionStatus"/>
        /// </returns>
        public ConnectionStatus ConnectionStatus
        {
            get { return ParseEnum(GetProperty("CONNSTATUS"), ConnectionStatus.Offline); }
        }

        /// <summary>
        /// Occurs when connection status is changed.
        /// </summary>
        public event EventHandler<ConnectionStatusEventArgs> ConnectionStatusChanged
        {
            add
            {
                if (connectionStatusChanged == null)
                    Connector.MessageReceivedAsync += Connector_ConnectionStatus_MessageReceived;
                connectionStatusChanged += value;
            }
            remove
            {
                connectionStatusChanged -= value;
                if (connectionStatusChanged == null)
                    Connector.MessageReceivedAsync -= Connector_ConnectionStatus_MessageReceived;
            }
        }

        public void Connector_ConnectionStatus_MessageReceived(object sender, MessageEventArgs e)
        {
            if (e.Message.StartsWith("CONNSTATUS ") && 
                connectionStatusChanged != null)
            {
                // 11 is the length of "CONNSTATUS ", so "CONNSTATUS ONLINE" yields "ONLINE".
                connectionStatusChanged(this, new ConnectionStatusEventArgs(ParseEnum(e.Message.Substring(11),
                    ConnectionStatus.Offline)));
            }
        }

        private event EventHandler<ConnectionStatusEventArgs> connectionStatusChanged;
    }
}
