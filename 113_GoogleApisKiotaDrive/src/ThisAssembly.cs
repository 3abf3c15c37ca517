/*
 * Build-time constants for this assembly: its name, configuration, version strings, source commit
 * and release flags, exposed as internal static members.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage, GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.62.49309")]
static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.15.25295";
    internal const string AssemblyInformationalVersion = "1.0.15+62cf526c88";
    internal const string AssemblyName = "Google.Apis.Kiota.Drive";
    internal const string AssemblyTitle = "Google.Apis.Kiota.Drive";
    internal const string AssemblyVersion = "1.0.0.0";
    internal const string GitCommitId = "62cf526c88937d79a9b22f9d5ff3dd4f61c74445";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = false;
    internal const string RootNamespace = "Google.Apis.Kiota.Drive";
    /// <summary>
    /// Uses static readonly because a DateTime cannot be a const; it is built from a tick count and
    /// marked as UTC.
    /// </summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(638793729530000000L, System.DateTimeKind.Utc);
}
