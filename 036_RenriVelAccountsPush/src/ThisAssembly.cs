#pragma warning disable

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>The produced and informational versions with assembly version revision instead of build metadata.</summary>
    internal const string AssemblyFileVersion = "11.0.1841.0";
    /// <summary>The configuration of Release.</summary>
    internal const string AssemblyConfiguration = "Release";
    /// <summary>The product version of the assembly with build metadata.</summary>
    internal const string AssemblyInformationalVersion = "11.0.1841+b90e8b080e";
    /// <summary>The version number for the assembly.</summary>
    internal const string AssemblyVersion = "11.0.0.0";
    /// <summary>The full 40-character commit SHA1 hash of the source code this assembly was built from.</summary>
    internal const string GitCommitId = "b90e8b080e08dd95999a8d745970a55e672928a6";
    /// <summary>The commit date (UTC) of the source version information included in this build.</summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639317136120000000L, System.DateTimeKind.Utc);
    /// <summary>The commit author date (UTC) of the source version information included in this build.</summary>
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639317136120000000L, System.DateTimeKind.Utc);
    /// <summary>Whether the version has a SemVer prerelease tag.</summary>
    internal const bool IsPrerelease = false;
    /// <summary>Whether the version has SemVer build metadata.</summary>
    internal const bool IsPublicRelease = true;
    /// <summary>The name of the assembly.</summary>
    internal const string AssemblyName = "RenriVel.Accounts.Push";
    /// <summary>The simple name of the assembly.</summary>
    internal const string AssemblyTitle = "RenriVel.Accounts.Push";
    /// <summary>The root namespace of the assembly.</summary>
    internal const string RootNamespace = "RenriVel.Accounts.Push";
}
