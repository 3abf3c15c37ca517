/*
 * Fluent helper that copies key/value pairs into an exception's Data dictionary and returns the
 * same exception.
 */
namespace RenriVel;

public static class ExceptionExtensions
{
	public static E WithData<E>(this E exception, params (string Key, object? Data)[] data)
		where E : System.Exception
	{
		foreach ((string key, object? obj) in data)
		{
			// Indexer assignment overwrites, so a repeated key keeps its last value.
			exception.Data[key] = obj;
		}

		return exception;
	}
}
