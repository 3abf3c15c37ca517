using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
internal static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyName = "RenriVel.Storage.Rule";
    internal const string AssemblyTitle = "RenriVel.Storage.Rule";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Storage.Rule";
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639277625450000000L, global::System.DateTimeKind.Utc);
}
