/*
 * Pairs an immutable numeric button identifier with the text shown for it.
 */
namespace RenriVel.UI.Operations
{
	public class OperationButton
	{
		public readonly int ButtonId;

		public readonly string ButtonText;

		public OperationButton(int buttonId, string buttonText)
		{
			ButtonId = buttonId;
			ButtonText = buttonText;
		}
	}
}
