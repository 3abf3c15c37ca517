#pragma warning disable
namespace RenriVel.Import.Vcf;
#nullable disable
[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static partial class ThisAssembly {
    /// <summary>
    /// The version assigned to this assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>
    /// The name assigned to this assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Import.Vcf";

    /// <summary>
    /// The title assigned to this assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Import.Vcf";

    /// <summary>
    /// The version assigned to this assembly.
    /// </summary>
    /// <remarks>
    /// This has four integer parts, in contrast to <see cref="AssemblyInformationalVersion"/> which contains prerelease and git version info.
    /// </remarks>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The file version assigned to this assembly.
    /// </summary>
    /// <remarks>
    /// This has four integer parts, in contrast to <see cref="AssemblyInformationalVersion"/> which contains prerelease and git version info.
    /// </remarks>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>
    /// The configuration of the current build.
    /// </summary>
    internal const string AssemblyConfiguration =
#if DEBUG
        "Debug";
#else
        "Release";
#endif

    /// <summary>
    /// The root namespace of this project.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Import.Vcf";

    /// <summary>
    /// The date and time the current git commit was made in UTC.
    /// </summary>
    /// <remarks>
    /// If unavailable, this will be <c>DateTime.MinValue</c>.
    /// </remarks>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639277625450000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// The date and time the current git commit was authored in UTC.
    /// </summary>
    /// <remarks>
    /// If unavailable, this will be <c>DateTime.MinValue</c>.
    /// </remarks>
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639277625450000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// The id of the current git commit.
    /// </summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    /// <summary>
    /// A value indicating whether the version information comes from a public release.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// A value indicating whether the version is a prerelease.
    /// </summary>
    internal const bool IsPrerelease = false;
}
