/*
 * Configures the right-hand sidebar with six box kinds: contact tabs, to-do, invitations, thread,
 * calendar and AI chat. Their order and the last expanded box are stored under the settings keys
 * set in the constructor. At runtime it adds icons and follows theme, touch-input and
 * contact-creation events. The AI chat box stays hidden unless both the branding feature and the
 * user setting allow it. Settings and data reloads are passed on to every hosted box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.UI.Controls.RightSpine;

public class RightSpine : ControlSidebar.ControlSidebar
{
    private Image warningImg;
    /// <summary>
    /// Makes the global unsubscriptions in Dispose run once even if Dispose is called repeatedly.
    /// </summary>
    private bool alreadyDisposed;
    private SidebarBoxInfo sidebarBoxInfo1;
    private SidebarBoxInfo sidebarBoxInfo2;
    private SidebarBoxInfo sidebarBoxInfoThread;
    private SidebarBoxInfo sidebarBoxInfoCalendar;
    private SidebarBoxInfo sidebarBoxInfoInvitations;
    private SidebarBoxInfo sidebarBoxInfoAIChat;
    private ContextMenuStripEx contextMenuStrip_Customize;
    private IContainer components;
    private ToolStripMenuItem customizeToolStripMenuItem;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override SidebarBoxInfoCollection BoxesInfo => base.BoxesInfo;

    public RightSpine() : base()
    {
        BoxesOrderSettingsKey = "rightSpine_BoxOrder";
        LastExpandedBoxSettingsKey = "rightSpine_ExpandedBox";
        StoreLastExpandedBox = true;

        InitializeComponent();

        // Designer mode skips icons and static event hooks, and Dispose likewise skips the
        // unhooking there.
        if (!UIUtils.DesignMode)
        {
            sidebarBoxInfo1.ImageList = MultiResImageResources.UserOutline;
            sidebarBoxInfo2.ImageList = MultiResImageResources.Task;
            sidebarBoxInfoThread.ImageList = MultiResImageResources.Threads;
            sidebarBoxInfoCalendar.ImageList = MultiResImageResources.Month;
            sidebarBoxInfoInvitations.ImageList = MultiResImageResources.Invite;
            sidebarBoxInfoAIChat.ImageList = MultiResImageResources.AIAssistant;

            CommonOperations.ContactsAdded += CommonOperations_ContactsAdded;
            CommonTouchManager.TouchInputEnabledChanged += CommonTouchManager_TouchInputEnabledChanged;
            ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            UpdateBackColor();

            sidebarBoxInfoThread.IsVisible = false;
            UpdateAIChatVisibility();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (!UIUtils.DesignMode && disposing)
        {
            if (!alreadyDisposed)
            {
                components?.Dispose();

                warningImg?.Dispose();
                warningImg = null;

                CommonOperations.ContactsAdded -= CommonOperations_ContactsAdded;
                CommonTouchManager.TouchInputEnabledChanged -= CommonTouchManager_TouchInputEnabledChanged;
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;

                alreadyDisposed = true;
            }
        }

        base.Dispose(disposing);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        // Records the state before the base click. If the base left the spine minimized and the
        // left button was used, a click anywhere on the minimized strip expands it.
        bool isMinimized = Minimized;
        base.OnMouseClick(e);

        if (isMinimized == Minimized && isMinimized && e.Button == MouseButtons.Left)
        {
            Expand(true);
        }
    }

    /// <summary>
    /// AI chat visibility is re-evaluated before each box reloads its own settings.
    /// </summary>
    public void ApplySettings()
    {
        UpdateAIChatVisibility();

        foreach (ControlSidebarBox sidebarBox in SidebarBoxes)
        {
            sidebarBox.ReloadSettings();
        }
    }

    public void ReloadData()
    {
        foreach (ControlSidebarBox sidebarBox in SidebarBoxes)
        {
            sidebarBox.ReloadData();
        }
    }

    /// <summary>
    /// Lets the container style its grid first; only when it returns false are the user's settings
    /// applied.
    /// </summary>
    public static void ApplySettingsToSidebarDatagrid(ISidebarDatagridContainer container)
    {
        if (!container.SetDataGridStyle())
        {
            UIUtils.SetDataGridStyleFromSettings(container.DataGrid);
        }
    }

    private void CommonTouchManager_TouchInputEnabledChanged(object sender, System.EventArgs e)
    {
        ApplySettings();
    }

    private void UpdateAIChatVisibility()
    {
        if (UIUtils.DesignMode)
        {
            return;
        }

        // When AI is off while its box is expanded, the contact tabs box is shown first, so hiding
        // the AI box does not leave the sidebar on a hidden box.
        bool hasAIFeature = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) && Program.Settings.EnableArtificialIntelligence;
        if (!hasAIFeature && ExpandedBox is ControlSidebarBoxAIChat)
        {
            TryShowSidebarBox(typeof(ControlSidebarBoxTabs));
        }
        sidebarBoxInfoAIChat.IsVisible = hasAIFeature;
    }

    private void ThemeManager_ThemeChanged(object sender, System.EventArgs e)
    {
        warningImg?.Dispose();
        warningImg = null;

        UpdateBackColor();
    }

    private void UpdateBackColor()
    {
        IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
        // Starts from the sidebar's maximized background colour, falls back to the main form
        // background when that is transparent, then forces full opacity so the spine always has a
        // solid back colour.
        BackColor = CommonPaintUtils.EnsureOpaque(CommonPaintUtils.ReplaceWhenTransparent(
            theme.SidebarMaximizedBackgroundStart, 
            theme.MainFormBackgroundStart));
    }

    /// <summary>
    /// When the spine shows a bare address, it rebinds to the first added contact that holds that
    /// address. The address match uses a case-insensitive current-culture comparison.
    /// </summary>
    private void CommonOperations_ContactsAdded(object sender, ContactsAddedEventArgs e)
    {
        if (BoundObject is MailAddress email)
        {
            foreach (ContactItem contactItem in e.Contacts)
            {
                foreach (RenriVel.Contact.ContactEmail contactEmail in contactItem.Emails)
                {
                    if (contactEmail.Email.Address.Equals(email.Address,
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        BoundObject = contactItem;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reapplies localized resources to each box descriptor, keyed by its Name, before the base
    /// handler runs.
    /// </summary>
    protected override void CultureChanger_CultureChanged(object sender, System.EventArgs e)
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(RightSpine));

        foreach (SidebarBoxInfo boxInfo in BoxesInfo)
        {
            resources.ApplyResources(boxInfo, boxInfo.Name);
        }

        base.CultureChanger_CultureChanged(sender, e);
    }

    /// <summary>
    /// Adds a separator and a Navigation options entry to the overflow dropdown each time it opens;
    /// that entry opens the box-order dialog.
    /// </summary>
    private void sidebarBoxesSelector_MoreDropDownOpening(object sender, CancelEventArgs e)
    {
        ControlToolStripButton button = (ControlToolStripButton)sender;

        button.DropDownItems.Add(new ToolStripSeparator());

        ToolStripMenuItem navOptions = new ToolStripMenuItem(Controls_base.NavigationOptions);
        navOptions.Click += NavOptionsMenuItem_Click;
        button.DropDownItems.Add(navOptions);
    }

    private void NavOptionsMenuItem_Click(object sender, System.EventArgs e)
    {
        ShowEditBoxesOrderDialog();
    }

    /// <summary>
    /// The context-menu route to the box-order dialog is ignored while the spine is read-only.
    /// </summary>
    private void customizeToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
        if (ReadOnly)
        {
            return;
        }

        ShowEditBoxesOrderDialog();
    }

    /// <summary>
    /// Creates the six box descriptors in the shared components container, so Dispose releases
    /// them, and gives each its box type and localized resources. It also wires the customize
    /// context menu and the overflow handler. The boxes are added in the default order: tabs,
    /// to-do, invitations, thread, calendar, AI chat.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RightSpine));
        sidebarBoxInfo1 = new SidebarBoxInfo(components);
        sidebarBoxInfo2 = new SidebarBoxInfo(components);
        sidebarBoxInfoThread = new SidebarBoxInfo(components);
        sidebarBoxInfoInvitations = new SidebarBoxInfo(components);
        sidebarBoxInfoCalendar = new SidebarBoxInfo(components);
        sidebarBoxInfoAIChat = new SidebarBoxInfo(components);
        contextMenuStrip_Customize = new ContextMenuStripEx(components);
        customizeToolStripMenuItem = new ToolStripMenuItem();
        contextMenuStrip_Customize.SuspendLayout();
        SuspendLayout();
        // 
        // sidebarBoxesSelector
        // 
        sidebarBoxesSelector.ContextMenuStrip = contextMenuStrip_Customize;
        resources.ApplyResources(sidebarBoxesSelector, "sidebarBoxesSelector");
        sidebarBoxesSelector.MoreDropDownOpening += sidebarBoxesSelector_MoreDropDownOpening;
        // 
        // sidebarBoxInfo1
        // 
        sidebarBoxInfo1.Name = "sidebarBoxInfo1";
        sidebarBoxInfo1.SidebarBoxType = typeof(ControlSidebarBoxTabs);
        resources.ApplyResources(sidebarBoxInfo1, "sidebarBoxInfo1");
        // 
        // sidebarBoxInfo2
        // 
        sidebarBoxInfo2.Name = "sidebarBoxInfo2";
        sidebarBoxInfo2.SidebarBoxType = typeof(ControlSidebarBoxToDo);
        resources.ApplyResources(sidebarBoxInfo2, "sidebarBoxInfo2");
        // 
        // sidebarBoxInfoThread
        // 
        sidebarBoxInfoThread.Name = "sidebarBoxInfoThread";
        sidebarBoxInfoThread.SidebarBoxType = typeof(ControlSidebarBoxThread);
        resources.ApplyResources(sidebarBoxInfoThread, "sidebarBoxInfoThread");
        // 
        // sidebarBoxInfoInvitations
        // 
        sidebarBoxInfoInvitations.Name = "sidebarBoxInfoInvitations";
        sidebarBoxInfoInvitations.SidebarBoxType = typeof(ControlSidebarBoxInvitations);
        resources.ApplyResources(sidebarBoxInfoInvitations, "sidebarBoxInfoInvitations");
        // 
        // sidebarBoxInfoCalendar
        // 
        sidebarBoxInfoCalendar.Name = "sidebarBoxInfoCalendar";
        sidebarBoxInfoCalendar.SidebarBoxType = typeof(ControlSidebarBoxCalendar);
        resources.ApplyResources(sidebarBoxInfoCalendar, "sidebarBoxInfoCalendar");
        // 
        // sidebarBoxInfoAIChat
        // 
        sidebarBoxInfoAIChat.Name = "sidebarBoxInfoAIChat";
        sidebarBoxInfoAIChat.SidebarBoxType = typeof(ControlSidebarBoxAIChat);
        resources.ApplyResources(sidebarBoxInfoAIChat, "sidebarBoxInfoAIChat");
        // 
        // contextMenuStrip_Customize
        // 
        contextMenuStrip_Customize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { customizeToolStripMenuItem });
        contextMenuStrip_Customize.Name = "contextMenuStrip_Customize";
        resources.ApplyResources(contextMenuStrip_Customize, "contextMenuStrip_Customize");
        // 
        // customizeToolStripMenuItem
        // 
        customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
        resources.ApplyResources(customizeToolStripMenuItem, "customizeToolStripMenuItem");
        customizeToolStripMenuItem.Click += customizeToolStripMenuItem_Click;
        // 
        // RightSpine
        // 
        BoxesInfo.Add(sidebarBoxInfo1);
        BoxesInfo.Add(sidebarBoxInfo2);
        BoxesInfo.Add(sidebarBoxInfoInvitations);
        BoxesInfo.Add(sidebarBoxInfoThread);
        BoxesInfo.Add(sidebarBoxInfoCalendar);
        BoxesInfo.Add(sidebarBoxInfoAIChat);
        Name = "RightSpine";
        resources.ApplyResources(this, "$this");
        Controls.SetChildIndex(sidebarBoxesSelector, 0);
        contextMenuStrip_Customize.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();

    }
}
