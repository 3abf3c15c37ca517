/*
 * Exposes the test client's build metadata as compile-time values produced by the
 * Nerdbank.GitVersioning build task and excluded from coverage measurement. The string and boolean
 * members are const, so their values are copied into any code that references them. The two
 * DateTime members are static readonly fields instead, because DateTime cannot be declared const.
 */
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage, System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
internal static class ThisAssembly {
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "11.0.1577.0";
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";
    internal const string AssemblyName = "RenriVel.Indexer.TestClient";
    internal const string AssemblyTitle = "RenriVel.Indexer.TestClient";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "RenriVel.Indexer.TestClient";
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639295622000000000L, System.DateTimeKind.Utc);
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639295622000000000L, System.DateTimeKind.Utc);
}
