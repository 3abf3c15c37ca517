namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Non-generic subclass that closes the generic list over task items, so
	/// the type can be used where a generic control type cannot.
	/// </summary>
	public class controlTasksNonGenericParent : controlCategorizableItemList<Storage.Application.Task.TaskItem>
	{
		public controlTasksNonGenericParent()
		{ }
	}
}
