/*
 * Exception types and server error codes for the licensing client. The client's async calls catch
 * every failure and rethrow it wrapped in the base ZaltavexLicensingException. The more specific
 * types, and any network or parsing exception, therefore reach callers as its InnerException.
 */
namespace Licensing.Zaltavex;

public class ZaltavexLicensingException : Exception
{
    public ZaltavexLicensingException()
    {
    }

    public ZaltavexLicensingException(string message)
        : base(message)
    {
    }

    public ZaltavexLicensingException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

public class UnexpectedServerResponseException : ZaltavexLicensingException
{
    public UnexpectedServerResponseException(string message)
        : base(message)
    {
    }
}

public class SignatureVerificationException : ZaltavexLicensingException
{
    public SignatureVerificationException(string message)
        : base(message)
    {
    }

    public SignatureVerificationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
/// Values of the error element in a failed server response; only ACTIVATION_INACTIVE is compared by
/// the client, where it turns a failed verification into an Invalid result instead of an exception.
/// </summary>
public class ZaltavexApiErrorCodes
{
    public const string INVALID_DATA = "zaltavex:license:error:invalid_data";
    public const string INVALID_XML = "zaltavex:license:error:invalid_xml";
    public const string SECRET_ERROR = "zaltavex:license:error:secret_error";
    public const string ACTIVATION_NOT_FOUND = "zaltavex:license:error:activation_not_found";
    public const string ACTIVATION_INACTIVE = "zaltavex:license:error:inactive";
    public const string INVALID_REQUEST = "zaltavex:license:error:invalid_request";
    public const string PURCHASEID_NOT_VALID = "zaltavex:license:error:purchaseid_not_valid";
}
