namespace RenriVel.Protocols.AirSync.Protocol
{
	using System;
	using IO = System.IO;
	using System.Threading;
	using System.Xml;

	using HttpTools;

	using RenriVel.Protocols.Common;

	using Diagnostic = System.Diagnostics.Debug;

	/// <summary>
	/// A request is written through GetXmlWriter before GetResponse is called.
	/// </summary>
	internal interface IXmlCommandRequest
	{
		string Command { get; }
		/// <summary>
		/// Version of protocol to use
		/// </summary>
		Version Version { get; set; }
		/// <summary>
		/// Gets XmlWriter for adding request body.
		/// </summary>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		XmlWriter GetXmlWriter(CancellationToken cancellationToken);
		/// <summary>
		/// Gets response.
		/// </summary>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		IXmlCommandResponse GetResponse(CancellationToken cancellationToken);
	}

	/// <summary>
	/// Disposable because it holds the underlying response stream; dispose after reading.
	/// </summary>
	internal interface IXmlCommandResponse : IDisposable
	{
		/// <summary>
		/// A response may carry no body; check IsEmpty before reading XML.
		/// </summary>
		bool IsEmpty { get; }

		XmlReader GetXmlReader();
	}
}
