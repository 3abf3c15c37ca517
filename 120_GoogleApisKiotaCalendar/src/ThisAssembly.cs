#pragma warning disable

using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.62.49309")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.15.25295";
    internal const string AssemblyInformationalVersion = "1.0.15+62cf526c88";
    internal const string AssemblyName = "Google.Apis.Kiota.Calendar";
    internal const string AssemblyTitle = "Google.Apis.Kiota.Calendar";
    internal const string AssemblyVersion = "1.0.0.0";
    internal const string GitCommitId = "62cf526c88937d79a9b22f9d5ff3dd4f61c74445";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "Google.Apis.Kiota.Calendar";

    internal static readonly DateTime GitCommitDate = new DateTime(638793729530000000L, DateTimeKind.Utc);
}
