/*
 * Two-outcome return type: the static factories on Result build either a SuccessResult holding a
 * value or an ErrorResult holding an error. Callers check IsSuccess or IsError, then cast to the
 * matching subclass to read Value or Error, since the base exposes neither.
 */
namespace Licensing.Zaltavex;

#pragma warning disable S1694

public abstract class Result<TSuccess, TError>
{
    public abstract bool IsSuccess { get; }
    public abstract bool IsError { get; }

    public static SuccessResult<TSuccess, TError> Success(TSuccess data)
        => new(data);

    public static ErrorResult<TSuccess, TError> Error(TError error)
        => new(error);
}

public class SuccessResult<TSuccess, TError> : Result<TSuccess, TError>
{
    public SuccessResult(TSuccess value)
    {
        Value = value;
    }

    public override bool IsSuccess => true;
    public override bool IsError => false;

    public TSuccess Value { get; }
}

public class ErrorResult<TSuccess, TError> : Result<TSuccess, TError>
{
    public ErrorResult(TError error)
    {
        Error = error;
    }

    public override bool IsSuccess => false;
    public override bool IsError => true;

    public TError Error { get; }
}
