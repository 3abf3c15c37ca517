namespace RenriVel.Security
{
	using RenriVel.Storage.Data;
	using RenriVel.Storage;

	using System.Security.Cryptography.X509Certificates;
}
