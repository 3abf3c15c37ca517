/*
 * Records how an edit was confirmed: by mouse click, Tab, Enter or another key.
 */
namespace RenriVel.UI.Controls.TextBox;

public enum ConfirmationSource
{
	MouseClick,
	KeyTab,
	KeyEnter,
	KeyOther
}
