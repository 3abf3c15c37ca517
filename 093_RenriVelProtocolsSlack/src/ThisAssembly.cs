using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides compile-time metadata about the assembly, as set by command line properties passed to the compiler
/// </summary>
/// <remarks>
/// This file is automatically regenerated when the project is built. Any changes made to it will be overwritten.
/// Learn more: https://www.nuget.org/packages/Nerdbank.GitVersioning
/// </remarks>
[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly {
	/// <summary>
	/// Gets the commit ID for the HEAD commit of the repository at the time this assembly was built.
	/// </summary>
	internal const string GitCommitId = "b90e8b080e08dd95999a8d745970a55e672928a6";

	/// <summary>
	/// Gets the value of $(Configuration) when this assembly was built.
	/// </summary>
	internal const string AssemblyConfiguration = "Release";

	/// <summary>
	/// Gets a value indicating whether the HEAD commit of the repository at the time this assembly was built
	/// was marked with a 'prerelease' tag.
	/// </summary>
	internal const bool IsPrerelease = false;

	/// <summary>
	/// Gets a value indicating whether the HEAD commit of the repository at the time this assembly was built
	/// was marked with a 'release' tag.
	/// </summary>
	internal const bool IsPublicRelease = true;

	/// <summary>
	/// Gets a string like 1.2.3-beta.4+gCOMMITID describing the assembly version.
	/// </summary>
	internal const string AssemblyInformationalVersion = "11.0.1841+b90e8b080e";

	/// <summary>
	/// Gets the value of $(AssemblyName) when this assembly was built.
	/// </summary>
	internal const string AssemblyName = "RenriVel.Protocols.Slack";

	/// <summary>
	/// Gets the file version as defined by Nerdbank.GitVersioning.
	/// </summary>
	internal const string AssemblyFileVersion = "11.0.1841.0";

	/// <summary>
	/// Gets the assembly version, equal to $(ApiVersion) for public releases.
	/// </summary>
	internal const string AssemblyVersion = "11.0.0.0";

	/// <summary>
	/// Gets the value of $(RootNamespace) when this assembly was built.
	/// </summary>
	internal const string RootNamespace = "RenriVel.Protocols.Slack";

	/// <summary>
	/// Gets the value of the $(Title) property.
	/// </summary>
	internal const string AssemblyTitle = "RenriVel.Protocols.Slack";

	/// <summary>
	/// Gets the timestamp of the HEAD commit at the time this assembly was built.
	/// </summary>
	/// <remarks>
	/// The value always has its <see cref="DateTime.Kind"/> property set to <see cref="DateTimeKind.Utc"/>.
	/// </remarks>
	internal static readonly DateTime GitCommitDate = new DateTime(639317136120000000L, DateTimeKind.Utc);

	/// <summary>
	/// Gets the timestamp of the HEAD commit at the time this assembly was built.
	/// </summary>
	/// <remarks>
	/// The value always has its <see cref="DateTime.Kind"/> property set to <see cref="DateTimeKind.Utc"/>.
	/// </remarks>
	internal static readonly DateTime GitCommitAuthorDate = new DateTime(639317136120000000L, DateTimeKind.Utc);
}
