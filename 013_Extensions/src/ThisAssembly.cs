using System.CodeDom.Compiler;

#pragma warning disable CS3021
/// <summary>
/// Holds only constants, so it is excluded from coverage. Being const, the strings are copied into
/// any code using them at build time, so that code must be rebuilt to see new values. Both commit
/// date fields hold the same tick count and the same UTC kind, so they always read as the same
/// instant.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.7.115.8147")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly {
    /// <summary>
    /// The version assigned to this project.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.1290+e355e0a8e2";

    /// <summary>
    /// The name assigned to this project.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Push.Extensions";

    /// <summary>
    /// The title assigned to this project.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Push.Extensions";

    /// <summary>
    /// The version assigned to this project.
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>
    /// The version assigned to this project.
    /// </summary>
    internal const string AssemblyFileVersion = "1.0.1290.58197";

    /// <summary>
    /// The configuration for this project.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// Indicates whether this project's version is considered a public release.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Indicates whether this project's version is considered a prerelease.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// The git commit ID for this project.
    /// </summary>
    internal const string GitCommitId = "e355e0a8e21b86cc11b9d4c2370a6e0e2be22927";

    /// <summary>
    /// The default namespace for the project.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Push.Extensions";

    /// <summary>
    /// The date of the git commit for this project.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(638864447870000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The date of the git commit for this project, expressed in UTC time
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638864447870000000L, global::System.DateTimeKind.Utc);
}
#pragma warning restore CS3021
