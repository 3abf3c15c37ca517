using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.5.113.2217")]
[ExcludeFromCodeCoverage]
static class ThisAssembly
{
    internal const string AssemblyConfiguration = "ZaltaVex Desktop Client - Release";
    internal const string AssemblyFileVersion = "9.2.1886.0";
    internal const string AssemblyInformationalVersion = "9.2.1886+66e2741875";
    internal const string AssemblyName = "NalpeironLicensing";
    internal const string AssemblyTitle = "NalpeironLicensing";
    internal const string AssemblyVersion = "9.2.0.0";
    internal const string GitCommitId = "66e2741875369bf067642fb872d93c25ee4839ca";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "NalpeironLicensing";
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638201075460000000, System.DateTimeKind.Utc);
}
