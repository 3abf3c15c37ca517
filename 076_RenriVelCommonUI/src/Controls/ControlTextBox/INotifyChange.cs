/*
 * Internal contract with one Notify method that takes a change string.
 */
namespace RenriVel.Common.UI.Controls.ControlTextBox
{
	internal interface INotifyChange
	{
		void Notify(string change);
	}
}
