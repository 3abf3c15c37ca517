using System;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

/// <summary>
/// Provides direct access to key/value pairs provided by MSBuild at compile time.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The assembly configuration of the assembly: Debug or Release.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The version assigned to the assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>
    /// A semantic version representation of the assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Protocols.Smtp";

    /// <summary>
    /// The title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Protocols.Smtp";

    /// <summary>
    /// The version assigned to the assembly.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The full git commit hash at the time of build.
    /// </summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    /// <summary>
    /// <c>true</c> if the version is a prerelease; <c>false</c> otherwise.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// The UTC date of the git commit at the time of build.
    /// </summary>
    internal static readonly System.DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);

    /// <summary>
    /// The UTC date of the git commit at the time of build.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);

    /// <summary>
    /// <c>true</c> if the build was produced by the CI; <c>false</c> if done on a local dev machine.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// The root namespace of the project.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Protocols.Smtp";
}
