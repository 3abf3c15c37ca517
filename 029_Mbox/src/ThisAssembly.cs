/// <summary>
/// Provides build time information.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
static class ThisAssembly {
    /// <summary>
    /// The version of the assembly as specified in the source code.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The version of the assembly file.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>
    /// The informational version of the assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>
    /// The name of the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Import.Mbox";

    /// <summary>
    /// The title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Import.Mbox";

    /// <summary>
    /// The configuration of the assembly.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// The root namespace of the project.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Import.Mbox";

    /// <summary>
    /// The date of the commit.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The author date of the commit.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The commit ID.
    /// </summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    /// <summary>
    /// Indicates whether the assembly is a prerelease version.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Indicates whether the assembly is a public release version.
    /// </summary>
    internal const bool IsPublicRelease = true;
}
