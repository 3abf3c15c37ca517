/*
 * Builds the compose page's action bar and its "show more" overflow menu from one list of toolbar
 * items. The static GetActionBarItems creates every item, and each handler finds its compose page
 * through GetComposePage, so it does nothing when none is found. Visibility, check and icon state
 * come from bindings to page properties, which work once a binding context is set. GetShowMoreMenu
 * rebuilds that list, points each item at this page or at fontToolbar, and filters it through
 * actionBarLoader and each item's own state. It then appends a customize entry and records the
 * sign item in signToolbarButton.
 */
namespace RenriVel.Mobile.UI.Pages;

using CommunityToolkit.Maui.Markup;
using RenriVel.Addresses;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Mobile.Helpers;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Mobile.UI.Base;
using RenriVel.Mobile.UI.Contacts;
using RenriVel.Mobile.UI.Helpers;
using RenriVel.Mobile.UI.Layouts;
using RenriVel.Mobile.UI.Mail.Folders;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.UI.Views.HtmlEditor;
using RenriVel.Mobile.Utils;
using RenriVel.Security;
using RenriVel.Storage.Folders;
using RenriVel.Storage.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Mail.Composing.Base;
using RenriVel.UI.Settings;
using RenriVel.UI.Settings.Composing;

public partial class MailComposePage : BaseContentPage, RenriVel.Mobile.UI.Navigation.IPageIOSAcceptBottomSafeArea, IEnvelopeFactory, RenriVel.Mobile.UI.Mail.Composing.IComposeWindowEncryptionButtons
{
    /// <summary>
    /// Static, so it can build items without a page, as the customize editor does. fromSubmenu is
    /// passed on to FirstToolbarIconExecuteSubmenu, and signButton returns the sign item so the
    /// caller can adjust its submenu later.
    /// </summary>
    public static List<ToolbarItem> GetActionBarItems(out ToolbarItemWithCheck signButton, bool fromSubmenu = false)
    {
        // Items are appended in a fixed order: attachments, signatures and quick texts; then
        // encrypt, sign and image; then formatting; then tracking, flag and tags; and
        // classification last when the feature is on.
        var result = new List<ToolbarItem>();

        // add left part
        result.AddRange(new ToolbarItemWithCheck[]
        {
            new ToolbarItemWithCheck(UI_base.AttachFile, "attachment", ti => GetComposePage(ti)?.GetAttachMenu(false))
                .AsActionBarItem("attach_file", true, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu)),

            new ToolbarItemWithCheck(RenriVel.Mobile.Resources.UI.Settings.Signatures, "signature", (ti) => GetComposePage(ti)?.GetSignatureMenu())
                .AsActionBarItem("signatures", true, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu))
                .Bind(ToolbarItemWithCheck.IsVisibleProperty, nameof(HasSignatures), fallbackValue: true),
            new ToolbarItemWithCheck(RenriVel.Mobile.Resources.UI.Settings.Quicktexts, "quicktext", (ti) => GetComposePage(ti)?.GetQuickTextMenu())
                .AsActionBarItem("quicktexts", true, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu))
                .Bind(ToolbarItemWithCheck.IsVisibleProperty, nameof(HasQuickTexts), fallbackValue: true),
        });

        // add middle part
        result.AddRange(new ToolbarItemWithCheck[]
        {
            new ToolbarItemWithCheck(UI_base.Encrypt, "encrypt", order: ToolbarItemOrder.Default)
                .AsActionBarItem("encrypt", true, ti =>
                {
                    // Encrypt toggles the page property directly and sets
                    // encryptionButtonManuallyChanged, which marks the current state as chosen by
                    // the user.
                    var page = GetComposePage(ti);
                    if (page != null)
                    {
                        page.IsEncrypted = !page.IsEncrypted;
                        page.encryptionButtonManuallyChanged = true;
                    }
                })
                .Bind(ToolbarItemWithCheck.IsVisibleProperty, nameof(HasEncryptionCertificate), fallbackValue: true)
                .Bind(ToolbarItemWithCheck.IsCheckedProperty, nameof(IsEncrypted)),
            new ToolbarItemWithCheck(UI_base.Sign, "sign", order: ToolbarItemOrder.Default)
                .AsActionBarItem("sign", true, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu))
                .Bind(ToolbarItemWithCheck.IsVisibleProperty, nameof(HasSigningCertificate), fallbackValue: true)
                .Bind(ToolbarItemWithCheck.IsEnabledProperty, nameof(IsSignedEnabled), fallbackValue: true)
                .Bind(ToolbarItemWithCheck.IsCheckedProperty, nameof(IsSigned))
                .Assign(out signButton),
            new ToolbarItemWithCheck(UI_base.AttachImage, "image", ti => GetComposePage(ti)?.GetAttachMenu(true))
                .AsActionBarItem("attach_image", true, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu)),
        });

        // add right part
        if (UIUtils.IsTablet)
        {
            // Tablets put every HTML editor toolbar item straight into the action bar, so phones
            // never get these items individually.
            result.AddRange(HtmlEditorToolbar.GetActionBarItems());
        }
        else
        {
            // Phones get a single Format item, which calls ShowFontEditToolbar instead.
            result.Add(new ToolbarItemWithCheck(UI_base.Format, "font", order: ToolbarItemOrder.Default)
                .AsActionBarItem("format", true, (ti) => GetComposePage(ti)?.ShowFontEditToolbar()));
        }

        // The tracking group toggles page flags. The flag item has no check binding; when
        // IsFlagged is true it shows flag_red with tinting off, otherwise folder_flagged tinted.
        result.AddRange(new ToolbarItemWithCheck[]
        {
            new ToolbarItemWithCheck(RenriVel.Mobile.Resources.UI.Pages.WatchForReply, "watch_filled", order: ToolbarItemOrder.Default)
                .AsActionBarItem("watch_for_reply", false, (ti) => GetComposePage(ti)?.WatchForReply())
                .Bind(ToolbarItemWithCheck.IsCheckedProperty, nameof(IsWatched)),
            new ToolbarItemWithCheck(RenriVel.Mobile.Resources.UI.Pages.ReadReceipt, "receipt_read", order: ToolbarItemOrder.Default)
                .AsActionBarItem("receipt_read", false, (ti) =>
                {
                    var page = GetComposePage(ti);
                    if (page != null)
                    {
                        // The toggle only flips the property; the IsChecked binding below shows
                        // the new state.
                        page.HasReadReceipt = !page.HasReadReceipt;
                    }
                })
                .Bind(ToolbarItemWithCheck.IsCheckedProperty, nameof(HasReadReceipt)),
            new ToolbarItemWithCheck(RenriVel.Mobile.Resources.UI.Pages.DeliveryReceipt, "receipt_delivery", order: ToolbarItemOrder.Default)
                .AsActionBarItem("receipt_delivery", false, (ti) =>
                {
                    var page = GetComposePage(ti);
                    if (page != null)
                    {
                        // Same pattern as the read receipt: flip the flag and let the binding
                        // update the check mark.
                        page.HasDeliveryReceipt = !page.HasDeliveryReceipt;
                    }
                })
                .Bind(ToolbarItemWithCheck.IsCheckedProperty, nameof(HasDeliveryReceipt)),
            new ToolbarItemWithCheck(UI_base.Flag, "folder_flagged", order: ToolbarItemOrder.Default)
                .AsActionBarItem("mark_as_flagged", false, (ti) => { var page = GetComposePage(ti); if (page != null) { page.IsFlagged = !page.IsFlagged; } })
                .Bind(MenuItem.IconImageSourceProperty, nameof(IsFlagged), convert: (bool isFlagged) => isFlagged ? "flag_red" : "folder_flagged", fallbackValue: "folder_flagged")
                .Bind(ToolbarItemWithCheck.AllowTintProperty, nameof(IsFlagged), convert: (bool isFlagged) => !isFlagged, fallbackValue: true),
        });

        // The tag item's icon is tag when HasTag is true and tag_outline otherwise, both falling
        // back to tag_outline.
        result.AddRange(new ToolbarItemWithCheck[]
        {
            new ToolbarItemWithCheck(UI_base.Tags, "tag_outline", (ti) => GetComposePage(ti)?.GetTagsMenu())
                .AsActionBarItem("tags", false, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu))
                .Bind(MenuItem.IconImageSourceProperty, nameof(HasTag), convert: (bool hasTag) => hasTag ? "tag" : "tag_outline", fallbackValue: "tag_outline")
        });

        // The classification item exists only when the feature is enabled. Even then, its
        // IsVisible binding to IsClassificationEnabled can hide it, and GetShowMoreMenu then drops
        // it.
        if (App.MailClassificationFeature.Enabled)
        {
            result.AddRange(new ToolbarItemWithCheck[]
            {
                new ToolbarItemWithCheck(RenriVel.Mobile.Resources.Classification_base.ClassificationToolbarItem, "categories", ti => GetComposePage(ti)?.GetClassificationMenu())
                    .AsActionBarItem("classification", false, (ti) => GetComposePage(ti)?.FirstToolbarIconExecuteSubmenu(fromSubmenu))
                    .Bind(ToolbarItemWithCheck.IsVisibleProperty, nameof(IsClassificationEnabled), fallbackValue: true),
            });
        }

        return result;
    }

    /// <summary>
    /// Called for the overflow menu; it creates a fresh item set rather than reusing the bar's
    /// items, and replaces signToolbarButton each time.
    /// </summary>
    private IReadOnlyList<ToolbarItem> GetShowMoreMenu()
    {
        var result = new List<ToolbarItem>();

        // build full actionbar with buttons hidden in showmore menu
        var activeToolbarItems = GetActionBarItems(out var signButton, true);

        // translate full actionbar to the page item object for all font buttons ..
        activeToolbarItems.ForEach(ti =>
        {
            // Items whose AutomationId starts with "format_" bind to fontToolbar so their
            // properties resolve there; all others bind to this page.
            if (ti.AutomationId.StartsWith("format_"))
            {
                // .. send to font sub menu when button came from the font toolbar
                ti.BindingContext = this.fontToolbar;
            }
            else
            {
                // .. send to this page
                ti.BindingContext = this;
            }
        });

        // build showmore menu from full menu items ..
        var visibleLoaded = new List<ToolbarItem>();
        // The loaded items are narrowed in three passes: drop those the loader marks visible on
        // the bar, then those with IsVisible false, then those disabled. For example, 14 loaded
        // with 5 on the bar, one hidden and one disabled leave 7 entries.
        actionBarLoader.LoadTo(activeToolbarItems, visibleLoaded, false);

        // .. remove all item already visible because of not hidden by mobile settings
        visibleLoaded.RemoveAll(ti => ti.GetValue(ActionBarLoader.IsToolbarItemVisibleProperty) is bool b && b);

        // .. remove all item with buttons which are not visible by business logic
        visibleLoaded.RemoveAll(ti => ti is ToolbarItemWithCheck { IsVisible: false });

        // .. remove all item with buttons which are not enabled by business logic
        visibleLoaded.RemoveAll(ti => ti is ToolbarItemWithCheck && ti.IsEnabled == false);

        // remember signToolbarButton which is used to update sign button submenu differently for
        // toolbar button position and showmore button position
        this.signToolbarButton = signButton;
        // The sign item is stored before UpdateSignToolbarButtonMenu runs, so the update acts on
        // this menu's sign item.
        this.UpdateSignToolbarButtonMenu();

        // add all showmore menu buttons to result
        visibleLoaded.ForEach(ti => result.Add(ti));

        // at the end of the showmore menu always add toolbar customize button
        result.Add(new ToolbarItemWithCheck(
            RenriVel.Mobile.Resources.UI.Settings.CustomizeToolbar,
            "edit",
            async () =>
            {
                // The editor gets a new, unbound item list from GetActionBarItems and stores its
                // choices under ACTIONBAR_SETTINGS_KEY.
                var editor = new ToolbarEditView(
                    GetActionBarItems(out _),
                    ACTIONBAR_SETTINGS_KEY)
                {
                    Title = RenriVel.Mobile.Resources.UI.Settings.CustomizeToolbar,
                };

                // The editor opens as a settings sub page pushed onto this page's navigation
                // stack.
                await this.Navigation.PushAsync(new SettingsSubPage(false, editor));
            }));

        // reverse menu for right to left languages
        if (UIUtils.ReverseMenus)
        {
            // Reversing runs after the customize entry is added, so for right-to-left languages
            // that entry comes first.
            result.Reverse();
        }

        // build & use menu to root position of "show more" button
        return result;
    }
}
