/*
 * Serializes the mobile app's settings to XML through SettingsExporter, passing the app-wide
 * settings, managers and a key converter to the base constructor. It fixes the brand name and
 * picks the platform at runtime. It writes its own account elements for XMPP, DAV and team chat
 * accounts and hands every other account type back to the base. Internet calendars produce no
 * output here, and web calendar accounts are recognized by protocol name.
 */
using System;
using System.Xml;
using System.Text;
using System.Globalization;

using RenriVel;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.Security;
using RenriVel.Commands;
using RenriVel.QuickActions;
using RenriVel.Categories;
using RenriVel.Filters;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.IceWarp.Chat;

using RenriVel.Mobile;

namespace RenriVel.Mobile.Exporters.Settings;

public class SettingsExport : SettingsExporter
{
	protected override string BrandName => BrandingUtils.ShortBrandName;
	/// <summary>
	/// Any runtime other than iOS is reported as an Android smartphone.
	/// </summary>
	protected override Platform Platform => System.OperatingSystem.IsIOS() ? Platform.AppleSmartphone : Platform.AndroidSmartphone;

	public SettingsExport()
		: base(
			App.Settings,
			ServerSettings.Instance,
			App.AccountManager,
			App.CategoryManager,
			App.MailFilterManager,
			null, App.Snippets,
			App.Templates,
			App.SecurityManager,
			new KeysConverter()
		)
	{
	}

	/// <summary>
	/// A new settings object is built on each access, so a caller can change it without affecting
	/// later callers.
	/// </summary>
	public static XmlWriterSettings DefaultXmlWriterSettings => new()
	{
		Encoding = System.Text.Encoding.UTF8,
		Indent = true,
		IndentChars = new string(' ', 2),
		NewLineHandling = NewLineHandling.Replace,
		NewLineChars = Environment.NewLine
	};

	/// <summary>
	/// Left empty, so no internet calendar elements are written.
	/// </summary>
	protected override void WriteInternetCalendars(XmlWriter xml)
	{
	}

	protected override void WriteAccountConfiguration(XmlWriter xml, IAccountConfiguration accountConfiguration)
	{
		if (accountConfiguration is JabberAccountConfiguration jabberConfiguration)
		{
			xml.WriteElementString("Type", "XMPP");
			xml.WriteElementString("Server", jabberConfiguration.Host);
			xml.WriteElementString("Port", jabberConfiguration.Port.ToString(CultureInfo.InvariantCulture));
			xml.WriteElementString("SSL", jabberConfiguration.UseSSL ? "on" : "off");
			// Written as on when the credential username is exactly the account name, otherwise
			// off.
			xml.WriteElementString("DomainRequired", jabberConfiguration.Credentials.Username.Equals(jabberConfiguration.AccountName) ? "on" : "off");
			xml.WriteElementString("ServerDomain", jabberConfiguration.ServerDomain);
		}
		else if (accountConfiguration is CalDavAccountConfiguration calDavConfiguration)
		{
			// The mask bits are checked in order: without the CardDav bit the type is CalDav,
			// without the CalDav bit it is CardDav, and with both bits it is Dav. A mask with
			// neither bit also yields CalDav.
			if ((calDavConfiguration.DavOptionsMask & DavOptions.CardDav) == 0)
				xml.WriteElementString("Type", "CalDav");
			else if ((calDavConfiguration.DavOptionsMask & DavOptions.CalDav) == 0)
				xml.WriteElementString("Type", "CardDav");
			else
				xml.WriteElementString("Type", "Dav");

			xml.WriteElementString("Server", calDavConfiguration.Host);
			xml.WriteElementString("DomainRequired", calDavConfiguration.Credentials.Username.Equals(calDavConfiguration.AccountName) ? "on" : "off");
		}
		else if (accountConfiguration is IceWarpChatAccountConfiguration chatConfiguration)
		{
			xml.WriteElementString("Type", "X-ICEWARP-TEAMCHAT");
			xml.WriteElementString("Server", chatConfiguration.Server);
		}
		else
		{
			// Account types not matched above use the base exporter's format.
			base.WriteAccountConfiguration(xml, accountConfiguration);
		}
	}

	protected override bool IsWebCalAccount(IAccountConfiguration accountConfiguration)
	{
		// Identified by an exact, case-sensitive match on the protocol name.
		return accountConfiguration.ProtocolName == "Web Calendar";
	}
}
