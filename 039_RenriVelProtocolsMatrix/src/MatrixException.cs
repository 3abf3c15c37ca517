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
	/// Null unless the inner exception is an HttpRequestException that carries a status code.
	/// </summary>
	public HttpStatusCode? StatusCode => (InnerException as HttpRequestException)?.StatusCode;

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
