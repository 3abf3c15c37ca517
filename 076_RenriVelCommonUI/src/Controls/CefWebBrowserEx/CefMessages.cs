namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

/// <summary>
/// Common values for TypeScript WebViewToHost communication.
/// </summary>
public static class CefMessages
{
	/// <summary>
	/// Common value for eval attributes.
	/// </summary>
	public const string EvalJSString = "EvalJSString";

	/// <summary>
	/// Common value for functionCallback object.
	/// </summary>
	public const string FunctionCallback = "FunctionCallback";

	/// <summary>
	/// Common value for execJS object.
	/// </summary>
	public const string ExecuteJavaScript = "ExecJS";

	/// <summary>
	/// Common value for registerFunctionHandler object.
	/// </summary>
	public const string RegisterFunctionHandler = "RegisterFunctionHandler";

	/// <summary>
	/// Common value for uncaughtJSException attribute.
	/// </summary>
	public const string UncaughtJSException = "UncaughtJSException";

	/// <summary>
	/// Common value for contextCreated attribute.
	/// </summary>
	public const string ContextCreated = "ContextCreated";
}
