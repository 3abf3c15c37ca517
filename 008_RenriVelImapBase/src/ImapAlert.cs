/*
 * Defines the response codes that carry no arguments. Each type has a private constructor and one
 * shared object, created once and exposed through the internal static Instance property, so code
 * elsewhere obtains these codes through Instance rather than constructing them. ToString gives
 * back the bracketed code name.
 */
namespace RenriVel.Imap.Base;

/// <summary>
/// Every class below repeats this shape; only the text returned by ToString differs.
/// </summary>
public class ClientBugResponseCode : IResponseCode
{
	private ClientBugResponseCode()
	{

	}

	public override string ToString() => "[CLIENTBUG]";

	/// <summary>
	/// Initialized along with the type, so every access returns the same object.
	/// </summary>
	internal static ClientBugResponseCode Instance { get; } = new();
}

public class ServerErrorResponseCode : IResponseCode
{
	private ServerErrorResponseCode()
	{

	}

	/// <summary>
	/// The double underscores set this text apart from the plain names the other codes print.
	/// </summary>
	public override string ToString() => "[__SERVERERROR__]";

	internal static ServerErrorResponseCode Instance { get; } = new();
}

public class TooBigResponseCode : IResponseCode
{
	private TooBigResponseCode()
	{

	}

	public override string ToString() => "[TOOBIG]";

	internal static TooBigResponseCode Instance { get; } = new();
}

public class UnavailableResponseCode : IResponseCode
{
	private UnavailableResponseCode()
	{

	}

	public override string ToString() => "[UNAVAILABLE]";

	internal static UnavailableResponseCode Instance { get; } = new();
}

public class AuthenticationFailedResponseCode : IResponseCode
{
	private AuthenticationFailedResponseCode()
	{

	}

	public override string ToString() => "[AUTHENTICATIONFAILED]";

	internal static AuthenticationFailedResponseCode Instance { get; } = new();
}

public class BadUrlResponseCode : IResponseCode
{
	private BadUrlResponseCode()
	{

	}

	public override string ToString() => "[BADURL]";

	internal static BadUrlResponseCode Instance { get; } = new();
}

public class NonExistentResponseCode : IResponseCode
{
	private NonExistentResponseCode()
	{

	}

	public override string ToString() => "[NONEXISTENT]";

	internal static NonExistentResponseCode Instance { get; } = new();
}

public class ExpungeIssuedResponseCode : IResponseCode
{
	private ExpungeIssuedResponseCode()
	{

	}

	public override string ToString() => "[EXPUNGEISSUED]";

	internal static ExpungeIssuedResponseCode Instance { get; } = new();
}
