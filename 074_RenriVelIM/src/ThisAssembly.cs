using System;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The version assigned to the current assembly.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";
    /// <summary>
    /// The version assigned to the current assembly as it would be stamped into the file's manifest.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyTitle = "RenriVel.IM";
    internal const string AssemblyName = "RenriVel.IM";
    internal const string RootNamespace = "RenriVel.IM";
    internal const string AssemblyConfiguration = "Release";
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";
    internal const bool IsPublicRelease = true;
    internal const bool IsPrerelease = false;

    /// <summary>The commit date for the HEAD commit at the time this project was built.</summary>
    internal static readonly DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    /// <summary>The code author date for the HEAD commit at the time this project was built.</summary>
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
}
