namespace RenriVel.Protocols.Matrix;

/// <summary>
/// Keys under which extra facts about a failure are stored in <see cref="System.Exception.Data"/>.
/// </summary>
internal static class CommonExceptionData
{
	/// <summary>The subject of the failed operation, for example the name of the file being sent.</summary>
	public const string SubjectData = "Subject";
}
