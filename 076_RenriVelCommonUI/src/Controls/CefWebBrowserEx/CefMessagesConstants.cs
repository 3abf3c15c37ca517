namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

/// <summary>
/// Static constants or additional CEF messages.
/// </summary>
public static class CefMessagesConstants
{
	/// <summary>
	/// The common identifier for EvalJSString.
	/// </summary>
	public const string Guid = "__guid";
	/// <summary>
	/// The common identifier for Frame.
	/// </summary>
	public const string Frame = "__frame";
}
