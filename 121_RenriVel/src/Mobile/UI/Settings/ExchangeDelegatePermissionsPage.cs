/*
 * Lets the user edit an Exchange delegate's folder permission levels and meeting-copy flag, then
 * hands an edit result back to the page that pushed it. Each folder row stores its current level
 * in its BindingContext. SetLevel opens a picker over a shared option list and writes the chosen
 * level back into the row. Save copies the row levels and the flag onto the DelegateUser, sets
 * Result to Changed and pops; Delete sets Result to Removed and pops.
 */
using System;
using System.Threading.Tasks;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Pages;
using RenriVel.Mobile.UI.Sidebar;
using RenriVel.Mobile.UI.Views;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Maui.ApplicationModel;

namespace RenriVel.Mobile.UI.Settings;

public class ExchangeDelegatePermissionsPage : SettingsSubPage, IPageWithResult<ExchangeDelegationPage.EditResult>
{
    private readonly DelegateUser user;
    private readonly SettingsLabelWithSubtitle calendar;
    private readonly SettingsLabelWithSubtitle tasks;
    private readonly SettingsLabelWithSubtitle inbox;
    private readonly SettingsLabelWithSubtitle contacts;
    private readonly SettingsLabelWithSubtitle notes;
    /// <summary>
    /// Built once and shared by every picker: the four levels in the order None, Reviewer, Author,
    /// Editor, each labelled by GetName and unchecked at first.
    /// </summary>
    private readonly Option<DelegateFolderPermissionLevel>[] options = Array.ConvertAll(
    new[]
    {
        DelegateFolderPermissionLevel.None, DelegateFolderPermissionLevel.Reviewer, DelegateFolderPermissionLevel.Author,
        DelegateFolderPermissionLevel.Editor
    }, l => new Option<DelegateFolderPermissionLevel>(l, GetName(l), false));
    private bool receivesInvitations;

    private async Task SetLevel(LabelWithSubtitle item) 
    {
        // A row whose BindingContext holds no level is ignored, so each row needs a level before
        // it can be picked.
        if (item.BindingContext is not DelegateFolderPermissionLevel level) return;
        
        // The shared options keep their checkmarks from earlier pickers, so they are reset to show
        // only this row's current level.
        foreach (Option<DelegateFolderPermissionLevel> option in options) option.IsChecked = option.Key == level;

        PickOptionPage<DelegateFolderPermissionLevel> pickLevel = new(options);
        IPageWithResult<DelegateFolderPermissionLevel>.PageResult result =
            await Navigation.PushAndAwaitResultAsync(pickLevel, true, true, false);
        // A null result means the picker closed without a choice, and the row keeps its old level.
        if (result == null) return;

        DelegateFolderPermissionLevel permissionLevel = result.Result;
        // Save reads this BindingContext back by cast, so it has to hold a level.
        item.BindingContext = permissionLevel;
        item.Subtitle = GetName(permissionLevel);
    }

    private void Save() => Task.Run(async () =>
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            user.Permissions.CalendarFolderPermissionLevel = (DelegateFolderPermissionLevel)calendar.BindingContext;
            user.Permissions.ContactsFolderPermissionLevel = (DelegateFolderPermissionLevel)tasks.BindingContext;
            user.Permissions.InboxFolderPermissionLevel = (DelegateFolderPermissionLevel)inbox.BindingContext;
            user.Permissions.NotesFolderPermissionLevel = (DelegateFolderPermissionLevel)contacts.BindingContext;
            user.Permissions.TasksFolderPermissionLevel = (DelegateFolderPermissionLevel)notes.BindingContext;
            user.ReceiveCopiesOfMeetingMessages = receivesInvitations;
            // Result is set before the pop so the awaiting caller can read it after the pop.
            Result = ExchangeDelegationPage.EditResult.Changed;
            await Navigation.PopAsync();
        });
    });

    private void Delete() => Task.Run(async () =>
    {
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            // Only the result is set here; nothing on the delegate itself changes.
            Result = ExchangeDelegationPage.EditResult.Removed;
            await Navigation.PopAsync();
        });
    });

    public string Subtitle { get; private set; }
    public IPageWithResult<ExchangeDelegationPage.EditResult>.PageResult Result { get; set; }

    /// <summary>
    /// Any value outside the four listed levels is shown with the Unknown label.
    /// </summary>
    private static string GetName(DelegateFolderPermissionLevel level) => level switch
    {
        DelegateFolderPermissionLevel.None => Resources.UI.Settings.None,
        DelegateFolderPermissionLevel.Reviewer => Resources.UI.Settings.ReviewerCanRead,
        DelegateFolderPermissionLevel.Author => Resources.UI.Settings.AuthorCanReadAndCreate,
        DelegateFolderPermissionLevel.Editor => Resources.UI.Settings.EditorCanReadCreateModify,
        _ => Resources.UI.Settings.Unknown
    };

    private SubtitleView titleView;

    private void OnReceivesInvitationsChanged(bool v)
    {
        // The flag stays on this page until Save copies it to the user.
        receivesInvitations = v;
    }
}
