/*
 * Shows the email and instant-message history of one owner, a contact or a mail address, in an
 * embedded browser-based message view. A new owner is looked up on a thread-pool task and handed
 * to the CommunicationHistory component. While the control is hidden, that lookup is deferred
 * until it becomes visible. The Show* and TextFilter properties become filter flags on the
 * component, and its ListComplete event turns the items into display entries for the message view.
 * A waiting indicator is shown on each filter pass until the page reports "mailsUpdated" through a
 * registered JavaScript callback, or until the list completes empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.History;
using RenriVel.UI.MailDetail;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Controls;

public class ControlCommunicationHistory : UserControl
{
    /// <summary>
    /// -1 means no item count is recorded; ListEmpty resets it and ListUpdated stores the current
    /// count when it differs.
    /// </summary>
    private int lastHistoryCount = -1;
    private bool showIncoming = true;
    private bool showOutgoing = true;
    private bool showEmails = true;
    private bool showIM = true;
    private string textFilter = string.Empty;

    /// <summary>
    /// Owner factory held while the control is hidden; OnVisibleChanged runs it once the control
    /// becomes visible and then clears it.
    /// </summary>
    private Func<HistoryOwner>? ownerToBe;

    private IContainer? components;
    private ControlWaiting controlWaiting;
    private ControlMessageDetail.ControlMessageDetail controlMessageDetail;
    private CommunicationHistory communicationHistory;
    private LabelEx labelNothing;

    public HistoryOwner? HistoryOwner => communicationHistory.Owner;

    /// <summary>
    /// Event triggered when <see cref="HistoryOwner"/> changed and at this
    /// point the control tries to find items for the new owner. As soon as the
    /// results are found, the control list is updated.
    /// </summary>
    public event EventHandler? HistoryOwnerChanged;

    /// <summary>
    /// Show incoming communication.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowIncoming
    {
        get => showIncoming;
        // Assigning the current value does nothing; a change rebuilds every type flag and the text
        // filter through filter(). The other Show* properties and TextFilter work the same way.
        set
        {
            if (showIncoming != value)
            {
                showIncoming = value;
                filter();
            }
        }
    }

    /// <summary>
    /// Show outgoing communication.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowOutgoing
    {
        get => showOutgoing;
        set
        {
            if (showOutgoing != value)
            {
                showOutgoing = value;
                filter();
            }
        }
    }

    /// <summary>
    /// Show emails.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowEmails
    {
        get => showEmails;
        set
        {
            if (showEmails != value)
            {
                showEmails = value;
                filter();
            }
        }
    }

    /// <summary>
    /// Show instant messages.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowIM
    {
        get => showIM;
        set
        {
            if (showIM != value)
            {
                showIM = value;
                filter();
            }
        }
    }

    /// <summary>
    /// Gets or sets a filter text.
    /// </summary>
    [DefaultValue("")]
    public string TextFilter
    {
        get => textFilter;
        set
        {
            if (textFilter != value)
            {
                textFilter = value;
                filter();
            }
        }
    }

    /// <summary>
    /// Stored on the history component rather than in a field, and unlike the filter properties a
    /// change does not call filter().
    /// </summary>
    [DefaultValue(false)]
    public bool UseCanonicalSearch
    {
        get => communicationHistory.UseCanonicalSearch;
        set => communicationHistory.UseCanonicalSearch = value;
    }

    public ControlCommunicationHistory()
    {
        InitializeComponent();
    }

    #region Base class events handling

    /// <summary>
    /// A pending owner is applied only on the transition to visible; SetOwnerInternal returns at
    /// its first await, so ownerToBe is cleared right after the lookup starts.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        if (ownerToBe != null && Visible)
        {
            SetOwnerInternal(ownerToBe);
            ownerToBe = null;
        }

        base.OnVisibleChanged(e);
    }



    #endregion

    /// <summary>
    /// The contact is captured in a lambda, so the factory lookup runs later on a thread-pool task
    /// inside SetOwnerInternal.
    /// </summary>
    public void SetOwner(ContactItem contact, bool setAlways = false)
    {
        Func<HistoryOwner> getowner = () => HistoryOwnerFactory.NewByContact(contact);
        SetOwner(getowner, setAlways);
    }

    public void SetOwner(MailAddress mailAddress, bool setAlways = false)
    {
        Func<HistoryOwner> getowner = () => HistoryOwnerFactory.NewByEmail(mailAddress);
        SetOwner(getowner, setAlways);
    }

    /// <summary>
    /// Set's the owner of communication history.
    /// </summary>
    /// <param name="getowner">Function to get the owner.</param>
    /// <param name="setAlways">Set always - if false, setting it will be
    /// delayed until the control is visible.</param>
    private void SetOwner(Func<HistoryOwner> getowner, bool setAlways)
    {
        // setAlways forces immediate lookup even when hidden, and any pending owner is dropped so
        // a later show does not replace this one.
        if (Visible || setAlways)
        {
            ownerToBe = null;
            SetOwnerInternal(getowner);
        }
        else
        {
            // When hidden, the displayed owner is set to null and the filters are re-applied, so
            // the view is reset until the control is shown.
            ownerToBe = getowner;
            //clear
            communicationHistory.Owner = null;
            filter();
        }
    }

    /// <summary>
    /// The waiting indicator appears first and getowner runs on the thread pool; the rest resumes
    /// on the UI thread to assign the owner, raise HistoryOwnerChanged and re-apply filters.
    /// </summary>
    protected async void SetOwnerInternal(Func<HistoryOwner> getowner)
    {
        controlWaiting.Visible = true;
        controlWaiting.Enabled = true;

        HistoryOwner owner = await Task.Run(() => getowner());

        communicationHistory.Owner = owner;

        HistoryOwnerChanged?.Invoke(this, new EventArgs());

        filter();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Browser events are wired here outside design mode, and again from
    /// controlMessageDetail_BrowserHasBeenCreated whenever the view recreates its browser.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        if (!UIUtils.DesignMode)
        {
            AssignBrowserEvents();
        }
    }

    private void controlMessageDetail_BrowserHasBeenCreated(object sender, EventArgs e)
    {
        AssignBrowserEvents();// as soon as the browser is loaded, we could assign events
    }

    /// <summary>
    /// Each page load registers the "mailsUpdated" callback, and messages named "FunctionCallback"
    /// go to webBrowser_JsFunctionCallback, which ends the waiting state.
    /// </summary>
    private void AssignBrowserEvents()
    {
        controlMessageDetail.WebBrowser.LoadStarted += WebBrowser_LoadStarted;
        controlMessageDetail.WebBrowser.AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);
    }

    /// <summary>
    /// The waiting indicator stays up until the "mailsUpdated" callback or an empty ListComplete
    /// hides it. Each hidden category adds one flag; for example, ShowIncoming and ShowEmails both
    /// false give Incoming | Email.
    /// </summary>
    protected void filter()
    {
        controlWaiting.Visible = true;
        labelNothing.Visible = false;
        controlMessageDetail.Visible = true;
        CommunicationHistoryFilterOut filterFlags = CommunicationHistoryFilterOut.Nothing;
        if (!showIncoming) filterFlags |= CommunicationHistoryFilterOut.Incoming;
        if (!showOutgoing) filterFlags |= CommunicationHistoryFilterOut.Outgoing;
        if (!showEmails) filterFlags |= CommunicationHistoryFilterOut.Email;
        if (!showIM) filterFlags |= CommunicationHistoryFilterOut.IM;
        communicationHistory.TypeFilter = filterFlags;
        communicationHistory.TextFilter = TextFilter;
    }

    private void WebBrowser_LoadStarted(object? sender, LoadStartEventArgs e)
    {
        controlMessageDetail.WebBrowser.RegisterFunctionCallback("mailsUpdated");
    }

    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    private void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
    {
        using CefListValue args = message.Arguments.EnsureNotNull();
        // Only the first argument is checked; on "mailsUpdated" the indicator is hidden and a page
        // body left at opacity 0 is made visible.
        if (args.GetString(0) == "mailsUpdated")
        {
            controlWaiting.Visible = false;
            controlMessageDetail.WebBrowser.ExecuteJavaScript("if (document.body && document.body.style.opacity === '0') document.body.style.opacity = '1';");
        }
    }

    private void communicationHistory_ListEmpty(object sender, EventArgs e)
    {
        // List events can arrive while the control is being disposed, so each list handler returns
        // early then.
        if (IsDisposed || Disposing) return;
        lastHistoryCount = -1;
    }

    private void communicationHistory_ListUpdated(object sender, EventArgs e)
    {
        if (IsDisposed || Disposing) return;
        if (lastHistoryCount != communicationHistory.Items.Count)
        {
            lastHistoryCount = communicationHistory.Items.Count;
        }
    }

    private void communicationHistory_ListComplete(object sender, EventArgs e)
    {
        if (IsDisposed || Disposing) return;
        // An empty result swaps the message view for the nothing-found label, but still sets an
        // empty message list on the view.
        if (communicationHistory.Items.Count == 0)
        {
            controlWaiting.Visible = false;
            labelNothing.Visible = true;
            controlMessageDetail.Visible = false;

            tryRefreshWebBrowserContent(communicationHistory.Items);
        }
        else
        {
            tryRefreshWebBrowserContent(communicationHistory.Items);
        }
    }

    /// <summary>
    /// Builds entries in list order. Each MailItem becomes its own entry. The first non-mail item
    /// of a new day starts an IM group: it collects that day's later non-mail items, skipping any
    /// mails between them, and stops at the first non-mail item of another day. The group is then
    /// reversed. For [IM day5, Mail day5, IM day5, IM day4] the result is: IM group day5 (items 2,
    /// 0), Mail, IM group day4.
    /// </summary>
    private void tryRefreshWebBrowserContent(IBindableList<ICommunicationItem> newlist)
    {
        List<CommonMessageDisplayInfo> newMessages = [];
        List<ICommunicationItem> sameDayIMItems = [];
        DateTime currentDay = DateTime.MinValue;

        for (int i = 0; i < newlist.Count; i++)
        {
            if (newlist[i] is MailItem mailItem)
            {
                newMessages.Add(new CommunicationHistoryMailDisplayInfo(controlMessageDetail, mailItem, Program.SecurityManager, Program.PassphraseSource));
            }
            else if (newlist[i].Date.Date != currentDay)
            {
                DateTime day = newlist[i].Date.Date;
                for (int j = i; j < newlist.Count; j++)
                {
                    if (!(newlist[j] is MailItem))
                    {
                        if (newlist[j].Date.Date != day)
                        {
                            break;
                        }
                        sameDayIMItems.Add(newlist[j]);
                    }
                }
                currentDay = day;
                sameDayIMItems.Reverse();

                string name = communicationHistory.Owner?.Name ?? string.Empty;

                newMessages.Add(new IMMessageDisplayInfo(controlMessageDetail, name, sameDayIMItems));
                sameDayIMItems = [];
            }
        }
        controlMessageDetail.SetMessages(newMessages);
        if (!string.IsNullOrEmpty(communicationHistory.TextFilter))
        {
            controlMessageDetail.HighlightText([communicationHistory.TextFilter], false);
        }
    }

    /// <summary>
    /// Controls added earlier sit higher in the z-order, so the waiting indicator lies above the
    /// label and the message view.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlCommunicationHistory));
        controlWaiting = new ControlWaiting();
        controlMessageDetail = new ControlMessageDetail.ControlMessageDetail();
        communicationHistory = new CommunicationHistory(components);
        labelNothing = new LabelEx();
        SuspendLayout();
        // 
        // controlWaiting
        // 
        resources.ApplyResources(controlWaiting, "controlWaiting");
        controlWaiting.Name = "controlWaiting";
        controlWaiting.ShowInAutomationContentView = false;
        controlWaiting.TabStop = false;
        controlWaiting.BackColor = Color.Transparent;
        // 
        // controlMessageDetail
        // 
        controlMessageDetail.AutoMarkAsRead = false;
        resources.ApplyResources(controlMessageDetail, "controlMessageDetail");
        controlMessageDetail.ExpandUnread = false;
        controlMessageDetail.HeaderRightPadding = 6;
        controlMessageDetail.IsSeparateWindow = false;
        controlMessageDetail.Name = "controlMessageDetail";
        controlMessageDetail.DynamicMessagesLoading = true;
        controlMessageDetail.LatestOnTop = true;
        controlMessageDetail.ShowHeader = false;
        controlMessageDetail.ShowInAutomationControlView = false;
        controlMessageDetail.ISCommunicationHistory = true;
        controlMessageDetail.BrowserHasBeenRecreated += controlMessageDetail_BrowserHasBeenCreated;
        // 
        // communicationHistory
        // 
        communicationHistory.SortOrder = default;
        communicationHistory.TextFilter = "";
        communicationHistory.TypeFilter = CommunicationHistoryFilterOut.Nothing;
        communicationHistory.ListEmpty += communicationHistory_ListEmpty;
        communicationHistory.ListUpdated += communicationHistory_ListUpdated;
        communicationHistory.ListComplete += communicationHistory_ListComplete;
        // 
        // labelNothing
        // 
        resources.ApplyResources(labelNothing, "labelNothing");
        labelNothing.Name = "labelNothing";
        // 
        // ControlCommunicationHistory
        // 
        resources.ApplyResources(this, "$this");
        Controls.Add(controlWaiting);
        Controls.Add(labelNothing);
        Controls.Add(controlMessageDetail);
        Name = "ControlCommunicationHistory";
        ResumeLayout(false);
    }
}
