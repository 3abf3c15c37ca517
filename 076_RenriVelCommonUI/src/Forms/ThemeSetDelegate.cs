/*
 * Event signature with the standard sender and an EventArgs that carries no data.
 */
using System;

namespace RenriVel.Common.UI.Forms
{
	public delegate void ThemeSetDelegate(object sender, EventArgs args);
}
