/*
 * SMTP server settings on top of the shared bindable account configuration.
 */
namespace RenriVel.Smtp
{
	using Accounts;

	public interface ISmtpAccountConfiguration : IBindableAccountConfiguration
	{
		string Host { get; set; }
		int Port { get; set; }
		TlsType SSL { get; set; }
	}
}
