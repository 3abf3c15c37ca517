using System;
using System.Reflection;
using System.Runtime.Versioning;

/// <summary>
/// Build and version information for this assembly.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.7.62.49309")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly
{
    /// <summary>
    /// The assembly's informational version, including the git commit information. The version reported by Nerdbank.GitVersioning.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.15+62cf526c88";

    /// <summary>
    /// The assembly's file version number. The version reported by Nerdbank.GitVersioning.
    /// </summary>
    internal const string AssemblyFileVersion = "1.0.15.25295";

    /// <summary>
    /// Gets the assembly version used for binding.
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>
    /// Gets the full Git commit object name (string of 40 hex characters) of the commit at which the assembly was built.
    /// </summary>
    /// <remarks>
    /// This is also known as the commit SHA or commit ID and can be used with Git to look up the original exact source code commit.
    /// </remarks>
    internal const string GitCommitId = "62cf526c88937d79a9b22f9d5ff3dd4f61c74445";

    /// <summary>
    /// Gets a value indicating whether the version is a prerelease.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Gets a value indicating whether the build is a public release.
    /// </summary>
    internal const bool IsPublicRelease = false;

    /// <summary>
    /// Gets the date and time the code was committed to Git.
    /// </summary>
    /// <remarks>
    /// When <see cref="DateTime.Kind"/> is <see cref="DateTimeKind.Utc"/> (as it is here)
    /// then it indicates the date and time is expressed in Greenwich Mean Time.
    /// </remarks>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638793729530000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The name of this assembly, without its version.
    /// </summary>
    internal const string AssemblyName = "Google.Apis.Kiota.Gmail";

    /// <summary>
    /// The title of this assembly.
    /// </summary>
    internal const string AssemblyTitle = "Google.Apis.Kiota.Gmail";

    /// <summary>
    /// Gets the build configuration (Debug or Release) that this assembly was built with.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The default namespace for items defined in this assembly.
    /// </summary>
    internal const string RootNamespace = "Google.Apis.Kiota.Gmail";
}
