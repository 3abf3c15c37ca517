/*
 * Gives the base OAuth helper this application's client keys and secrets for each provider through
 * overrides. The Zoom and Google keys each pick one of two values, depending on whether the app
 * runs as a Microsoft Store app. A private constructor lets only TryCreate build instances, and
 * only for provider names the base class accepts. The login and token addresses can be moved to
 * another host by a registry value that is read on every access.
 */
using System;

namespace RenriVel.Accounts;

public sealed class OAuthHelper : OAuthHelperBase
{
	/// <summary>
	/// These static fields are set once, at type initialization, and the Zoom overrides below
	/// return them.
	/// </summary>
	public readonly static string ZOOM_APPLICATION_KEY = Licensing.MicrosoftStore.MicrosoftStoreAPI.IsStoreApp() ? "<ZOOM_STORE_APPLICATION_KEY>" : "<ZOOM_APPLICATION_KEY>";
	public readonly static string ZOOM_SECRET_KEY = Licensing.MicrosoftStore.MicrosoftStoreAPI.IsStoreApp() ? "<ZOOM_STORE_SECRET_KEY>" : "<ZOOM_SECRET_KEY>";
	protected override string GoogleApplicationKey { get; } = Licensing.MicrosoftStore.MicrosoftStoreAPI.IsStoreApp() ? "<GOOGLE_STORE_CLIENT_ID>" : "<GOOGLE_CLIENT_ID>";
	private OAuthHelper(string providerName) : base(providerName) { }
	/// <summary>
	/// Because of NotNullWhen(true), callers can use helper without a null check once this returns
	/// true.
	/// </summary>
	public static bool TryCreate(string providerName, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out OAuthHelper? helper)
	{
		if (OAuthHelperBase.CanCreate(providerName))
		{
			helper = new OAuthHelper(providerName);
			return true;
		}
		else
		{
			helper = default;
			return false;
		}
	}

	protected override bool GoogleDriveFullScopeSupport => true;
	protected override string MicrosoftOnlineKey => "<MICROSOFT_ONLINE_CLIENT_ID>";
	protected override string YahooApplicationKey => "<YAHOO_APPLICATION_KEY>";
	protected override string AOLApplicationKey => "<AOL_APPLICATION_KEY>";
	protected override string DropboxApplicationKey => "<DROPBOX_APPLICATION_KEY>";
	protected override string DropboxSecretKey => "<DROPBOX_SECRET_KEY>";
	protected override string ZoomApplicationKey => ZOOM_APPLICATION_KEY;
	protected override string ZoomSecretKey => ZOOM_SECRET_KEY;

	/// <summary>
	/// Zoom and Slack share one redirect base. The application's URI scheme is appended as a final
	/// path segment with a trailing slash, so a scheme "abc" gives a path ending in
	/// "/oauth/redirect/abc/".
	/// </summary>
	protected override Uri? GetZoomSuccessUri()
	{
		return new Uri("https://www.mailvendor.example/oauth/redirect/" + ApplicationProtocol + "/");
	}
	protected override Uri? GetSlackSuccessUri()
	{
		return new Uri("https://www.mailvendor.example/oauth/redirect/" + ApplicationProtocol + "/");
	}
	protected override string WebexApplicationKey => "<WEBEX_APPLICATION_KEY>";
	protected override string WebexSecretKey => "<WEBEX_SECRET_KEY>";
	protected override string GoToMeetingApplicationKey => "<GOTOMEETING_APPLICATION_KEY>";
	protected override string GoToMeetingSecretKey => "<GOTOMEETING_SECRET_KEY>";
	protected override string SlackApplicationKey => "<SLACK_APPLICATION_KEY>";
	protected override string SlackSecretKey => "<SLACK_SECRET_KEY>";
	protected override string LeitzCloudApplicationKey => "<LEITZCLOUD_APPLICATION_KEY>";
	protected override string LeitzCloudSecretKey => "<LEITZCLOUD_SECRET_KEY>";
	protected override string VBoxxCloudApplicationKey => "<VBOXXCLOUD_APPLICATION_KEY>";
	protected override string VBoxxCloudSecretKey => "<VBOXXCLOUD_SECRET_KEY>";
	protected override string FastMailApplicationKey => "<FASTMAIL_APPLICATION_KEY>";

	/// <summary>
	/// This value is read only once, when the type initializes, so a registry change takes effect
	/// only in a new process. Only the value 1 selects the old flow.
	/// </summary>
	static readonly bool s_UseOldOutlookComFlow = Utils.RegistrySettings.GetValue<int>("UseOldOutlookComFlow", 0) == 1;
	protected override bool UseOldOutlookComFlow => s_UseOldOutlookComFlow;
	protected override string ApplicationProtocol => BrandingUtils.ApplicationUriScheme;

	/// <summary>
	/// The registry value OAuthServiceUri, when set, names the address (scheme, host and port) at which the
	/// providers' sign-in service is reached; each provider's authorization and token paths stay as they are.
	/// </summary>
	public override Uri LoginUri => AtSignInService(base.LoginUri);
	public override Uri TokenUri => AtSignInService(base.TokenUri);

	private static Uri AtSignInService(Uri uri)
	{
		string service = Utils.RegistrySettings.GetValue<string>("OAuthServiceUri", null);
		// PathAndQuery starts with a slash, so it replaces any path in the setting. A setting
		// whose path is /x still yields the base's /auth?a=1 under the setting's scheme, host and
		// port. If the setting is missing or cannot be parsed, the base URI is returned unchanged.
		return Uri.TryCreate(service, UriKind.Absolute, out var serviceUri) ? new Uri(serviceUri, uri.PathAndQuery) : uri;
	}
}
