/*
 * Binds the chat control to one channel and tears that binding down again. SetChannel first calls
 * CloseChat, which unsubscribes from the previous account, cancels pending work, saves the draft
 * and disposes the previous history provider unless it is being reused. SetChannel then stores the
 * new properties and provider, configures the composer (mentions, hash channels, emoji,
 * formatting, attachments, spell checker), rebuilds the filtered message view through UpdateFilter
 * and reinitialises the browser document. Account online and presence events feed
 * UpdateAccountConnected, which calls SetChannel again with the same objects when the connection
 * goes from down to up. Drafts are stored as chat items keyed by the contact Uin, plus the thread
 * id for threads.
 */
namespace RenriVel.UI.Controls.Chat
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Threading;
  using System.Windows.Forms;
  using RenriVel.Accounts;
  using RenriVel.Collections;
  using RenriVel.Common.UI;
  using RenriVel.Common.UI.Controls.CefWebBrowserEx;
  using RenriVel.Common.UI.Controls.ControlToolStrip;
  using RenriVel.Common.UI.Themes;
  using RenriVel.Contact;
  using RenriVel.Dictionaries;
  using RenriVel.HtmlOperations;
  using RenriVel.IM;
  using RenriVel.Mail;
  using RenriVel.Protocols.RocketChat;
  using RenriVel.Resources.UI;
  using RenriVel.Security;
  using RenriVel.Storage.Application;
  using RenriVel.Storage.Application.Contact;
  using RenriVel.Storage.Application.IM;
  using static RenriVel.Storage.Data.KeyValueStore;
  using RenriVel.Storage.Query;
  using RenriVel.Storage.Query.TextConversion;
  using RenriVel.Storage.Views;
  using RenriVel.UI.Chat;
  using RenriVel.UI.Controls.Emoticons;
  using RenriVel.UI.Controls.ToolStripButtons;
  using RenriVel.Utils;
  using RenriVel.Utils.Text;
  using RenriVel.Utils.Threading;
  using ChatTexts = RenriVel.Resources.UI.Chat;
  using ControlsBase = RenriVel.Resources.UI.Controls_base;
  using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;

  public partial class ControlChat : UserControl, IUIDispatcher
  {
    /// <summary>
    /// Dark themes use the inverted image key and other themes use the noMessagesToShowImageKey
    /// field. Both pass the size of the empty_folder_chat resource, so the placeholder keeps the
    /// same dimensions in either theme.
    /// </summary>
    private string GetNoMessagesToShowImageUrl()
    {
      var theme = ThemeManager.Instance.GetActiveTheme(this);
      if (theme.IsDarkTheme)
        return InternetProtocol.ImageProtocol.GetImageUrl("empty_folder_chat_inverted", RenriVel.Properties.Resources.empty_folder_chat.Size);

      return InternetProtocol.ImageProtocol.GetImageUrl(noMessagesToShowImageKey, RenriVel.Properties.Resources.empty_folder_chat.Size);
    }

    /// <summary>
    /// Only three setting keys are handled and any other key is ignored. Each change is queued with
    /// SafeBeginInvoke, and the queued code reads the current value from Program.Settings when it
    /// runs rather than taking it from the event arguments.
    /// </summary>
    private void Settings_ValueStored(object sender, ValueStoredEventArgs e)
    {
      //
      // We must handle the messages on UI  thread!
      //
      if (e.Key == "UseChatEmojiSuggestions")
      {
        this.SafeBeginInvoke(() =>
        {
          this.textMessage.WebBrowser.ColonEmojisEnabled = Program.Settings.UseChatEmojiSuggestions;
        });
      }
      else if (e.Key == "ChatEmojiSuggestionsRequireTwoCharacters")
      {
        this.SafeBeginInvoke(() =>
        {
          this.emojiPopupHelper.AtLeastTwoCharacters = Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters;
        });
      }
      else if (e.Key == "SendMessageOnEnter")
      {
        this.SafeBeginInvoke(() =>
        {
          // The flag reaches the composer page as a global assignment to sendOnEnter, so the
          // page's own key handling picks it up without a reload.
          this.textMessage.WebBrowser.ExecuteJavaScript("sendOnEnter = " + this.SendMessageOnEnter.ToJS() + ";");
        });
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Runs after the base load so that FindForm can locate the hosting form for the spell
      // checker handler.
      this.UpdateSpellChecker();
    }

    private void UpdateSpellChecker()
    {
      // A fresh handler is built on each call, so calling this again from SetChannel picks up the
      // current IM spell checker settings and form.
      var spellCheckerHandler = new SpellCheckerHandler(SpellCheckerSettings.IMSettings, this.FindForm());
      this.textMessage.SpellCheckerHandler = spellCheckerHandler;
      this.textMessage.SpellCheckerActive = spellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
    }

    /// <summary>
    /// Returns at most 10 suggestions. Channel participants whose URI matches a contact's component
    /// uid come first. Only if room remains and the account lacks UserChannelMentions are contacts
    /// with a blank primary IM Uin added, skipping any already present. Example: 12 matching
    /// participants stop the first loop at 10 and the second loop is skipped; 3 matches leave room
    /// for up to 7 more.
    /// </summary>
    private void GetDefaultContactSuggestions(object sender, ChatAtMentionPopupWindowHelper.DefaultSuggestionsEventArgs e)
    {
      if (this.chatProperties == null)
        return;

      int limit = 10;

      var adderessBooks = this.chatProperties.ContactFolder;
      var contactsWithAddress = new List<ContactItem>(limit);

      // First fill with participants
      if (this.Channel != null)
      {
        foreach (var contactHomepage in this.Channel.URIs)
        {
          var ci = adderessBooks.ContactItems.FindItemByComponentUid(contactHomepage.Url);

          if (ci != null)
            contactsWithAddress.Add(ci);

          if (contactsWithAddress.Count >= limit)
            break;
        }
      }

      // Then the rest
      if (contactsWithAddress.Count < limit && !this.chatProperties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.UserChannelMentions))
      {
        foreach (var contactItem in adderessBooks.ContactItems.Where(ci => string.IsNullOrWhiteSpace(ci.PrimaryIM.Uin)))
        {
          if (!contactsWithAddress.Contains(contactItem))
            contactsWithAddress.Add(contactItem);

          if (contactsWithAddress.Count >= limit)
            break;
        }
      }
      // Each contact is paired with a mail address created from its primary email address.
      e.Suggestions.AddRange(contactsWithAddress.Select(c => new ContactWithAddress(c, MailAddress.Create(c.PrimaryEmailAddress))));
    }

    /// <summary>
    /// Fills up to 10 channel suggestions in the contact folder's order, using the same room and
    /// team channel filter as the hash-channel provider.
    /// </summary>
    private void GetDefaultChannelSuggestions(object sender, ChatHashChannelPopupWindowHelper.DefaultSuggestionsEventArgs e)
    {
      if (this.chatProperties == null)
        return;

      int limit = 10;

      var adderessBooks = this.chatProperties.ContactFolder;
      var contactsWithAddress = new List<ContactItem>(limit);

      // Fill with channels
      foreach (var contactItem in adderessBooks.ContactItems.Where(i =>
      {
        // Only chat-enabled room and team channel contacts count as hash
        // channels, matching the filter of the hash-channel suggestion provider.
        var publicIM = !i.IsChatDisabled() && i.PrimaryIM?.ContactType is IMContactType.Room or IMContactType.TeamChannel;
        return publicIM;
      }))
      {
        if (!contactsWithAddress.Contains(contactItem))
          contactsWithAddress.Add(contactItem);

        if (contactsWithAddress.Count >= limit)
          break;
      }

      // Every default channel suggestion is shown by its caption and given the maximum int
      // priority.
      e.Suggestions.AddRange(contactsWithAddress.Select(c => new ChatHashChannelPopupWindowHelper.ChannelSuggestion(c, c.Caption)
      {
        Priority = int.MaxValue
      }));
    }

    public void SetChannel(ChatProperties properties, IMessageHistoryProvider historyProvider)
    {
      // Passing the new provider lets CloseChat skip disposing it when it is the same instance
      // already held, which is the case in ReloadChannel. The draft of the previous chat is saved
      // before any state is replaced.
      this.CloseChat(false, false, true, historyProvider);

      // CloseChat cancelled and disposed the previous token source, so a new one is needed for
      // work started for this channel.
      this.tokenSource = new CancellationTokenSource();
      this.chatProperties = properties;
      this.historyProvider = historyProvider;

      bool hasHashChannels = properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ChannelMentions);
      bool hasMentions = properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.UserMentions);
      this.textMessage.WebBrowser.AtMentionsEnabled = hasMentions;
      this.textMessage.WebBrowser.HashChannelsEnabled = hasHashChannels;

      this.emojiPopupHelper.Account = properties.IMAccount;

      var localizer = OnlineStatusLocalizer.Instance;
      var suggetionsProvider = new ChatContactSuggestionProvider(properties.ContactFolder,
        contactFilter: IMContactType.Contact, localizer: localizer);

      // When the account supports user channel mentions and the channel is a contact item,
      // at-mention suggestions are scoped to that channel.
      if (properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.UserChannelMentions)
      && properties.Contact is ContactItem selfContact)
        suggetionsProvider.Channel = selfContact;

      this.atMentionPopupHelper.SuggestionProvider = suggetionsProvider;

      // The hash-channel provider combines the Room and TeamChannel flags, so both kinds of
      // channel are offered.
      this.hashChannelPopupHelper.SuggestionProvider = new ChatContactSuggestionProvider(properties.ContactFolder,
        contactFilter: IMContactType.Room | IMContactType.TeamChannel, localizer: localizer);

      this.textMessage.stripButton_Emoticons.CustomEmojis.List = properties.IMAccount.CustomEmoji;
      // Rocket.Chat accounts cap the emoji picker at version 11; other accounts get no cap (null).
      this.textMessage.stripButton_Emoticons.MaxEmojiVersion = properties.IMAccount is RocketChatAccount ? 11 : (double?)null;

      this.textMessage.Visible = this.CanSendMessage;
      // Composing-state updates are turned off for Jabber accounts and on for all others.
      this.updateComposing = !(properties.IMAccount is Protocols.Jabber.JabberAccount);

      this.UpdateSpellChecker();

      // Any message edit in progress from the previous channel is abandoned and its cancel button
      // hidden.
      this.editingMessageId = null;

      this.dontScroll = false;
      this.SetVisibility(this.stripButton_CancelEdit, false);

      // The message view is filtered to messages newer than the oldest date the history provider
      // reports.
      this.UpdateFilter(historyProvider.OldestMessageDate);

      // These subscriptions are removed in CloseChat, which runs at the top of this method, so
      // repeated calls do not stack handlers.
      properties.IMAccount.ArchiveMessagesLoaded += this.IMAccount_ArchiveMessagesLoaded;
      properties.IMAccount.OnlineChanged += IMAccount_OnlineChanged;
      properties.IMAccount.PresenceChanged += IMAccount_PresenceChanged;

      // Records the baseline connection state. UpdateAccountConnected compares against it, so only
      // a later change from 0 to 1 triggers a reload.
      Volatile.Write(ref isAccountConnected, IsAccountConnected(properties.IMAccount) ? 1 : 0);

      bool sendAttachmentsAllowed = this.SupportsAttachments;
      // True when the account supports either channel mentions or user mentions; it controls the
      // mentions button and the separator.
      bool emojisAllowed = properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.ChannelMentions) || properties.IMAccount.Capabilities.HasFlag(IMAccountCapabilities.UserMentions);
      this.controlAttachments.Enabled = this.stripButton_Attachment.Enabled = true;
      // The separator appears only when at least one of the attachment or mention buttons is shown
      // and some text formatting is allowed.
      this.SetVisibility(this.toolStripSeparator, (sendAttachmentsAllowed || emojisAllowed) && properties.IMAccount.AllowedTextFormatting != ChatAllowedTextFormatting.None); // If it's PlainText this bar is obsolete
      this.SetVisibility(this.stripButton_Mentions, emojisAllowed);
      this.SetVisibility(this.stripButton_Attachment, sendAttachmentsAllowed);
      this.UpdateControlsVisibility();

      this.textMessage.SetAllowedTextFormatting(properties.IMAccount.AllowedTextFormatting);
      this.textMessage.WebBrowser.ShortcutsFormattingEnabled = properties.IMAccount.AllowedTextFormatting != ChatAllowedTextFormatting.None;
      // Pasting into the composer is allowed only when the chat supports attachments.
      this.textMessage.WebBrowser.EnablePaste = sendAttachmentsAllowed;

      // The draft is loaded only if the composer has not been initialised yet; otherwise an empty
      // document is loaded instead.
      this.ClearTextMessage(true);

      // Passes the thread flag to the page's init function; CloseChat calls the same function with
      // no argument.
      this.webBrowser.ExecuteJavaScript("if (typeof init === 'function') init(" + this.IsThread.ToJS() + ");");
      this.webBrowser.DocumentChange += this.OnDocumentChange;
      this.SetDocumentHtml(false);

      // Raised last, so listeners see the channel fully configured.
      this.SelectedChannelChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ClearTextMessage(bool loadDraft)
    {
      bool restoreFocus = this.textMessage.ContainsFocus; // this must be evaluated before loading the new document

      this.textMessage.WebBrowser.Editable = false; // increasing performance

      // For an initialised and visible composer, a one-shot LoadEnd handler re-enables editing and
      // restores focus after the empty document loads. It detaches itself first so it runs only
      // once. A hidden composer stays non-editable.
      if (this.textMessageInitialized)
      {
        if (this.textMessage.Visible)
        {
          EventHandler<Xilium.CefGlue.WindowsForms.LoadEndEventArgs> handler = null!;
          handler = (s, e) =>
          {
            this.textMessage.WebBrowser.LoadEnd -= handler;

              this.textMessage.WebBrowser.Editable = true;

            if (restoreFocus)
              this.textMessage.WebBrowser.Focus();
          };

          this.textMessage.WebBrowser.LoadEnd += handler;
        }

        this.TextMessageText = string.Empty;
      }

      // Team channels and other channels use different placeholder templates, both filled with the
      // channel name. Threads use the reply placeholder instead.
      string textPlaceholder = this.ContactIM?.ContactType == IMContactType.TeamChannel ? ChatTexts.TeamChannelMessagePlaceholderText : ChatTexts.ChannelMessagePlaceholderText;
      this.textMessage.PlaceholderText = this.IsThread
        ? ChatTexts.ReplyMessagePlaceholderText
        : string.Format(textPlaceholder, this.GetChannelName(this.Channel, this.ContactIM));

      // An initialised composer is always reset to an empty document and never gets the draft,
      // even when loadDraft is true.
      if (this.textMessageInitialized)
      {
        this.textMessage.LoadDocument(string.Empty, controlMessageEditor.CssAppendType.Composer, true);
      }
      else if (loadDraft)
      {
        this.LoadDraftMessage();
      }

      this.SetDefaultTextMessageHeight();
      this.controlAttachments.ClearAttachments();
    }

    private void SetDefaultTextMessageHeight()
    {
      // The base editor height of 48 goes through ScaleUtils.Scale for this control, and the
      // toolbar height is added on top.
      this.textMessage.Height = ScaleUtils.Scale(this, 48) + this.textMessage.Toolbar.Height;
    }

    private void LoadDraftMessage()
    {
      if (!this.CanSendMessage)
        return;

      if (this.chatProperties?.ContactIM != null)
      {
        try
        {
          // Draft key: the contact Uin, plus "_" and the thread id for threads. For example, Uin
          // "abc" in thread "t1" gives "abc_t1". SaveDraft builds the same key.
          string id = this.chatProperties.ContactIM.Uin;

          if (this.IsThread)
            id += "_" + this.Thread;

          // The found draft fills both the stored text and the editor HTML, and the caret is
          // placed at the end.
          var m = this.FindMessage(id, false);

          if (m != null)
          {
            this.TextMessageText = m.Message;
            this.textMessage.WebBrowser.SetInnerHtml(m.Message);
            this.textMessage.WebBrowser.SetCaretOnEnd();
          }
        }
        catch (ObjectDisposedException)
        {
          // History connection was closed.
        }
      }
    }

    /// <summary>
    /// Runs <paramref name="method"/> on this control's UI thread (directly when already there);
    /// nothing runs once the control is gone.
    /// </summary>
    private void SafeInvokeLocal(Action method) => this.SafeInvoke(method);

    /// <summary>
    /// Same as the Action overload but returns the result of method.
    /// </summary>
    private T SafeInvokeLocal<T>(Func<T> method) => this.SafeInvoke(method);

    /// <summary>
    /// Queues <paramref name="method"/> on this control's UI thread.
    /// </summary>
    private void SafeBeginInvokeLocal(Action method) => this.SafeBeginInvoke(method);

    /// <summary>
    /// The draft is saved while chatProperties is still set, because SaveDraft reads it. Properties
    /// and provider are cleared only near the end. The provider is disposed unless it is the
    /// instance about to be reused.
    /// </summary>
    public void CloseChat(bool hideMessageComposer, bool cleanHtml, bool saveDraft, IMessageHistoryProvider? newHistoryProvider = null)
    {
      var account = this.chatProperties?.IMAccount;

      if (account is not null)
      {
        account.ArchiveMessagesLoaded -= this.IMAccount_ArchiveMessagesLoaded;
        account.OnlineChanged -= IMAccount_OnlineChanged;
        account.PresenceChanged -= IMAccount_PresenceChanged;

        // The passphrase is cleared only for a main chat, not a thread, and only when the never-remember
        // policy applies and a flag asked for it; the flag is reset so this happens once.
        if (!this.IsThread && this.deletePassphraseOnClose && Program.Settings.ChatEndToEndPassphraseRemember == PassphraseStoragePolicy.Never)
        {
          if (account.IMConfiguration is IAccountConfigurationWithPassphrase config)
          {
            account.ClearPassphrase();
            config.Passphrase = new PassphraseConfiguration();

            this.deletePassphraseOnClose = false;
          }
        }
      }

      this.webBrowser.DocumentChange -= this.OnDocumentChange;

      // Resets per-channel view state so the next channel starts from the first message with no
      // scroll position, selection or cached messages.
      this.ownChatState = ChatStateType.None;
      this.scrolledToEnd = false;
      this.scrolledToTop = false;
      this.currentMessageID = 1;
      this.isFirstMessage = true;

      this.SelectedMessage = null;
      this.hoveredReactionMessage = null;
      this.dontScroll = false;
      this.canUpdateLastRead = true;
      this.messages.Clear();
      this.threadReplies.Clear();

      this.webBrowser.ExecuteJavaScript("if (typeof init === 'function') init();");

      this.labelTyping.Text = string.Empty;

      // Stops pending work tied to the previous channel; SetChannel creates a new source.
      this.tokenSource.CancelSafelyAndDispose();
      // The in-flight send counter is reset atomically to 0.
      Interlocked.Exchange(ref this.sendingMessages, 0);

      if (saveDraft)
        this.SaveDraft();

      if (hideMessageComposer)
        this.textMessage.Visible = false;

      if (cleanHtml)
        this.SetDocumentHtml(true);

      // Passing null disposes any current provider; passing the current instance keeps it alive
      // for reuse.
      if (!ReferenceEquals(newHistoryProvider, this.historyProvider))
        this.historyProvider?.Dispose();

      this.chatProperties = null;
      this.historyProvider = null;

      // With chatProperties now null, UpdateFilter only disposes the current view and returns; the
      // date is not used on that path.
      this.UpdateFilter(DateTime.UtcNow);

      // Removes the avatar images this chat registered with the image protocol, then forgets their
      // keys.
      foreach (string key in availableAvatars)
        InternetProtocol.ImageProtocol.RemoveImageIfExists(key);

      availableAvatars.Clear();
    }

    private void SaveDraft()
    {
      if (!this.CanSendMessage)
        return;

      if (this.chatProperties?.ContactIM != null)
      {
        try
        {
          string id = this.chatProperties.ContactIM.Uin;

          if (this.IsThread)
            id += "_" + this.Thread;

          var m = this.FindMessage(id, false);

          // Any existing draft for the key is removed first. An empty composer therefore deletes
          // the draft, and non-empty text replaces it.
          if (m != null)
            this.chatProperties.ChatFolder.ChatMessageItems.Remove(m);

          if (!this.TextMessageText.IsNullOrEmpty() && this.chatProperties.Contact != null)
          {
            var date = DateTime.UtcNow;

            // The draft is recorded as a message from and to the channel contact, flagged Draft,
            // dated now, carrying the thread id or an empty string, and keyed by the same draft
            // id.
            var composer = new IMMessageComposer((ulong)this.chatProperties.Contact.GetHashCode(),
              this.chatProperties.Contact,
              this.chatProperties.Contact,
              this.chatProperties.ContactIM.IMType,
              this.chatProperties.ContactIM.Uin,
              IMFlags.Draft,
              date,
              this.Thread ?? string.Empty,
              string.Empty,
              this.TextMessageText,
              MessageType.Standard,
              id);

            new IMHistory(this.chatProperties.IMAccount).AddIMMessage(composer);
          }
        }
        catch (ObjectDisposedException)
        {
          // History connection was closed.
        }
      }
    }

    private void SetVisibility(ToolStripItem item, bool visible)
    {
      item.Visibility = visible ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      // Delete is withheld from chat commands only when thread replies are shown and focus is in
      // an edit control. Returning false lets the editor receive the key instead of it deleting a
      // message.
      if (keyData.Compat() == Keys.Delete)
      {
        if (this.chatProperties?.ShowThreadReplies == true)
        {
          // If text message or cef message has focus skip message deletion
          return this.focusInEditControl ? false : base.ProcessCmdKey(ref msg, keyData);
        }
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnDpiChangedAfterParent(EventArgs e)
    {
      base.OnDpiChangedAfterParent(e);

      // After a DPI change, the named theme style blocks are re-applied to both the message view
      // and the composer.
      this.UpdateControlStyles(this.webBrowser, "theme_related", this.GetThemeStyle());
      this.UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", this.GetComposerThemeStyle());
    }

    protected override void OnLayout(LayoutEventArgs e)
    {
      base.OnLayout(e);

      this.textMessage.ToolbarButtons.PerformLayout(); // Fix button shrink
    }

    /// <summary>
    /// Returns empty when either argument is null. Only Rocket.Chat rooms get a "#" prefix, so
    /// FileAs "general" becomes "#general".
    /// </summary>
    private string GetChannelName(IContact? channel, ContactIM? im)
    {
      if (im == null || channel == null)
        return string.Empty;

      if (im.ContactType == IMContactType.Room && this.Account is RocketChatAccount)
        return "#" + channel.FileAs;
      else
        return channel.FileAs;
    }

    private async void stripButton_Attachment_Click(object? sender, EventArgs e)
    {
      await this.controlAttachments.ShowAddDialogAsync(this.FindForm());
    }

    private void controlAttachments_AttachmentsChanged(object sender, EventArgs e)
    {
      // The attachments panel is shown only while it holds items.
      this.controlAttachments.Visible = this.controlAttachments.HasItems;
    }

    private void StripButton_Emoticons_ItemSelected(object? sender, ItemSelectedEventArgs e)
    {
      // Only stickers are handled. The image is taken from the image cache by the key derived from
      // the sticker URL, and nothing happens if it is not cached.
      if (e.Kind == ItemKind.Sticker)
      {
        // Add sticker from cache
        var image = InternetProtocol.ImageProtocol.GetImage(InternetProtocol.ImageProtocol.GetKeyFromUrl(e.ItemText.AsSpan()));

        if (image != null)
        {
          string filename = System.IO.Path.GetRandomFileName();

          // The file name comes from the URL host, or from a random name otherwise.
          // GetFileNameWithoutExtension then drops the last dotted part, so a host "img.cdn"
          // yields "img.png".
          if (Uri.TryCreate(e.ItemText, UriKind.Absolute, out Uri? uri))
            filename = uri.Host;

          string path = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(filename) + ".png");

          UIUtils.SaveImageToFile(image, path, ImageFormat.Png);
          controlAttachments.AddFiles(new string[] { path });
        }
      }
    }

    private void stripButton_Mentions_Click(object sender, EventArgs e)
    {
      // Asks the composer page to insert a new mention at the caret.
      this.textMessage.WebBrowser.ExecuteJavaScript("insertNewMention();");
    }

    private void IMAccount_ArchiveMessagesLoaded(object sender, IMChatArchiveLoadedEventArgs e)
    {
      // Called several times
      this.SafeBeginInvokeLocal(() =>
      {
        // Archive handling touches controls, so it is queued onto the UI thread.
        this.ProcessArchiveMessagesLoaded(e);
      });
    }

    private void ProcessArchiveMessagesLoaded(IMChatArchiveLoadedEventArgs e)
    {
      // Check if this message is for us.
      if (e.Channel.Uin != this.ContactIM?.Uin)
        return;

      // Events for other channels are ignored. A load error shows either the access-denied text or
      // the generic error, and stops the scroll loader.
      if (e.Error != IMChatArchiveLoadError.None)
      {
        this.ShowErrorMessage(e.Error == IMChatArchiveLoadError.AccessDenied ? ControlsBase.ChatAccessDenied : ControlsBase.ChatLoadingErrorMessage);
        this.StopScroll(false);
      }
      else if (!e.Messages.Any() && !this.messages.Any())
      {
        // When the load returned nothing and nothing is displayed, threads stay silent while main
        // chats show the no-messages text; scrolling stops either way.
        if (!IsThread)
          this.ShowErrorMessage(ControlsBase.NoMessagesToShow);

        this.StopScroll(false);
      }
    }

    private void IMAccount_OnlineChanged(object sender, OnlineStatusEventArgs e)
    {
      this.UpdateAccountConnected(sender as IIMAccount);
    }

    private void IMAccount_PresenceChanged(object sender, PresenceStatusEventArgs e)
    {
      this.UpdateAccountConnected(sender as IIMAccount);
    }

    private void UpdateAccountConnected(IIMAccount? account)
    {
      if (account == null)
        return;

      int currentState = IsAccountConnected(account) ? 1 : 0;

      // Exchange stores the new state and returns the old one. Only a change from 0 to 1 reloads;
      // 1 to 1 and 1 to 0 do nothing. When both the online and presence events fire after a
      // reconnect, only the first of them reloads.
      if (Interlocked.Exchange(ref this.isAccountConnected, currentState) == 0 && currentState == 1)
      {
        ReloadChannel();
      }
    }

    private static bool IsAccountConnected(IIMAccount account)
    {
      // Connected means the account is both online and reports a connection.
      return account.IsOnline && account.IsConnected();
    }

    private void ReloadChannel()
    {
      // Properties and provider are captured before queueing, so the reload uses the channel that
      // was current when the reconnect was seen.
      var currentChannel = this.chatProperties;
      var currentHistoryProvider = this.historyProvider;

      if (currentChannel is not null &&
          currentHistoryProvider is not null)
      {
        // The provider is reset and then reused; passing the same instance to SetChannel keeps
        // CloseChat from disposing it.
        currentHistoryProvider.Reset();

        this.SafeBeginInvokeLocal(() =>
            {
              this.deletePassphraseOnClose = false; // Avoid CloseChat deleting the passphrase, we are going to reuse it
              this.SetChannel(currentChannel, currentHistoryProvider);
            });
      }
    }

    private void OnDocumentLoaded(object? sender, CefWebBrowserEx.DocumentChangeEventArgs e)
    {
      // Acts only when the about:blank page finishes loading, and unsubscribes itself so the setup
      // runs once.
      if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.Loaded && e.Frame.Url == "about:blank")
      {
        this.webBrowser.DocumentChange -= this.OnDocumentLoaded;

        this.SetDocumentHtml(false);

        var browser = this.webBrowser.Browser;
        var frame = browser.GetMainFrame();

        // JavaScript callbacks are registered only when the browser has a main frame.
        if (!(frame is null))
          this.RegisterFunctionCallbacks(frame);
      }
    }

    private void AddThreadReplies(IEnumerable<IIMMessage> replies)
    {
      foreach (var reply in replies)
      {
        this.AddThreadReply(reply);
      }

      // With thread replies shown, each distinct thread's reply block is collapsed, then dates and
      // avatars are refreshed.
      if (this.chatProperties?.ShowThreadReplies == true)
      {
        foreach (string id in replies.Select(r => r.Thread).Distinct())
          this.webBrowser.ExecuteJavaScript($"hideReplies('replies_{id.Replace(".", "\\\\.")}')");

        this.UpdateDatesAndAvatars();
      }
    }

    private static void AddScriptsFile(string path, string name, CefWebBrowserEx browser)
    {
      var js = StringBuilderCache.Acquire();

      // The script resource is looked up in the executing assembly first, then in the assembly
      // holding JsUtils.
      using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(path) ??
                          typeof(RenriVel.HtmlOperations.JsUtils).Assembly.GetManifestResourceStream(path).EnsureNotNull())
      {
        using (var streamReader = new StreamReader(stream))
        {
          // The whole resource is read into a pooled builder, released as a string, and executed
          // in the browser under the given name.
          js.AppendReaderContent(streamReader);
          string jsData = StringBuilderCache.GetStringAndRelease(js);

          browser.ExecuteJavaScript(jsData, name);
        }
      }
    }

    private void RegisterHandler(Action<Xilium.CefGlue.CefProcessMessage, Xilium.CefGlue.CefListValue> handler, Xilium.CefGlue.CefFrame frame, params string[] args)
    {
      // Nothing is sent when no names are given.
      if (args.Length == 0)
        return;

      // Sends a RegisterFunctionHandler process message to the renderer, with the names as string
      // arguments in their given order.
      using (var message = Xilium.CefGlue.CefProcessMessage.Create("RegisterFunctionHandler"))
      {
        using (var localArguments = message.Arguments.EnsureNotNull())
        {
          for (int index = 0; index < args.Length; index++)
          {
            _ = localArguments.SetString(index, args[index]);
          }

          frame.SendProcessMessage(Xilium.CefGlue.CefProcessId.Renderer, message);
        }
      }
    }

    private void OnMessageEnter(Xilium.CefGlue.CefProcessMessage message, Xilium.CefGlue.CefListValue messageArguments)
    {
    }

    /// <summary>
    /// The old view is unsubscribed and disposed before a new one is built, so at most one view
    /// feeds ChatMessagesView_CollectionChanged.
    /// </summary>
    private void UpdateFilter(DateTime newerThan)
    {
      if (this.chatMessagesView is not null)
      {
        this.chatMessagesView.CollectionChanged -= this.ChatMessagesView_CollectionChanged;
        this.chatMessagesView.Dispose();
        this.chatMessagesView = null;
      }

      var properties = this.chatProperties;
      if (properties is null)
        return;

      // Without a ContactIM the query matches everything; threads use the thread-replies query,
      // and other chats use the standard filter limited to messages newer than newerThan.
      var query = (QueryCondition)new TrueQuery();

      if (this.ContactIM != null)
      {
        query = this.IsThread ? GetThreadRepliesQuery(this.ContactIM, this.Thread) : GetStandardFilterQuery(this.ContactIM, newerThan);
      }

      var filteredFolder = properties.ChatFolder.CreateFilteredFolder(query);
      // The view is created with this control as its dispatcher.
      this.chatMessagesView = filteredFolder.CreateChatMessageView(this);

      this.chatMessagesView.CollectionChanged += this.ChatMessagesView_CollectionChanged;
    }
  }
}
