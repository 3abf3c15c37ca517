/*
 * Keeps one pooled IMAP connection for an account: it opens and authenticates the session, tracks
 * which mailbox is selected, and keeps the link alive between uses. Reconnect runs the connect,
 * CAPABILITY, optional STARTTLS, ID, authentication, compression, NAMESPACE and ENABLE steps, then
 * reselects the folder that was active. Callers bracket work with Acquire and Release, and while
 * only an idle holder remains, two one-shot timers send IDLE or NOOP. Notifications, completions
 * and disconnects from the underlying Connection are relayed to the account's synchronizer and to
 * subscribers of CommandCompleted and Disconnected. Connect must run first, because it wires the
 * handlers through which capabilities and namespaces arrive.
 */
namespace RenriVel.Protocols.Imap
{
  using System;
  using System.Net.Sockets;
  using System.Threading;

  using Storage;
  using Storage.Application;
  using RenriVel.Imap.Base;
  using Sasl;
  using Accounts;
  using Resources;

  /// <summary>
  /// The usage count and the idle flag together form the holder count returned by Acquire and
  /// Release; the timers are disposed only once the entry is dead and that count is zero.
  /// </summary>
  internal class ConnectionPoolEntry
  {
    private Connection connection;
    private ImapAccount account;
    private Synchronizer synchronizer;
    /// <summary>
    /// The mailbox selected on the server, or null when none is; Reconnect reselects it on a fresh
    /// session.
    /// </summary>
    private Folder activeFolder;
    /// <summary>
    /// One-shot timer that enters IDLE 3 seconds after being armed, if the entry is then held only
    /// for idling.
    /// </summary>
    private Timer idleTimer;
    /// <summary>
    /// One-shot timer that fires after HeartbeatInterval and refreshes the link with IDLE or NOOP.
    /// </summary>
    private Timer noopTimer;
    /// <summary>
    /// Set on disconnect, close or failed reconnect, and read from timer threads.
    /// </summary>
    private volatile bool isDead;
    private bool connected;
    /// <summary>
    /// Number of Acquire(false) calls not yet matched by Release(false).
    /// </summary>
    private int usageCount;
    private bool isIdle;
    private bool gotCapabilities;
    /// <summary>
    /// Filled from CAPABILITY notifications; while it is null, Capabilities returns
    /// ImapCapabilities.Empty.
    /// </summary>
    private ImapCapabilities capabilities;
    /// <summary>
    /// Zero means no heartbeat, and the timers are then never armed.
    /// </summary>
    private TimeSpan heartbeatInterval;
    private ImapServerType serverType = ImapServerType.Other;

    internal ConnectionPoolEntry(ImapAccount account)
    {
      this.account = account;
      this.synchronizer = account.synchronizer;
      this.activeFolder = null;

      this.connection = new Connection();
      this.connection.SetLoggingStreamWriter(account.LoggingStream);

      // Both timers start disabled and are armed later by ResetTimers or Idle.
      this.idleTimer = new Timer(this.IdleTimeout, this, Timeout.Infinite, Timeout.Infinite);
      this.noopTimer = new Timer(this.NoopTimeout, this, Timeout.Infinite, Timeout.Infinite);

      // A host-name match sets the server type before any connection exists; Reconnect may
      // overwrite it from the greeting line.
      if (account.IMAPConfiguration.Host == "imap.secureserver.net")
        this.serverType = ImapServerType.GoDaddy;
    }

    /// <summary>
    /// Updates local state from a few untagged responses, then forwards every notification, handled
    /// or not, to the synchronizer with the currently active folder.
    /// </summary>
    private void Connection_Notification(object sender, NotificationEventArgs e)
    {
      string command = e.Notification.Keyword;

      switch (command)
      {
        case "ALERT":
          account.WorkerStatus.AddCustomLogEntry(Resources.Protocols.Imap_base.Alert, ((e.Notification as AlertNotification).Message));
          break;

        case "CAPABILITY":
          // The whole set is replaced, so the CAPABILITY sent after STARTTLS supersedes the
          // earlier one.
          this.capabilities = new ImapCapabilities((e.Notification as CapabilityNotification).Capabilities);
          this.gotCapabilities = true;
          break;

        case "NAMESPACE":
          var namespaceNotification = (e.Notification as NamespaceNotification);
          if (namespaceNotification.PersonalNamespaces.Count > 0)
            Interlocked.Exchange(ref this.account.personalNamespace, namespaceNotification.PersonalNamespaces[0]);
          break;

        case "ID":
          string serverName;
          // The server type changes only on an exact, case-sensitive match of the ID "name" value.
          if ((e.Notification as IdNotification).Ids.TryGetValue("name", out serverName))
          {
            if (serverName.Equals("Kerio Connect"))
              this.serverType = ImapServerType.Kerio;
            else if (serverName.Equals(@"imapgate"))
              this.serverType = ImapServerType.Yahoo;
            else if (serverName.Equals(@"Yandex Mail"))
              this.serverType = ImapServerType.Yandex;
          }
          break;
      }

      this.synchronizer.ImapNotification(this, this.activeFolder, e);
    }


    /// <summary>
    /// Marks the entry dead and stops both timers before reporting the active folder closed and
    /// raising Disconnected. IdleConnectionDied runs last, and only for an unexpected drop of an
    /// idling entry that still has a folder.
    /// </summary>
    private void Connection_Disconnected(object sender, DisconnectEventArgs e)
    {
      this.isDead = true;
      this.ResetTimers(true);

      if (this.activeFolder != null)
        this.synchronizer.AfterClose(this.activeFolder, false);

      if (this.Disconnected != null)
        this.Disconnected(this, e);

      if (!e.Deliberate && this.IsIdle && this.activeFolder != null)
        this.synchronizer.IdleConnectionDied(this, this.activeFolder);
    }

    /// <summary>
    /// Re-raises the completion with this entry as sender, which HearbeatInterval uses as its
    /// per-connection key.
    /// </summary>
    private void connection_CommandCompleted(object sender, CommandCompletedEventArgs e)
    {
      if (CommandCompleted != null)
        CommandCompleted(this, e);
    }

    public event EventHandler<CommandCompletedEventArgs> CommandCompleted;
    public event EventHandler<DisconnectEventArgs> Disconnected;

    /// <summary>
    /// False before any CAPABILITY response arrives, since the empty capability set is read then.
    /// </summary>
    public bool UseIdle
    {
      get
      {
        return this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Idle);
      }
    }

    public TimeSpan HeartbeatInterval
    {
      get
      {
        return this.heartbeatInterval;
      }

      // Only the first change away from zero arms the timers; later changes take effect when a
      // timer is next re-armed.
      set
      {
        TimeSpan interval = this.heartbeatInterval;

        this.heartbeatInterval = value;

        if (interval == default(TimeSpan))
          this.ResetTimers(false);
      }
    }

    /// <summary>
    /// With disable set, both timers stop. Otherwise, if a heartbeat is set, the idle timer fires
    /// once after 3000 ms when IDLE is supported, and the NOOP timer fires once after the interval,
    /// e.g. 600000 ms for 10 minutes. Disposed timers and out-of-range due times are ignored, so
    /// late calls throw nothing.
    /// </summary>
    private void ResetTimers(bool disable)
    {
      try
      {
        if (disable)
        {
          this.idleTimer.Change(Timeout.Infinite, Timeout.Infinite);
          this.noopTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }
        else if (this.heartbeatInterval != default(TimeSpan))
        {
          if (this.UseIdle)
            this.idleTimer.Change(3000, Timeout.Infinite);
          this.noopTimer.Change((long)this.heartbeatInterval.TotalMilliseconds, Timeout.Infinite);
        }
      }
      catch (ObjectDisposedException)
      {
      }
      catch (ArgumentOutOfRangeException)
      {
      }
    }

    /// <summary>
    /// Sends IDLE when it is supported and the entry is held for idling, otherwise NOOP, then
    /// re-arms the NOOP timer for the next heartbeat and cancels any pending idle tick.
    /// </summary>
    private void Idle()
    {
      try
      {
        if (this.UseIdle && this.IsIdle)
          this.connection.Idle();
        else
          this.connection.RunCommand(new Command("NOOP"));

        if (this.heartbeatInterval != default(TimeSpan))
          this.noopTimer.Change((long)this.heartbeatInterval.TotalMilliseconds, Timeout.Infinite);
        this.idleTimer.Change(Timeout.Infinite, Timeout.Infinite);
      }
      catch (ObjectDisposedException)
      {
      }
    }

    /// <summary>
    /// An idle acquire only sets the flag, and a normal acquire raises the usage count. The result
    /// counts normal holders plus one for the idle holder: two users plus an idle holder give 3.
    /// </summary>
    internal int Acquire(bool idle)
    {
      if (idle)
      {
        this.isIdle = true;
      }
      else
      {
        if (++this.usageCount == 0)
          ResetTimers(true);
      }

      return this.usageCount + (this.isIdle ? 1 : 0);
    }

    /// <summary>
    /// Releasing the last normal holder re-arms the heartbeat when the entry still idles on a live
    /// link with a selected folder, and releasing the idle holder stops the timers. Once the entry
    /// is dead and unheld, both timers are disposed.
    /// </summary>
    internal int Release(bool idle)
    {
      if (!idle)
      {
        if (--this.usageCount == 0 && this.isIdle && !this.isDead && this.activeFolder != null)
          ResetTimers(false);
      }
      else
      {
        this.isIdle = false;
        this.ResetTimers(true);
      }

      if (this.isDead && this.usageCount == 0 && !this.isIdle)
      {
        this.idleTimer.Dispose();
        this.noopTimer.Dispose();
      }

      return this.usageCount + (this.isIdle ? 1 : 0);
    }

    /// <summary>
    /// Stops the timers, closes the connection and marks the entry dead. The timers are disposed
    /// now only if nothing holds the entry; otherwise the last Release disposes them. Setting
    /// connected makes any later Connect return at once.
    /// </summary>
    public void Close()
    {
      this.ResetTimers(true);

      connected = true;
      this.connection.Close();

      this.isDead = true;
      if (this.usageCount == 0 && !this.isIdle)
      {
        this.idleTimer.Dispose();
        this.noopTimer.Dispose();
      }
    }

    /// <summary>
    /// Only the first call subscribes to the connection's events and runs Reconnect. Later calls
    /// return at once, even if that first attempt threw, because the flag is set beforehand.
    /// </summary>
    public void Connect(CancellationToken cancellationToken)
    {
      if (connected)
        return;
      connected = true;

      this.connection.Notification += this.Connection_Notification;
      this.connection.Disconnected += this.Connection_Disconnected;
      this.connection.CommandCompleted += this.connection_CommandCompleted;

      this.Reconnect(cancellationToken);
    }

    public void SelectFolder(Folder value)
    {
      this.SelectFolder(value, false);
    }

    /// <summary>
    /// Skips the SELECT when the folder is already active, unless forced. activeFolder is set
    /// before the command so that notifications raised by the SELECT carry the new folder; it is
    /// restored if the command fails.
    /// </summary>
    public void SelectFolder(Folder value, bool force)
    {
      var oldFolder = this.activeFolder;
      if (this.activeFolder == value && !force)
        return; // mailbox is already selected

      this.synchronizer.BeforeSelect(value);
      this.activeFolder = value;

      BasicResponse response;

      string path = Synchronizer.GetSelectPath(this.account, value);
      // CONDSTORE is requested when advertised, so the server reports modification sequences for
      // the mailbox.
      if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CondStore))
      {
        using (var command = new Command("SELECT", new FolderNameParameter(path), "(CONDSTORE)"))
          response = this.connection.RunCommand(command);
      }
      else
      {
        using (var command = new Command("SELECT", new FolderNameParameter(path)))
          response = this.connection.RunCommand(command);
      }

      // For one server type, a NONEXISTENT failure on a path under the inbox is retried once with
      // the other spelling of the prefix: "INBOX/Work" becomes "Inbox/Work", and any other casing,
      // such as "inbox/Work", becomes "INBOX/Work".
      if (this.ServerType == ImapServerType.Gimap && response.Status != "OK" && response.Message.StartsWith("[NONEXISTENT]") &&
        path.StartsWith(@"INBOX/", StringComparison.OrdinalIgnoreCase))
      {
        if (path.StartsWith(@"INBOX/", StringComparison.Ordinal))
          path = @"Inbox/" + path.Substring(6);
        else
          path = @"INBOX/" + path.Substring(6);

        using (var command = new Command("SELECT", new FolderNameParameter(path)))
          response = this.connection.RunCommand(command);
      }

      // A BYE means the server is closing the session and is raised as an abort when the account
      // is going offline, otherwise as a connection error; any other failure is a folder-open
      // error.
      if (response.Status != "OK")
      {
        this.activeFolder = oldFolder;

        if (response.Status == "BYE")
        {
          if (this.account.GoingOffline)
            throw new AbortedException("Going offline");

          throw new ConnectionException(this.account, "", response.Message);
        }

        throw new FolderOpenException(this.account, value.DisplayPath, response.Message);
      }

      // The old folder is reported closed, and the new one selected, only after the SELECT
      // succeeds.
      if (oldFolder != null)
        this.synchronizer.AfterClose(oldFolder, false);
      this.synchronizer.AfterSelect(this.activeFolder);

      // With no normal holders and an idle holder, the entry goes straight back to IDLE or NOOP on
      // the new folder.
      if (this.usageCount == 0 && this.isIdle)
        this.Idle();
    }

    /// <summary>
    /// Uses UNSELECT when offered; otherwise it reopens the mailbox read-only with EXAMINE and then
    /// sends CLOSE, which leaves without expunging, since CLOSE removes deleted messages only from
    /// a read-write mailbox. If any step is not OK, the folder stays active.
    /// </summary>
    public void CloseFolder()
    {
      if (this.activeFolder == null || this.isDead)
        return; // no mailbox is selected

      BasicResponse response;

      if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Unselect))
      {
        using (var command = new Command("UNSELECT"))
          response = this.connection.RunCommand(command);
      }
      else
      {
        string path = Synchronizer.GetSelectPath(this.account, this.activeFolder);

        using (var command = new Command("EXAMINE", new FolderNameParameter(path)))
          response = this.connection.RunCommand(command);

        if (response.Status == "OK")
        {
          using (var command = new Command("CLOSE"))
            response = this.connection.RunCommand(command);
        }
      }

      if (response.Status == "OK")
      {
        this.synchronizer.AfterClose(this.activeFolder, false);
        this.activeFolder = null;
      }
    }

    /// <summary>
    /// Runs on a thread-pool thread and acts only while the entry is held just for idling; the
    /// usage count is read with a volatile read.
    /// </summary>
    private void NoopTimeout(object state)
    {
      try
      {
        if (this.isIdle && Thread.VolatileRead(ref this.usageCount) == 0)
          this.Idle();
      }
      catch (ObjectDisposedException)
      {
      }
    }

    /// <summary>
    /// Makes the same check as NoopTimeout but goes straight to IDLE without re-arming the NOOP
    /// timer.
    /// </summary>
    private void IdleTimeout(object state)
    {
      if (this.isIdle && Thread.VolatileRead(ref this.usageCount) == 0)
        this.connection.Idle();
    }

    /// <summary>
    /// Opens a fresh session on the existing connection object and takes it to an authenticated
    /// state with the previous folder selected. Any failure closes the connection and marks the
    /// entry dead; AbortedException, ConnectionException and ObjectDisposedException pass through,
    /// and anything else is wrapped in ConnectionException.
    /// </summary>
    internal void Reconnect(CancellationToken cancellationToken)
    {
      // Without a stored password, the controller is asked for credentials first, and if it
      // declines, the account goes offline.
      if (!this.account.Credentials.PasswordIsSet &&
        !this.account.Controller.ReacquireCredentials(this.account.Credentials, this.account.Configuration.ProtocolName, string.Empty, cancellationToken))
      {
        this.account.ChangeOnlineStateAsync(false, OfflineReason.CredentialsNotSet);
        throw new AbortedException(Resources.Protocols.Imap_base.AuthenticationAborted2);
      }

      try
      {
        Command command;
        BasicResponse response;
        SaslMechanism mechanism;

        try
        {
          // TLS starts on connect only for Ssl; STARTTLS is negotiated after the first CAPABILITY.
          this.connection.Connect(this.account.IMAPConfiguration.Host, this.account.IMAPConfiguration.Port, this.account.IMAPConfiguration.SSL == TlsType.Ssl);
        }
        catch (SocketException ex)
        {
          this.account.ChangeOnlineStateAsync(false, OfflineReason.ConnectionFailed);
          throw new ConnectionException(account, Resources.Protocols.Imap_base.ConnectionFailed, ex);
        }

        this.gotCapabilities = false;

        if (!this.gotCapabilities)
        {
          // The capabilities arrive through Connection_Notification rather than in this response.
          // A BYE here means the server refused the session.
          using (command = new Command("CAPABILITY"))
          {
            response = this.connection.RunCommand(command);

            if (response.Status == "BYE")
            {
              if (this.account.GoingOffline)
                throw new AbortedException("Going offline");

              throw new ConnectionException(account, Resources.Protocols.Imap_base.ConnectionFailed, response.Message);
            }
          }
        }

        // A required STARTTLS that the server does not advertise stops the connection instead of
        // continuing in plain text.
        if (this.account.IMAPConfiguration.SSL == TlsType.StartTls &&
          !this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.StartTls))
        {
          throw new ConnectionException(this.account, Resources.Protocols.Imap_base.CanTStartSecuredCommunication);
        }

        // Any TLS mode other than No and Ssl upgrades when STARTTLS is offered. Afterwards the
        // capabilities are dropped and requested again, because the secured session may advertise
        // a different set.
        if ((this.account.IMAPConfiguration.SSL != TlsType.No && this.account.IMAPConfiguration.SSL != TlsType.Ssl) &&
          this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.StartTls))
        {
          response = this.connection.StartTls(this.account.IMAPConfiguration.Host);
          if (response.Status != "OK")
          {
            if (this.account.GoingOffline)
              throw new AbortedException("Going offline");

            throw new ConnectionException(this.account, Resources.Protocols.Imap_base.CanTStartSecuredCommunication2, response.Message);
          }

          this.capabilities = null;
          this.gotCapabilities = false;
          using (command = new Command("CAPABILITY"))
            response = this.connection.RunCommand(command);
        }

        if (this.connection.GreetingsLine == null)
          throw new AbortedException(Resources.Protocols.Imap_base.ConnectionCouldNotBeCreated);

        // Compute the server type
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XIceWarpServer))
          this.serverType = ImapServerType.IceWarp;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK Gimap", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Gimap;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK AVM KEN!4 ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Ken4;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK IMAP Module of ArGoSoft Mail Server Pro ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.ArGoSoftPro;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK Seznam IMAP ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Seznam;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK IMAP server ready H ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Gmx;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK Virgin Media ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Virgin;
        else if (this.connection.GreetingsLine.Equals(@"* OK server ready. Unauthorized Access Prohibited.", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Beehive;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK Domino IMAP4 Server Release ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Domino;
        else if (this.connection.GreetingsLine.StartsWith(@"* OK Outlook.com ", StringComparison.OrdinalIgnoreCase))
          this.serverType = ImapServerType.Outlook;
        else if (this.connection.GreetingsLine.Contains("(Zoho Mail IMAP4rev1 Server "))
          this.serverType = ImapServerType.Zoho;

        // The server's own ID reply reaches Connection_Notification and may refine the server
        // type.
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Id))
        {
          using (command = new Command("ID",
            new ListParameter(
            new QuotedParameter("name"), new QuotedParameter(this.account.Controller.ApplicationName),
            new QuotedParameter("version"), new QuotedParameter(this.account.Controller.ApplicationVersion.ToString()),
            new QuotedParameter("GUID"), new QuotedParameter("1"))))
          {
            this.connection.RunCommand(command);
          }
        }

        // The loop repeats until a response is OK, and after each failure the controller is asked
        // for new credentials along with the server's message. OAuth uses XOAUTH2, and an empty
        // password tries ANONYMOUS only when offered. Otherwise SaslFactory picks a mechanism from
        // the advertised schemes, with LOGIN as the fallback when none is found or it answers BAD,
        // unless LOGINDISABLED is set.
        if (this.connection.AuthenticationState == AuthenticationState.NotAuthenticated)
        {
          ICredentials credentials = this.account.Credentials;

          do
          {
            response = null;

            if (credentials.IsOAuth)
            {
              mechanism = new XOAuth2();
              // With SASL-IR, the initial client response is sent together with the AUTHENTICATE
              // command.
              response = this.connection.Authenticate(mechanism, credentials, this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.SaslIr));
            }
            else if (string.IsNullOrEmpty(credentials.Password))
            {
              if (this.Capabilities.AuthenticationSchemes.Contains("ANONYMOUS"))
              {
                mechanism = new Sasl.Mechanisms.Anonymous();
                response = this.connection.Authenticate(mechanism, credentials);
              }
            }
            else
            {
              mechanism = SaslFactory.GetMechanism(this.Capabilities.AuthenticationSchemes);

              if (mechanism != null)
                response = this.connection.Authenticate(mechanism, credentials, this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.SaslIr));

              if (mechanism == null || response.Status.Equals("BAD"))
              {
                if (!this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.LoginDisabled))
                  response = this.connection.Login(credentials.UserName, credentials.Password);
                else
                  throw new ConnectionException(this.account, Resources.Protocols.Imap_base.AuthenticationAborted);
              }

              if (response.Status == "BYE")
              {
                if (this.account.GoingOffline)
                  throw new AbortedException("Going offline");

                throw new ConnectionException(this.account, string.Empty, response.Message);
              }
            }

            // A null response means no mechanism was tried, such as an empty password without
            // ANONYMOUS, and counts as a failure.
            if (response == null || response.Status != "OK")
            {
              string message = null;
              if (response != null)
              {
                message = response.Message;

                // Strips the 13-character "AUTHENTICATE " prefix. An "[ALERT] " reply ends the
                // loop with its text as a LoginException, except for one server type, whose alerts
                // take the retry path.
                if (message.StartsWith("AUTHENTICATE "))
                  message = message.Substring(13);

                if (message.StartsWith("[ALERT] ") && this.serverType != ImapServerType.Zoho)
                  throw new LoginException(this.account, message.Substring(8));
              }
          
              if (this.account.Controller.ReacquireCredentials(credentials, this.account.Configuration.ProtocolName, message, cancellationToken))
                continue;

              this.account.ChangeOnlineStateAsync(false, OfflineReason.CredentialsNotSet);
              throw new AbortedException(Resources.Protocols.Imap_base.AuthenticationAborted2);
            }

            break;
          }
          while (true);
        }

        // Compression starts only after authentication, so every later command goes through the
        // compressed stream.
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CompressDeflate))
        {
          this.connection.Compress("DEFLATE");
        }

        // Using base server capabilities and namespace for logged on user in order to access mail folder structure correctly.
        if (Interlocked.CompareExchange(ref this.account.personalNamespace, null, null) == null)
        {
          if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Namespace))
          {
            using (command = new NamespaceCommand())
              this.connection.RunCommand(command);
          }

          // An empty personal namespace is stored only if no NAMESPACE reply supplied one. Since
          // this branch runs once per account, the server type is saved to the configuration only
          // then.
          Interlocked.CompareExchange(ref this.account.personalNamespace, new NamespaceNotification.Namespace(string.Empty), null);
  
          this.account.IMAPConfiguration.ServerType = this.serverType;
        }

        // Lets the account read capabilities without holding a pool entry.
        this.account.cachedCapabilities = this.capabilities;

        // Enabling localized special folders.
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.CreateSpecialUse) &&
            this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.XIceWarpServer))
        {
          this.account.IMAPConfiguration.CreateLocalizedSpecialFolders = true;
        }

        // Every IceWarp Server has system folder.
        if (this.serverType == ImapServerType.IceWarp)
        {
          this.account.ChangeSpecialFolder(SpecialFolderType.System, null, false);
        }

        // Using IMAP for outbox.
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.UrlAuth))
          this.account.UseImapOutbox();

        // QRESYNC must be enabled explicitly before SELECT can use it.
        if (this.Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.QResync))
        {
          string[] arguments = { "QRESYNC" };
          using (command = new Command("ENABLE", arguments))
            response = this.connection.RunCommand(command);
        }

        // On a new session the previously active folder is reselected with a plain SELECT. If that
        // fails, it is a connection error, because the entry cannot resume its folder.
        if (this.activeFolder != null)
        {
          string path = this.activeFolder == null ? null : Synchronizer.GetSelectPath(this.account, this.activeFolder);
          this.synchronizer.BeforeSelect(this.activeFolder);
          using (command = new Command("SELECT", new FolderNameParameter(path)))
            response = this.connection.RunCommand(command);

          if (response.Status != "OK")
          {
            if (this.account.GoingOffline)
              throw new AbortedException("Going offline");

            throw new ConnectionException(this.account, Resources.Protocols.Imap_base.CanTSelectMailboxAfter, response.Message);
          }

          this.synchronizer.AfterSelect(this.activeFolder);
        }
      }
      catch (Exception ex)
      {
        this.connection.Close();
        this.isDead = true;

        if (ex is AbortedException || ex is ConnectionException || ex is ObjectDisposedException)
          throw;

        throw new ConnectionException(this.account, ex.Message, ex);
      }
    }

    public Connection Connection
    {
      get
      {
        return this.connection;
      }
    }

    public bool IsIdle
    {
      get
      {
        return this.isIdle;
      }
    }

    public bool IsDead
    {
      get
      {
        return this.isDead;
      }
    }

    /// <summary>
    /// Never returns null, so capability checks are safe before CAPABILITY has arrived.
    /// </summary>
    public ImapCapabilities Capabilities
    {
      get
      {
        return this.capabilities ?? ImapCapabilities.Empty;
      }
    }

    public ImapServerType ServerType
    {
      get
      {
        return this.serverType;
      }
    }

    public Folder ActiveFolder
    {
      get
      {
        return this.activeFolder;
      }
    }
  }
}
