using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides quick access to version information stamped into the assembly by the build system.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
	/// <summary>
	/// The version number, excluding any pre-release tag or build metadata.
	/// e.g. "1.2.3"
	/// </summary>
	internal const string AssemblyVersion = "11.0.0.0";

	/// <summary>
	/// The file version number, e.g. "1.2.3.4"
	/// </summary>
	internal const string AssemblyFileVersion = "11.0.1267.0";

	/// <summary>
	/// The complete version number, including any pre-release tag or build metadata.
	/// e.g. "1.2.3-beta.4+5.gabcdef"
	/// </summary>
	internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

	/// <summary>
	/// The assembly configuration.
	/// </summary>
	internal const string AssemblyConfiguration = "Release";

	/// <summary>
	/// The assembly title.
	/// </summary>
	internal const string AssemblyTitle = "RenriVel.Import.Wab";

	/// <summary>
	/// The assembly name.
	/// </summary>
	internal const string AssemblyName = "RenriVel.Import.Wab";

	/// <summary>
	/// The assembly root namespace.
	/// </summary>
	internal const string RootNamespace = "RenriVel.Import.Wab";

	/// <summary>
	/// git commit identifier.
	/// </summary>
	internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

	/// <summary>
	/// git commit date
	/// </summary>
	internal static readonly DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);

	/// <summary>
	/// git commit author date
	/// </summary>
	internal static readonly DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);

	/// <summary>
	/// A value indicating whether this is a public release.
	/// </summary>
	internal const bool IsPublicRelease = true;

	/// <summary>
	/// A value indicating whether this is a pre-release.
	/// </summary>
	internal const bool IsPrerelease = false;
}
