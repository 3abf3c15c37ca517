[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
	/// <summary>Gets the commit hash of the Git HEAD at the time of build.</summary>
	internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";
	/// <summary>Gets data indicating whether the build source had local changes at the time of the build.</summary>
	internal const string GitRepoDirty = "false";
	/// <summary>Gets the timestamp of the HEAD commit at the time of build.</summary>
	internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639295622000000000, global::System.DateTimeKind.Utc);
	/// <summary>Gets the timestamp of the HEAD commit author's signature at the time of build.</summary>
	internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639295622000000000, global::System.DateTimeKind.Utc);
	/// <summary>Gets the root namespace.</summary>
	internal const string RootNamespace = "RenriVel.Storage";
	/// <summary>Gets the name of the assembly.</summary>
	internal const string AssemblyName = "RenriVel.Storage.Schedule";
	/// <summary>Gets the title of the assembly.</summary>
	internal const string AssemblyTitle = "RenriVel.Storage.Schedule";
	/// <summary>Gets the configuration of the assembly, as determined by the "Configuration" MSBuild property.</summary>
	internal const string AssemblyConfiguration = "Release";
	/// <summary>Gets the version string, including the SemVer 2.0 extension if applicable.</summary>
	/// <remarks>This is the informational version with the Git commit hash replaced with its first 10 characters.</remarks>
	internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";
	/// <summary>Gets the SemVer 2.0 base version (without any extensions).</summary>
	internal const string AssemblyVersion = "11.0.0.0";
	/// <summary>Gets the File version.</summary>
	internal const string AssemblyFileVersion = "11.0.1577.0";
	/// <summary>Gets a value indicating whether this release should have Nuget packages made available publicly.</summary>
	internal const bool IsPublicRelease = true;
	/// <summary>Gets a value indicating whether the release is a prerelease.</summary>
	internal const bool IsPrerelease = false;
}
