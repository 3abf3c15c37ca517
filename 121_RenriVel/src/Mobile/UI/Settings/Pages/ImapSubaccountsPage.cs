/*
 * Shows either the delegated accounts or the public folders of an IMAP account as a list of
 * switches. An async factory fetches the available entries from the context, fills a bindable
 * list, and gives the page a copy of the context whose path sequence is a lazy projection of that
 * same list. Toggling a switch or adding a custom path changes the list and then reloads it from
 * the context. SelectedPaths reads the checked entries back out.
 */
using CommunityToolkit.Maui.Markup;
using RenriVel.Collections;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Settings.Pages.Controls;
using RenriVel.Mobile.UI.Settings.Stacks;
using RenriVel.Mobile.UI.Views;
using RenriVel.Protocols.Imap;

using static CommunityToolkit.Maui.Markup.GridRowsColumns;
using static CommunityToolkit.Maui.Markup.MarkupExtensions;
using IMAP = RenriVel.Protocols.Imap.Resources.UI;
using SettingsResources = RenriVel.Mobile.Resources.UI.Settings;

namespace RenriVel.Mobile.UI.Settings.Pages;

internal class ImapSubaccountsPage : SettingsSubPage
{
   /// <summary>
   /// Picks which context calls, titles and empty-view texts the page uses.
   /// </summary>
   private enum Kind { DelegatedAccounts, PublicFolders, }

   /// <summary>
   /// Must be awaited to get a page, because the constructor is private and leaves the context
   /// unset.
   /// </summary>
   public static async Task<ImapSubaccountsPage> CreateSharedAccountsPageAsync(MobileSubaccountsAndIgnoredPathsContext context)
   {
      if(context.Account is null)
         throw new ArgumentNullException(nameof(context.Account));

      var available = await context.GetAvailableDelegatedAccountsAsync()
                                 .ConfigureAwait(false);

      var page = new ImapSubaccountsPage(Kind.DelegatedAccounts);
      // ToArray fills the list once, so the UISubaccount objects stay the same instances that the
      // context projection below enumerates.
      page.availableSubaccounts.AddRange(available.Select(static a => new UISubaccount(a.Name, a.Path.Path, a.Path.Wildcard, a.Selected, a.Enabled))
                                                   .ToArray());

      // Select is deferred and reads the readonly list field, so the context copy always sees
      // current entries, including later toggles, clears and added paths.
      page.context = context with
      { DelegatedAccountPaths = page.availableSubaccounts.Select(static a => (a.Path, a.Wildcard, a.Selected, a.Enabled)) };

      return page;
   }

   public static async Task<ImapSubaccountsPage> CreateSharedFoldersPageAsync(MobileSubaccountsAndIgnoredPathsContext context)
   {
      if(context.Account is null)
         throw new ArgumentNullException(nameof(context.Account));

      var available = await context.GetAvailablePublicFoldersAsync()
                                 .ConfigureAwait(false);

      var page = new ImapSubaccountsPage(Kind.PublicFolders);
      page.availableSubaccounts.AddRange(available.Select(static a => new UISubaccount(a.Name, a.Path.Path, a.Path.Wildcard, a.Selected, a.Enabled))
                                                   .ToArray());

      // Same lazy projection as for delegated accounts, stored under the public-folder property
      // instead.
      page.context = context with
      { PublicFolderPaths = page.availableSubaccounts.Select(static a => (a.Path, a.Wildcard, a.Selected, a.Enabled)) };

      return page;
   }

   /// <summary>
   /// Builds a fresh array on each read; for example, three entries with only the second checked
   /// give one PathMatch with that entry's path and wildcard flag.
   /// </summary>
   public ImapAccountConfiguration.PathMatch[] SelectedPaths
   {
      get
      {
         var result = new List<ImapAccountConfiguration.PathMatch>();
         result.AddRange(availableSubaccounts.Where(static p => p.Selected)
                                             .Select(static p => new ImapAccountConfiguration.PathMatch(p.Path, p.Wildcard)));

         return result.ToArray();
      }
   }

   /// <summary>
   /// The base receives a content view wrapping a collection view, which the body below finds again
   /// by casting.
   /// </summary>
   private ImapSubaccountsPage(Kind kind) : base(false, new SettingsBaseContentView
   {
      Content = new CollectionViewEx()
   })
   {
      this.kind = kind;
      Title = kind switch
      {
         Kind.DelegatedAccounts => SettingsResources.ImapDelegatedAccounts,
         Kind.PublicFolders => SettingsResources.ImapPublicFolders,
         _ => throw new NotSupportedException()
      };
      ToolbarItems.Add(new DebounceToolbarItem(SettingsResources.ImapAddCustomPath,
                                               "add",
                                               AddCustomPath,
                                               ToolbarItemOrder.Secondary));

      // The cast and pattern check reach the collection view built in the base call; the template
      // and items source are set only if it is there.
      if(((SettingsBaseContentView)Content).Content is CollectionView cv)
      {
         cv.ItemTemplate = new DataTemplate(() =>
         {
            var result = new SettingsSwitchItem();
            result.Bind(SwitchItem.IsCheckedProperty, static (UISubaccount a) => a.Selected)
               .Bind(VisualElement.IsEnabledProperty, static (UISubaccount a) => a.Enabled)
               .Bind(SwitchItem.TitleProperty, static (UISubaccount a) => a.Name)
               .Bind(SwitchItem.SubtitleProperty, static (UISubaccount a) => a.DisplayPath);

            // IsChecked is bound, so the handler sees both user taps and binding updates.
            result.PropertyChanged += (s, e) =>
            {
               // While a reload rebuilds the list, newly bound items raise IsChecked changes that
               // must not write back or start another reload.
               if(updatingAvailableSubaccounts)
                  return;

               if(e.PropertyName == nameof(result.IsChecked))
               {
                  var subaccount = result.BindingContext as UISubaccount;
                  if(subaccount is not null)
                  {
                     // The setter ignores the value when the entry is disabled, but the reload
                     // still runs.
                     subaccount.Selected = result.IsChecked;
                     ReloadAccounts();
                  }
               }
            };

            return result;
         });

         // A read-only change-notifying view of the list, so Clear, AddRange and Add in this class
         // update the UI.
         cv.ItemsSource = availableSubaccounts.AsNotifyCollectionChangedReadOnlyList();
         cv.EmptyView = new EmptyView
         {
            Text = kind switch
            {
               Kind.DelegatedAccounts => IMAP.DelegatedAccounts_NoAutodetectedPaths,
               Kind.PublicFolders => IMAP.PublicFolders_NoAutodetectedPaths,
               _ => throw new NotSupportedException()
            }
         };
      }
   }

   /// <summary>
   /// Async void, so callers continue without waiting and exceptions are not returned to them.
   /// </summary>
   private async void ReloadAccounts()
   {
      // Yielding lets the property-changed handler that called this return before the list is
      // cleared and refilled.
      await Task.Yield();

      if(context is null)
         return;

      if(updatingAvailableSubaccounts)
         return;

      updatingAvailableSubaccounts = true;

      // The context reads the current selection through the lazy projection, so the result
      // reflects the toggle or addition that triggered this reload.
      var available = (kind switch
      {
         Kind.DelegatedAccounts => await context.GetAvailableDelegatedAccountsAsync(),
         Kind.PublicFolders => await context.GetAvailablePublicFoldersAsync(),
         _ => throw new NotSupportedException()
      }).ToArray();

      // Replaces every item with new objects, which the lazy projection will enumerate from now
      // on.
      availableSubaccounts.Clear();
      availableSubaccounts.AddRange(available.Select(static a => new UISubaccount(a.Name, a.Path.Path, a.Path.Wildcard, a.Selected, a.Enabled)));
      updatingAvailableSubaccounts = false;
   }

   private readonly BindableList<UISubaccount> availableSubaccounts = new();
   private readonly Kind kind;
   private MobileSubaccountsAndIgnoredPathsContext context = default!;
   private bool updatingAvailableSubaccounts;

   /// <summary>
   /// Bound to the toolbar item; returns quietly if no context has been set.
   /// </summary>
   private async Task AddCustomPath()
   {
      if(context is null)
         return;

      // Existing custom paths are passed to the path editor page along with the message.
      var existingPaths = (kind switch
      {
         Kind.DelegatedAccounts => await context.GetAvailableDelegatedAccountCustomPathsAsync(),
         Kind.PublicFolders => await context.GetAvailablePublicFolderCustomPathsAsync(),
         _ => throw new NotSupportedException()
      }).ToArray();

      var message = kind switch
      {
         Kind.DelegatedAccounts => IMAP.DelegatedAccounts_LoadFromSubfolders,
         Kind.PublicFolders => IMAP.PublicFolders_LoadFromSubfolders,
         _ => throw new NotSupportedException()
      };
      // The callback lets the editor validate a candidate path against the context for the current
      // kind.
      var page = new PathMatchPage(
         null,
         message,
         existingPaths,
         async g => await (kind switch
         {
            Kind.DelegatedAccounts => context.CheckIfNewDelegatedAccountPathIsValidAsync(g.Path),
            Kind.PublicFolders => context.CheckIfNewPublicFolderPathIsValidAsync(g.Path),
            _ => throw new NotSupportedException()
         }))
      { Title = IMAP.Subaccount_AddPath };
      // Resumes on the captured context so the list changes below run on the UI thread.
      await Navigation.PushAndAwaitReturnAsync(page).ConfigureAwait(true);

      if(page.Saved)
      {
         var newPath = page.Path;
         // Blank paths and paths already in the list are dropped, so saving a duplicate adds
         // nothing.
         if(newPath is not null &&
            !string.IsNullOrWhiteSpace(newPath) &&
            !availableSubaccounts.Any(a => a.Path == newPath))
         {
            // Wildcard entries are named "*" instead of a name derived from the path.
            var name = page.Wildcard ? "*" : context.GetNameFromPath(newPath);
            // New entries start selected and enabled, then the reload lets the context reconcile
            // them.
            availableSubaccounts.Add(new UISubaccount(name, newPath, page.Wildcard, true, true));
            ReloadAccounts();
         }
      }
   }

   /// <summary>
   /// Has no change notification, so bindings pick up values only when an item is bound.
   /// </summary>
   class UISubaccount
   {
      private bool _selected;
      public UISubaccount(string name, string path, bool wildcard, bool selected, bool enabled)
      {
         Name = name;
         Path = path;
         _selected = selected;
         Wildcard = wildcard;
         Enabled = enabled;
      }

      public string Name { get; }
      public string Path { get; }
      /// <summary>
      /// Wildcard entries are shown through a format resource with the path inserted.
      /// </summary>
      public string DisplayPath { get { return Wildcard ? string.Format(IMAP.Subaccounts_AllFrom, Path) : Path; } }
      public bool Selected
      {
         get => _selected;
         set
         {
            // A disabled entry keeps its selection whatever value is assigned.
            if(!Enabled)
               return;
            _selected = value;
         }
      }

      public bool Wildcard { get; set; }
      public bool Enabled { get; set; }
   }

   /// <summary>
   /// Centered secondary-colored label shown when the list has no items.
   /// </summary>
   private class EmptyView : ContentView
   {
      public string Text
      {
         get => label.Text;
         set => label.Text = value;
      }

      public EmptyView()
      {
         VerticalOptions = LayoutOptions.Fill;
         // The out parameter stores the label so the Text property can read and write it.
         Content = new LabelEx
         {
            VerticalOptions = LayoutOptions.Fill,
            VerticalTextAlignment = TextAlignment.Center,
            HorizontalTextAlignment = TextAlignment.Center,
         }.WithSecondaryTextColor(out label);
      }

      private LabelEx label = default!;
   }
}
