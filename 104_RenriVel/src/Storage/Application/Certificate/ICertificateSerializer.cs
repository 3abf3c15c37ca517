namespace RenriVel.Storage.Application.Certificate
{
	using System.Security.Cryptography.X509Certificates;

	using RenriVel.Security;
	using RenriVel.Storage.Data;

	/// <summary>
	/// Serializer, that controls how certificates are stored (serialized) into storage and how are they
	/// deserialized after storage.
	/// </summary>
	/// <remarks>
	/// Every change on certificate stores new object to storage, that references to original certificate meesage. 
	/// E.g. trust flag can be changed in deserialized ICertificate instance, but cannot be changed in
	/// serialized X509Certificate2. This important can happen in case message contains original owner
	/// certificate information, but specified certificate is used for inner purposes.
	/// </remarks>
	public interface ICertificateSerializer
	{
		/// <summary>
		/// Serializes definition of digital certificate for user email address.
		/// </summary>
		/// <param name="certificate"></param>
		/// <returns></returns>
		byte[] Serialize(X509Certificate2 certificate);

		/// <summary>
		/// Deserializes definition of digital certificate for user email address.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="data"></param>
		X509Certificate2 Deserialize(ICertificate item, byte[] data);

		/// <summary>
		/// Updates certificate flags in store.
		/// </summary>
		/// <param name="flags"></param>
		/// <returns></returns>
		CertificateObjectFlags UpdateFlags(CertificateObjectFlags flags);
	}
}
