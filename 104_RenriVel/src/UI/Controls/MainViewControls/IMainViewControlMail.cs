/*
 * Mail main view control that can report the open message and check whether any selected item
 * carries a tag.
 */
using RenriVel.Storage.Mail;

namespace RenriVel.UI.Controls.MainViewControls;

internal interface IMainViewControlMail : IMainViewControl
{
	bool HasAnySelectedItemTag(string tag);

	IMailMessageItem CurrentMessage { get; }
}
