namespace RenriVel.Protocols.SmarterMail.Objects;

// The JSON shapes of the SmarterMail web API that SmarterMailJsonSourceGenerationContext lists. The members are those
// that the checked-in generator output of that context names. Each request carries the mail login, as the online
// meeting plugin API's do.

public class BaseRequest
{
	public string AuthUsername { get; set; } = string.Empty;
	public string AuthPassword { get; set; } = string.Empty;
	public string AuthProtocol { get; set; } = string.Empty;
}

public class DeleteSignatureRequest : BaseRequest
{
	public int Id { get; set; }
}

public class GetAliasesResponse
{
	public bool Success { get; set; }
	public List<Alias> Options { get; set; } = new();
}

/// <summary>One of the addresses the user may send as: Text is shown, Value is the address.</summary>
public class Alias
{
	public string Text { get; set; } = string.Empty;
	public string Value { get; set; } = string.Empty;
}

public class GetAutomaticRepliesResponse
{
	public AutoResponderSettings AutoResponderSettings { get; set; } = new();
}

/// <summary>Who outside the organisation gets the external reply.</summary>
public enum ExternalAudience
{
	None,
	ContactListOnly,
	All
}

public class AutoResponderSettings
{
	public bool Enabled { get; set; }
	public string Subject { get; set; } = string.Empty;
	public string Body { get; set; } = string.Empty;
	public bool IsHTML { get; set; }
	public bool UseActiveDateRange { get; set; }
	public DateTime? StartDateUtc { get; set; }
	public DateTime? EndDateUtc { get; set; }
	public bool AutoRespondOnDirectMailOnly { get; set; }
	public ExternalAudience ExternalAudience { get; set; }
	public string ExternalReply { get; set; } = string.Empty;
}

public class GetCategoriesResponse
{
	public List<Category> Categories { get; set; } = new();
}

public class Category
{
	public string Guid { get; set; } = string.Empty;
	public string Name { get; set; } = string.Empty;
	public int ColorIndex { get; set; }
	public bool IsDefault { get; set; }
}

public class GetSignaturesResponse
{
	public List<Signature> UserSignatures { get; set; } = new();
	public List<Signature> DomainSignatures { get; set; } = new();
}

public class Signature
{
	public int Id { get; set; }
	public string Name { get; set; } = string.Empty;
	public string Text { get; set; } = string.Empty;
}

public class SetAutomaticRepliesRequest : BaseRequest
{
	public AutoResponderSettings AutoResponderSettings { get; set; } = new();
}

public class SetCategoriesRequest : BaseRequest
{
	public List<Category> Categories { get; set; } = new();
}

public class SetSignatureRequest : BaseRequest
{
	public Signature SignatureConfig { get; set; } = new();
}

public class VersionResponse
{
	public string Version { get; set; } = string.Empty;
}

/// <summary>
/// One sender list (blocked or trusted): whole addresses and domains. It is read back as it is sent, with the login.
/// </summary>
public class BlackAndWhiteList : BaseRequest
{
	public List<string> Emails { get; set; } = new();
	public List<string> Domains { get; set; } = new();
}
