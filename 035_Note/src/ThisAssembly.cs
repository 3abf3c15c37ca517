[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1267.0";
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";
    internal const string AssemblyName = "RenriVel.Note";
    internal const string AssemblyTitle = "RenriVel.Note";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Note";
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639277625450000000L, System.DateTimeKind.Utc);
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639277625450000000L, System.DateTimeKind.Utc);
}
