using System;
using System.Net;
using System.Net.Http;

namespace RenriVel.Protocols.Matrix;

public class MatrixException : Exception
{
	public string? JsonResponse { get; set; }
	public string? ErrorCode { get; set; }
	public string? ServerMessage { get; set; }
	/// <summary>
	/// The status code of the failed response; null when the error came without one.
	/// </summary>
	public HttpStatusCode? StatusCode { get; set; }

	public MatrixException()
	{
	}

	public MatrixException(string message) 
		: base(message)
	{
	}

	public MatrixException(string message, Exception innerException) 
		: base(message, innerException)
	{
	}
}
