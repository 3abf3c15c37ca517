/// <summary>Provides compile-time information about this assembly.</summary>
#if SYSTEM_PRIVATE_CORELIB || MICROSOFT_BCL_MEMORYMARSHAL || (SYSTEM_COLLECTIONS_IMMUTABLE && !NETCOREAPP)
internal
#else
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal
#endif
static class ThisAssembly
{
    /// <summary>The configuration used by the build (e.g. "Debug" or "Release").</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The file version applied to the assembly.</summary>
    internal const string AssemblyFileVersion = "11.0.1577.0"
#if NAT
        + " NAT"
#endif
        ;

    /// <summary>The informational version applied to the assembly.</summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>The name of this project (not strictly the assembly name).</summary>
    internal const string AssemblyName = "RenriVel.Storage.Certificate";

    /// <summary>The title applied to the assembly.</summary>
    internal const string AssemblyTitle = "RenriVel.Storage.Certificate";

    /// <summary>The version applied to the assembly.</summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>The Git commit ID.</summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>The commit author date from Git.</summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new(639295622000000000, global::System.DateTimeKind.Utc);

    /// <summary>The commit date from Git.</summary>
    internal static readonly global::System.DateTime GitCommitDate = new(639295622000000000, global::System.DateTimeKind.Utc);

    /// <summary>Whether a pre-release version.</summary>
    internal const bool IsPrerelease = false;

    /// <summary>Whether a public prerelease or official release.</summary>
    internal const bool IsPublicRelease = true;

    /// <summary>The root namespace of this project.</summary>
    internal const string RootNamespace = "RenriVel.Storage.Certificate";
}
