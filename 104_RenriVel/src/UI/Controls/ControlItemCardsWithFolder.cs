/*
 * Binds the card list to a view provider: setting Folder builds the item list with CreateView on
 * the calling thread, while SetFolderAsync and version-change events build it on a background task
 * and hand the result back to the control's thread. A cancellation token source ties each
 * background build to the current provider, so a newer request or disposal abandons the older one.
 * A waiting overlay appears only if a build is still running after 100 ms. Letters typed within
 * one second build a prefix that ScrollToText finds by binary search in the sorted list.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Zobrazuje nejrůznější položky v podobě karet a umožňuje interakci s nimi.
	/// </summary>
	public class ControlItemCardsWithFolder<T> : ControlItemCards<T> where T : class
	{
		IViewProvider folder;
		/// <summary>
		/// Version of the provider's view when the list was last built; lets the same provider
		/// trigger a rebuild once its version moves on.
		/// </summary>
		object viewVersionId;
		Folder folderNew;
		/// <summary>
		/// Time of the last accepted keypress; a gap of more than 1000 ms starts a new prefix.
		/// </summary>
		DateTime lastLetterLookup;

		/// <summary>Vrací nebo nastavuje adresář, který obsahuje zprávy, které se zobrazují.</summary>		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenriVel.Storage.Application.IViewProvider Folder {
			get { return folder; }
			// Rebuilds only when the provider or its view version has changed.
			set { SetFolderInternal(value, true); }
		}

		/// <summary>
		/// Nový adresář.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenriVel.Storage.Application.Folder FolderNew
		{
			get { return folderNew; }
			set { folderNew = value; }
		}

		/// <summary>
		/// Adresář používaný pro sloupce.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenriVel.Storage.Application.Folder FolderColumns { get; set; }



		/// <summary>
		/// Primární řazení položek.
		/// </summary>
		/// <remarks>
		/// Pokud tuto vlastnost nepřepíšete, je vráceno prázdné řazení.
		/// </remarks>
		public virtual SortField PrimarySortField
		{
			get
			{
				return new SortField("", SortField.SortOrder.Ascending);
			}
		}
		/// <summary>
		/// Sekundární řazení položek.
		/// </summary>
		/// <remarks>Pokud tuto vlastnost nepřepíšete, je vráceno prázdné řazení.</remarks>
		public virtual SortField SecondarySortField
		{
			get
			{
				return new SortField("", SortField.SortOrder.Ascending);
			}
		}

		/// <summary>
		/// Indikuje, zda se při psaní písmen přesouvá výběr na odpovídající položku.
		/// </summary>
		[DefaultValue(true)]
		public bool UseLetterLookup { get; set; } = true;

		string letterLookupString = "";

		/// <summary>
		/// Vytváří instanci třídy <see cref="ControlItemCardsWithFolder{T}"/>.
		/// </summary>
		public ControlItemCardsWithFolder()
		{
		}


		/// <summary>
		/// Uvolní prostředky používané kontrolou.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Cancel a pending background build first so its result is never applied to a
			// disposing control; clearing Folder then detaches the version-change handler.
			CancelAsyncCreateView();

			if (!UIUtils.DesignMode && disposing)
			{
				this.Folder = null;
			}

			base.Dispose(disposing);
		}


		/// <summary>
		/// Nastaví asynchronně pohled na zadaný adresář. 
		/// </summary>
		public void SetFolderAsync(IViewProvider folder)
		{
			SetFolderInternal(folder, false);
		}


		private void SetFolderInternal(IViewProvider newFolder, bool synchronous)
		{
			CancellationToken cancellationToken;

			// object.Equals treats two null version ids as equal, so a provider without versions
			// rebuilds only when the instance changes.
			if (folder != newFolder
				||
				(folder != null && !object.Equals(folder.ViewVersionId, this.viewVersionId)))
			{

				if (folder != null)
				{
					// Detach from the old provider so its later version changes no longer trigger
					// rebuilds here.
					folder.ViewVersionIdChanged -= this.Folder_ViewVersionIdChanged;
				}

				this.folder = newFolder;
				this.viewVersionId = newFolder?.ViewVersionId;

				if (folder != null)
				{
					folder.ViewVersionIdChanged += this.Folder_ViewVersionIdChanged;
				}

				if (this.IsDisposed || this.Disposing)
				{
					return;
				}

				// Cancel the previous build before destroying the view, so a stale result cannot
				// replace the new one.
				this.CancelAsyncCreateView();
				this.DestroyView();

				if (folder != null)
				{
					if (synchronous)
					{
						var view = CreateView(folder, CancellationToken.None);
						this.SetItemList(view);
						this.OnViewChanged();
						return;
					}

					// Read by BeforeAsyncCreateView after its delay to decide whether the overlay
					// is still needed; cleared only once the result is applied.
					creatingView = true;
					asyncCreateViewTokenSource = new CancellationTokenSource();
					cancellationToken = asyncCreateViewTokenSource.Token;

					this.BeforeAsyncCreateView();

					// The token is checked before the work, after CreateView and again on the
					// control's thread, because cancellation can arrive at any of those points.
					Task.Run(() =>
					{
						if (cancellationToken.IsCancellationRequested)
						{
							return;
						}

						if (this.IsDisposed || this.Disposing)
						{
							return;
						}

						var view = this.CreateView(folder, cancellationToken);

						if (cancellationToken.IsCancellationRequested)
						{
							return;
						}

						RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, () =>
						{
							if (cancellationToken.IsCancellationRequested)
							{
								return;
							}

							this.SetItemList(view);
							this.OnViewChanged();
							this.AfterAsyncCreateView();
							creatingView = false;
						});
					});

					return;
				}

				// A null provider leaves an empty list.
				this.SetItemList(null);
			}
		}

		ControlWaiting controlWaiting;
		bool creatingView;

		CancellationTokenSource asyncCreateViewTokenSource;

		private void CancelAsyncCreateView()
		{
			if (asyncCreateViewTokenSource != null)
			{
				asyncCreateViewTokenSource.Cancel();
				asyncCreateViewTokenSource = null;
			}
		}

		/// <summary>
		/// async void: returns at once, and the 100 ms wait keeps the overlay from flashing for
		/// short builds. The overlay is created once and reused.
		/// </summary>
		private async void BeforeAsyncCreateView()
		{
			// Do not show the working screen if it will take less than 100ms.
			await Task.Delay(100);

			if (this.creatingView)
			{
				if (controlWaiting == null)
				{
					controlWaiting = new ControlWaiting
					{
						Dock = DockStyle.Fill
					};

					this.Controls.Add(controlWaiting);

					Themes.ThemeSetter.SetThemeForControl(controlWaiting);
				}
				else
				{
					controlWaiting.Visible = true;
				}

				this.ShowNoItemsText = false;

				this.Invalidate();
			}
		}

		/// <summary>
		/// Hides the overlay and restores the no-items text hidden while waiting.
		/// </summary>
		private void AfterAsyncCreateView()
		{
			if (controlWaiting != null)
			{
				controlWaiting.Visible = false;
			}

			ShowNoItemsText = true;

			Invalidate();
		}

		/// <summary>Volána po změně vnitřních prvků ve vnitřním adresáři <see cref="Folder"/>.</summary>
		protected virtual void OnViewChanged() { }




		private void Folder_ViewVersionIdChanged(object sender, EventArgs e)
		{
			// The event may arrive on another thread, so the rebuild is marshalled to the
			// control's thread; it passes the guard only because the version id changed.
			Marshalling.SafeBeginInvoke(this, () =>
			{
				SetFolderAsync(this.Folder);
			});
		}


		/// <summary>
		/// Vybere první položku, jejíž text začíná zadaným znakem.
		/// </summary>
		public void ScrollToLetter(char letter)
		{
			ScrollToText(Convert.ToString(letter));
		}


		/// <summary>
		/// Vybere první položku, jejíž text začíná zadaným textem, případně nejbližší následující položku.
		/// </summary>
		public void ScrollToText(string text)
		{
			// Binary search for the earliest item starting with text; on a match it keeps
			// searching left. Example: items Alice, Bob, Carl and text "b": middle 1 matches, high
			// becomes 0, Alice sorts lower, the loop ends and Bob is chosen.
			int foundIndex = -1;

			if (itemList == null || ((ICollection<T>)itemList).Count == 0)
			{
				return;
			}

			int low = 0;
			int high = ((ICollection<T>)itemList).Count - 1;

			while (low <= high)
			{
				int middle = low + ((high - low) >> 1);
				int comparison;

				// Both strings are cut to the shorter length, so only the common prefix is
				// compared through the callback's keys.
				if (PrimarySortField.LocalizationCallback != null)
				{
					string itemText = GetItemText(((IList<T>)itemList)[middle]);
					int length = Math.Min(itemText.Length, text.Length);
					IComparable localizedItemText = PrimarySortField.LocalizationCallback(itemText.Substring(0, length));
					IComparable localizedText = PrimarySortField.LocalizationCallback(text.Substring(0, length));
					comparison = localizedItemText.CompareTo(localizedText);
				}
				else
				{
					// Compares at most text.Length characters of each string, ignoring case, so an
					// item matches when it starts with text.
					comparison = string.Compare(GetItemText(((IList<T>)itemList)[middle]), 0, text, 0, text.Length, true);
				}

				if (comparison == 0)
				{
					if (foundIndex == -1)
					{
						foundIndex = middle;
					}
					else
					{
						if (middle > foundIndex)
						{
							break;
						}

						foundIndex = middle;
					}
				}

				if (comparison < 0)
				{
					low = middle + 1;
				}
				else
				{
					high = middle - 1;
				}
			}

			// Without a match, low is the first item sorting after text; "z" in the list above
			// gives low 3, clamped to Carl at index 2.
			if (foundIndex == -1)
			{
				foundIndex = Math.Min(low, ((ICollection<T>)itemList).Count - 1);
			}

			if (foundIndex > -1)
			{
				T item = ((IList<T>)itemList)[foundIndex];
				// Selection becomes just this item, which is also focused and scrolled into view.
				selectedItems.Clear();
				selectedItems.Add(item);
				setFocusedItem(item, false);
				ScrollToItem(item);
				Invalidate();
			}
		}


		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (char.IsLetterOrDigit(e.KeyChar) && UseLetterLookup && itemList != null)
			{
				// Keys typed within one second are appended, so typing "b" then "o" searches for
				// "bo".
				if (DateTime.Now > lastLetterLookup + TimeSpan.FromMilliseconds(1000))
				{
					letterLookupString = e.KeyChar.ToString();
				}
				else
				{
					letterLookupString += e.KeyChar;
				}

				lastLetterLookup = DateTime.Now;
				ScrollToText(letterLookupString);
			}

			base.OnKeyPress(e);
		}


		/// <summary>
		/// <inheritdoc/>
		/// </summary>
		protected override bool ShouldShowNoItemsContextMenu()
		{
			// The menu is offered only when FolderNew is set.
			return folderNew != null;
		}
	}
}
