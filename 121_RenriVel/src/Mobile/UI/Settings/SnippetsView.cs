/*
 * Lists the snippets of one type (signatures or quick texts), either for editing and
 * drag-reordering or, in select mode, for picking one snippet that becomes the page result. The
 * list is built from App.Snippets on construction and after pull-to-refresh. It then follows the
 * shared collection through its CollectionChanged event, placing added or renamed items by binary
 * search. Snippets can be added blank, imported through a QR page, or imported from HTML files.
 * UpdatePriorities writes a dragged order back into snippet priorities, and runs before
 * rebuilding, before navigating to an import, when the list changes, and when the page is
 * detached.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.HtmlConversion;
using RenriVel.Mobile.Resources.UI;
using RenriVel.Mobile.UI.Effects;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Views;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Mail;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using System.Threading;
using Acr.UserDialogs;
using CommunityToolkit.Maui.Markup;
using Path = System.IO.Path;
using UI_Resources = RenriVel.Mobile.Resources.UI.Settings;

namespace RenriVel.Mobile.UI.Settings;

public class SnippetsView : DragAndDropCollectionViewSettingsView<UISnippet>, IPageWithResult<Snippet>
{
	#region Constants

	/// <summary>
	/// Two-way so that a selection made in ItemTappedAsync moves the tick drawn by the binding set
	/// up in ConfigureView.
	/// </summary>
	private static readonly BindableProperty PreselectedProperty = BindableProperty.Create(
		nameof(Preselected),
		typeof(Snippet),
		typeof(SnippetsView),
		null,
		BindingMode.TwoWay);

	#endregion

	private readonly SnippetType type;
	private readonly bool selectMode;

	public Snippet Preselected
	{
		get => (Snippet)GetValue(PreselectedProperty);
		set => SetValue(PreselectedProperty, value);
	}

	public IPageWithResult<Snippet>.PageResult? Result { get; set; }

	/// <summary>
	/// Refresh is offered only for signatures, and only when at least one account implements
	/// IServerSignaturesAccount; quick texts never refresh.
	/// </summary>
	private static bool CanRefresh(SnippetType type)
	{
		return type == SnippetType.Signature &&
			   App.AccountManager.AllAccounts.OfType<IServerSignaturesAccount>().Any();
	}

	/// <summary>
	/// Pull-to-refresh is turned off in select mode. The CollectionChanged subscription made at the
	/// end is removed in OnParentSet.
	/// </summary>
	public SnippetsView(SnippetType type, bool selectMode = false, Snippet? preselected = null)
		: base(pullToRefresh: !selectMode, canRefresh: CanRefresh(type))
	{
		this.type = type;
		this.selectMode = selectMode;
		Preselected = preselected;

		Title = type switch
		{
			SnippetType.Signature => UI_Resources.Signatures,
			SnippetType.QuickText => UI_Resources.Quicktexts,
			_ => ""
		};

		ToolbarItems.Add(new DebounceToolbarItem(UI_base.Add, "add", AddSnippet, ToolbarItemOrder.Primary));
		ToolbarItems.Add(new DebounceToolbarItem(UI_Resources.ImportFromQR, "qrcode", ImportFromQR, ToolbarItemOrder.Secondary));
		ToolbarItems.Add(new DebounceToolbarItem(UI_Resources.ImportFromFile, "existing_import", ImportFromFile, ToolbarItemOrder.Secondary));

		var emptyView = new EmptyView();
		emptyView.Label.Text = type switch
		{
			SnippetType.Signature => UI_Resources.NoSignaturesAvailable,
			SnippetType.QuickText => UI_Resources.NoQuicktextsAvailable,
			_ => ""
		};
		EmptyListView = emptyView;

		RefreshList();

		App.Snippets.CollectionChanged += Snippets_CollectionChanged;
	}

	protected override void ConfigureView(CollectionViewUniversalItem view)
	{
		view.Bind(CollectionViewUniversalItem.TitleProperty,
				  static (UISnippet s) => s.Name,
				  handlers: new (Func<UISnippet, object?>, string)[]
				  {
					  (s => s, nameof(UISnippet.Name))
				  });

		if (selectMode)
		{
			TintImageEffect.SetTintColor(view.RightImage, ThemeColors.Primary);
			// Combines Preselected with the row's item: the tick shows only where the unique ids
			// match. A null Preselected compares as Guid.Empty, so the "None" placeholder row gets
			// the tick.
			view.RightImage.Bind<Image, Snippet?, UISnippet?, string?>(Image.SourceProperty,
								 new Binding(nameof(Preselected), source: this),
								 new Binding("."),
								 convert: t =>
								 {
									 var item = t.Item2;
									 var snippet = t.Item1;

									 return item?.Snippet.UniqueId == (snippet?.UniqueId ?? Guid.Empty) ? "tick" : null;
								 });
		}
	}

	protected override async Task OnPullToRefreshAsync(CancellationToken cancellationToken)
	{
		// Runs off the UI thread. Cancellation is swallowed and other errors are shown as an
		// alert; RefreshList then rebuilds the list and clears the refresh spinner either way.
		await Task.Run(async () =>
		{
			try
			{
				await App.Snippets.RefreshServerSignaturesAsync(App.AccountManager.AllAccounts.OfType<IServerSignaturesAccount>(), cancellationToken).ConfigureAwait(false);
			}
			catch (OperationCanceledException) { }
			catch (Exception ex)
			{
				UserDialogs.Instance.Alert(ex.Message);
			}
		});

		RefreshList();
	}

	protected override async Task ItemTappedAsync(UISnippet item)
	{
		if (!selectMode)
		{
			var page = new SnippetPage(item);
			await Navigation.PushAsync(page);
			collectionView.SelectedItem = null;
		}
		else
		{
			// Tapping the placeholder row (Guid.Empty id) yields a null result and clears
			// Preselected.
			Result = Preselected = item.Snippet.UniqueId == Guid.Empty ? null : item.Snippet;

			await Navigation.PopAsync();
			collectionView.SelectedItem = null;
		}
	}

	private async Task AddSnippet()
	{
		var page = new SnippetPage(new UISnippet(new Snippet(type, string.Empty, 0, true, string.Empty, string.Empty)));

		await Navigation.PushAsync(page);
	}

	private async Task ImportFromQR()
	{
		// Saves any dragged order before leaving the page.
		UpdatePriorities();
		var qrReader = type switch
		{
			SnippetType.Signature => new SignatureImportByQRCodePage() as Page,
			_ => new QuickTextImportByQRCodePage(),
		};

		await Navigation.PushAsync(qrReader);
	}

	private async Task ImportFromFile()
	{
		bool hasPermission = await App.PlatformUtils.RequestExternalStorageAccessPermission(true);

		if (!hasPermission)
		{
			return;
		}

		var customFileTypes = new Dictionary<DevicePlatform, IEnumerable<string>>
			{
				{ DevicePlatform.Android, new[] { "text/html"} },
				{ DevicePlatform.iOS, new[] { "public.html"} },
			};
		var options = new PickOptions { PickerTitle = UI_Resources.ImportFromFile, FileTypes = new FilePickerFileType(customFileTypes) };
		// Null when the user cancels the picker; nothing is imported then.
		var results = (await FilePicker.PickMultipleAsync(options))?.ToArray();

		if (results is null)
		{
			return;
		}

		UpdatePriorities();

		foreach (var file in results)
		{
			try
			{
				Snippet snippet;
				using (var fs = await file.OpenReadAsync().ConfigureAwait(false))
				using (var htmlStream = new HtmlFilterStream(fs))
				{
					// A null result skips the file without a message.
					snippet = Snippet.FromStream(htmlStream, type)!;
					if (snippet is not null)
					{
						// Suffixes are built from the base name, not accumulated: with "sig" and
						// "sig_1" present, the loop tries "sig_1" and then settles on "sig_2".
						var name = snippet.Name = Path.GetFileNameWithoutExtension(file.FileName);
						int i = 1;
						while (App.Snippets.Where(t => t.Name == name).Any())
						{
							name = $"{snippet.Name}_{i}";
							i++;
						}

						snippet.Name = name;

						// A single file opens the editor. With several, each is added directly,
						// and the add event inserts it into this list.
						if (results.Length == 1)
						{
							var page = new SnippetPage(new UISnippet(snippet));
							await Navigation.PushAsync(page);
						}
						else
						{
							App.Snippets.Add(snippet);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are reported per file, and the remaining files are still processed.
				await UserDialogs.Instance.AlertAsync(ex.ToString());
			}
		}
	}

	private IEnumerable<Snippet> GetSnippetsByType()
	{
		return type switch
		{
			SnippetType.Signature => App.Snippets.SortedSignatures,
			SnippetType.QuickText => App.Snippets.SortedQuickTexts,
			_ => Enumerable.Empty<Snippet>()
		};
	}

	private async void RefreshList()
	{
		UpdatePriorities();

		var list = await Task.Run(() => GetSnippetsByType().Select(s => new UISnippet(s)).ToList());

		if (selectMode)
		{
			// Placeholder for choosing no snippet, given the maximum priority and always put at
			// index 0 of the select list.
			list.Insert(0, new UISnippet(new Snippet(Guid.Empty, type, UI_Resources.None, int.MaxValue, true, string.Empty, string.Empty)));
		}

		items.Clear();
		items.AddRange(list);

		if (refreshView is not null)
		{
			refreshView.IsRefreshing = false;
		}
	}

	private void Snippets_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<Snippet> e)
	{
		// Only the snippet list's own event args are handled; the Replace branch needs their
		// PropertyNames.
		if (e is not BaseSnippetList.NotifySnippetListChangedEventArgs args)
		{
			return;
		}

		if (e.Action == NotifyCollectionChangedAction.Add)
		{
			var addedSnippets = e.NewItems?.Where(s => s.Type == type).ToList();

			if (addedSnippets is not null and { Count: > 0 })
			{
				UpdatePriorities();

				foreach (var addedSnippet in addedSnippets)
				{
					var uiSnippet = new UISnippet(addedSnippet);
					// When no equal item exists, BinarySearch returns the complement of the
					// insertion point, e.g. -3 gives index 2. Items already present are left
					// alone.
					var index = items.BinarySearch(uiSnippet);
					if (index < 0)
					{
						items.Insert(~index, uiSnippet);
					}
				}
			}

			return;
		}

		if (e.Action == NotifyCollectionChangedAction.Remove)
		{
			var removedSnippets = e.OldItems?.Where(s => s.Type == type).ToList();
			if (removedSnippets is not null and { Count: > 0 })
			{
				foreach (var removedSnippet in removedSnippets)
				{
					var uiSnippet = items.FirstOrDefault(uit => uit?.UniqueId == removedSnippet.UniqueId);
					if (uiSnippet is not null)
					{
						items.Remove(uiSnippet);
					}
				}
			}
			return;
		}

		if (e.Action == NotifyCollectionChangedAction.Replace)
		{
			// Only name or priority changes can move an item, so other edits are ignored here.
			if (args.PropertyNames.Any(p => p is "name" or "priority"))
			{
				var oldSnippets = e.OldItems?.Where(s => s.Type == type).ToList();

				if (oldSnippets is not null and { Count: > 0 })
				{
					var newSnippets = e.NewItems?.Where(s => s.Type == type).ToList();

					if (newSnippets is not null and { Count: > 0 })
					{
						// Old and new lists of different length are not handled and leave the list
						// as is.
						if (oldSnippets.Count != newSnippets.Count)
						{
							return;
						}

						UpdatePriorities();

						foreach (var removedSnippet in oldSnippets)
						{
							var uiSnippet = items.FirstOrDefault(uis => uis?.UniqueId == removedSnippet.UniqueId);
							if (uiSnippet is not null)
							{
								items.Remove(uiSnippet);
							}
						}

						foreach (var addedSnippet in newSnippets)
						{
							var uiSnippet = new UISnippet(addedSnippet);
							var index = items.BinarySearch(uiSnippet);
							if (index < 0)
							{
								items.Insert(~index, uiSnippet);
							}
						}
					}
				}
			}
		}
	}

	protected override void OnParentSet()
	{
		base.OnParentSet();

		// A null parent means the page was removed: its order is saved and the handler is
		// detached.
		if (Parent is null)
		{
			UpdatePriorities();
			App.Snippets.CollectionChanged -= Snippets_CollectionChanged;
		}
	}

	private void UpdatePriorities()
	{
		// Runs only after the base view has flagged a reorder, and never in select mode.
		if (!selectMode && reordered)
		{
			var snippets = items
				.Where(uis => uis is not null)
				.Select(uis => uis.Snippet)
				.ToList();

			var sortedList = snippets.OrderBy(s => s, SnippetComparer.Instance).ToList();

			// Priorities are rewritten only when the shown order differs from SnippetComparer
			// order. With three items they get 3, 2, 1 from top to bottom.
			if (!snippets.SequenceEqual(sortedList))
			{
				for (int i = 0; i < snippets.Count; i++)
				{
					snippets[i].Priority = snippets.Count - i;
				}
			}

			reordered = false;
		}
	}
}
