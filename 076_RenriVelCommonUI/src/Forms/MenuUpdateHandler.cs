namespace RenriVel.Common.UI.Forms
{
	/// <summary>
	/// Wrapper class for a type of event raised when a 
	/// <see cref="FormManager"/> modifies a menu.
	/// </summary>
	public delegate void MenuUpdateHandler(
        object sender,
        MenuUpdateEventArgs args);
}
