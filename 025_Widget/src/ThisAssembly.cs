using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const bool IsPublicRelease = true;
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyTitle = "RenriVel.Widget";
    internal const string AssemblyName = "RenriVel.Widget";
    internal const string RootNamespace = "RenriVel.Widget";
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";
    internal static readonly DateTime GitCommitDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639277625450000000L, DateTimeKind.Utc);
    internal const bool IsPrerelease = false;
    internal const string AssemblyConfiguration = "Release";

}
