#pragma warning disable
using System;
using System.Diagnostics.CodeAnalysis;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyName = "RenriVel.Import.Ics";
    internal const string AssemblyTitle = "RenriVel.Import.Ics";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    internal static readonly DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Import.Ics";
}
