/// <summary>
/// Exposes build and source-control details of this assembly as constants: configuration, versions,
/// name, root namespace, commit id, release flags and commit timestamps.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.10.94.57001")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.1560.64504";
    /// <summary>
    /// The informational version joins the numeric version and the leading characters of
    /// GitCommitId with a plus sign.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.1560+fbf8bfe281";
    internal const string AssemblyName = "RenriVel.Push.Api.Contracts";
    internal const string AssemblyTitle = "RenriVel.Push.Api.Contracts";
    internal const string AssemblyVersion = "1.0.0.0";
    internal const string GitCommitId = "fbf8bfe28146056ed99fae3a6d9bbab0d75d6ba5";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Push.Api.Contracts";
    /// <summary>
    /// Built from a raw tick count in UTC, and the author and commit timestamps hold the same
    /// value.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);
}
