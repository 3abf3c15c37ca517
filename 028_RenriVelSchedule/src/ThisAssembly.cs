namespace RenriVel.Schedule;

[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    internal const bool IsPublicRelease = true;
    internal const bool IsPrerelease = false;
    internal const string AssemblyName = "RenriVel.Schedule";
    internal const string AssemblyTitle = "RenriVel.Schedule";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string AssemblyFileVersion = "11.0.1725.0";
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyInformationalVersion = "11.0.1725+01bf35d52a";
    internal const string RootNamespace = "RenriVel.Schedule";
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639310538230000000L, System.DateTimeKind.Utc);
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639310538230000000L, System.DateTimeKind.Utc);
    internal const string GitCommitId = "01bf35d52ad5d13400a049ec0c7940f019556dbe";
}
