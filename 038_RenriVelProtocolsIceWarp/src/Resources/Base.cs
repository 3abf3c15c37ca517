namespace RenriVel.Protocols.IceWarp
{
	/// <summary>
	/// The IceWarp texts (automatic-reply options, chat errors), in their plain English form (the first commit has
	/// no .resx).
	/// </summary>
	internal static class Base
	{
		internal static string AutomaticRepliesOptionDisabled => "Do not respond";
		internal static string AutomaticRepliesOptionRespondAlways => "Respond always";
		internal static string AutomaticRepliesOptionRespondOnce => "Respond once";
		internal static string AutomaticRepliesOptionRespondAgainAfterAPeriod => "Respond again after a period";
		internal static string AutomaticRepliesOptionRespondAgainAfterAPeriodLabel => "Days before responding again:";
		internal static string MissingPermissions => "You do not have the permissions needed for this action.";
		internal static string UnknownError => "An unknown error occurred.";
	}
}
