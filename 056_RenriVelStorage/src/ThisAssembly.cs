using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System;
using System.Reflection;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
	/// <summary>
	/// The version of the assembly being built.
	/// </summary>
	internal const string AssemblyVersion = "11.0.0.0";

	/// <summary>
	/// The informational version of the assembly being built.
	/// </summary>
	internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

	/// <summary>
	/// The version of the assembly being built with a Git commit ID (if available) appended after a plus sign, for <see cref="System.Reflection.AssemblyFileVersionAttribute" />.
	/// </summary>
	internal const string AssemblyFileVersion = "11.0.1577.0";

	/// <summary>
	/// The name of the assembly being built.
	/// </summary>
	internal const string AssemblyName = "RenriVel.Storage.Attachment";

	/// <summary>
	/// The name of the assembly being built.
	/// </summary>
	internal const string AssemblyTitle = "RenriVel.Storage.Attachment";

	/// <summary>
	/// The default namespace for source files in the assembly being built.
	/// </summary>
	internal const string RootNamespace = "RenriVel.Storage.Attachment";

	/// <summary>
	/// The Git commit ID for the assembly being built.
	/// </summary>
	internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

	/// <summary>
	/// The Git commit date for the assembly being built, using the ISO 8601 format.
	/// </summary>
	internal static readonly DateTime GitCommitDate = new DateTime(639295622000000000L, DateTimeKind.Utc);

	/// <summary>
	/// The Git commit author date for the assembly being built, using the ISO 8601 format.
	/// </summary>
	internal static readonly DateTime GitCommitAuthorDate = new DateTime(639295622000000000L, DateTimeKind.Utc);

	/// <summary>
	/// Indicates whether the assembly is built in a pre-release version context.
	/// </summary>
	internal const bool IsPrerelease = false;

	/// <summary>
	/// Indicates whether the assembly is built in the public release context.
	/// </summary>
	internal const bool IsPublicRelease = true;

	/// <summary>
	/// The build configuration for this assembly.
	/// </summary>
	internal const string AssemblyConfiguration = "Release";
}
