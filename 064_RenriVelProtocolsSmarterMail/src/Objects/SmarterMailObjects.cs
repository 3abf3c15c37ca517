namespace RenriVel.Protocols.SmarterMail.Objects;

// The JSON shapes of the SmarterMail web API that SmarterMailJsonSourceGenerationContext lists. The members are those
// that the checked-in generator output of that context names; no code reads the others yet.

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
}

public class GetAutomaticRepliesResponse
{
}

public class GetCategoriesResponse
{
}

public class GetSignaturesResponse
{
}

public class SetAutomaticRepliesRequest : BaseRequest
{
}

public class SetCategoriesRequest : BaseRequest
{
}

public class SetSignatureRequest : BaseRequest
{
}

public class VersionResponse
{
}

public class BlackAndWhiteList
{
}
