/* BEGIN GENERATED CODE - by Nerdbank.GitVersioning.Tasks. Edits will be overwritten. */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

/// <summary>Provides compile-time version, source, and metadata information about the assembly being compiled.</summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyName = "RenriVel.Attachments";
    internal const string AssemblyTitle = "RenriVel.Attachments";
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>Gets the commit ID for the HEAD commit from Git.</summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Attachments";
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    internal static readonly DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
}
/* END GENERATED CODE */
