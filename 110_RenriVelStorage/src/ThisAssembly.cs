[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly {
    static readonly System.DateTime commitAuthorDate = new System.DateTime(2026,11,06,11,43,20,000,System.DateTimeKind.Utc);
    #region Git information
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string AssemblyFileVersion = "11.0.1577.0";
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";
    internal static readonly System.DateTime GitCommitDate = commitAuthorDate;
    internal static readonly System.DateTime GitCommitAuthorDate = commitAuthorDate;
    #endregion
    internal const string AssemblyName = "RenriVel.Storage.Contact";
    internal const string AssemblyTitle = "RenriVel.Storage.Contact";
    internal const string RootNamespace = "RenriVel.Storage.Contact";
    internal const string AssemblyConfiguration = "Release";
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
}
