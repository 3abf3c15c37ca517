/*
 * Makes labels long-clickable and their text selectable, so users can select and copy it.
 */
using AndroidX.AppCompat.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;

namespace RenriVel.Mobile.Droid.Handlers;

public class SelectableLabelHandler : LabelHandler
{
	protected override void ConnectHandler(AppCompatTextView platformView)
	{
		base.ConnectHandler(platformView);

		platformView.LongClickable = true;
#pragma warning disable XAOBS001 // Type or member is obsolete
		platformView.SetTextIsSelectable(true);
#pragma warning restore XAOBS001 // Type or member is obsolete
	}
}
