/*
 * Adjusts the Android SearchView behind the search bar. Its inner parts are found by resource
 * name: the search plate gets a transparent background and the magnifier icon is tinted with the
 * text colour. For a SearchBarEx, the close button clears the text and raises cancel, and
 * SelectionNeeded requests are answered with the inner text field's selection.
 */
using Android.Graphics;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using System.ComponentModel;

namespace RenriVel.Mobile.Droid.Handlers;

class SearchBarHandlerEx : SearchBarHandler
{
	protected override void ConnectHandler(SearchView platformView)
	{
		base.ConnectHandler(platformView);

		// Identifiers are looked up by name in the app package at run time.
		int searchPlateId = platformView.Context.Resources.GetIdentifier("search_plate", "id", platformView.Context.PackageName);
		platformView.FindViewById(searchPlateId).SetBackgroundColor(Color.Transparent);

		SetIconColor();

		if (VirtualView is SearchBarEx newSearchBarEx)
		{
			newSearchBarEx.SelectionNeeded += SearchBarEx_SelectionNeeded;

			int closeBtnId = platformView.Context.Resources.GetIdentifier("search_close_btn", "id", platformView.Context.PackageName);
			// Clears the text before raising cancel, so cancel handlers already see an empty bar.
			platformView.FindViewById(closeBtnId).Click += (_, _) =>
			{
				newSearchBarEx.Text = string.Empty;
				newSearchBarEx.SendCancelButtonClicked();
			};
		}
	}

	protected override void DisconnectHandler(SearchView platformView)
	{
		base.DisconnectHandler(platformView);

		if (VirtualView is SearchBarEx newSearchBarEx)
		{
			newSearchBarEx.SelectionNeeded -= SearchBarEx_SelectionNeeded;
		}
	}

	/// <summary>
	/// Re-tints the icon only when TextColor changes.
	/// </summary>
	private void Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == SearchBar.TextColorProperty.PropertyName)
		{
			SetIconColor();
		}
	}

	private void SetIconColor()
	{
		int searchMagIconId = Context.Resources.GetIdentifier("search_mag_icon", "id", PlatformView.Context.PackageName);
		var searchViewIcon = PlatformView?.FindViewById(searchMagIconId) as ImageView;
		searchViewIcon?.SetColorFilter(VirtualView.TextColor.ToPlatform());
	}

	/// <summary>
	/// Writes the current selection into the event args, so the shared view reads it synchronously
	/// after raising the event. An empty selection gives equal start and end.
	/// </summary>
	private void SearchBarEx_SelectionNeeded(object sender, SearchBarEx.SelectionNeededEventArgs e2)
	{
		int searchTextId = PlatformView.Resources.GetIdentifier("search_src_text", "id", PlatformView.Context.PackageName);
		var editText = PlatformView.FindViewById(searchTextId) as EditText;
		e2.SelStart = editText.SelectionStart;
		e2.SelEnd = editText.SelectionEnd;
	}
}
