#pragma warning disable CS1591

/// <summary>
/// Holds build metadata for this assembly as internal constants. The two commit dates are static
/// readonly rather than const because a DateTime cannot be a compile-time constant. Both are built
/// from ticks with DateTimeKind.Utc, so they read as UTC with no conversion.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly
{
    /// <summary>
    /// The assembly configuration.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>
    /// The assembly file version.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>
    /// The assembly informational version.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>
    /// The assembly name.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Storage.Folders";

    /// <summary>
    /// The assembly title.
    /// </summary>
    internal const string AssemblyTitle = AssemblyName;

    /// <summary>
    /// The assembly version.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The full Git commit ID.
    /// </summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    /// <summary>
    /// A value indicating whether this is a prerelease version.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// A value indicating whether this is a public release.
    /// </summary>
    internal const bool IsPublicRelease = true;
    /// <summary>
    /// The root namespace.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Storage";

    /// <summary>
    /// The git commit author date.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The git commit date.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);
}
