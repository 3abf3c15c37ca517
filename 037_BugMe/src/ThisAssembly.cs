[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1577.0";
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";
    internal const string AssemblyName = "RenriVel.ErrorReporter";
    internal const string AssemblyTitle = "RenriVel.ErrorReporter";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639295622000000000, System.DateTimeKind.Utc);
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639295622000000000, System.DateTimeKind.Utc);
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.ErrorReporter";
}
