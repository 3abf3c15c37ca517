namespace Google.Apis.Kiota.Tasks
{
    /// <summary>
    /// Generated at build from the Git state; edits here are overwritten on the next build, so
    /// change versioning settings instead of these constants.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.62.49309")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    internal static class ThisAssembly
    {
        /// <summary>The build configuration (e.g. "Debug" or "Release").</summary>
        internal const string AssemblyConfiguration = "Release";

        /// <summary>The file version.</summary>
        internal const string AssemblyFileVersion = "1.0.15.25295";

        /// <summary>The informational version.</summary>
        internal const string AssemblyInformationalVersion = "1.0.15+62cf526c88";

        /// <summary>The assembly name.</summary>
        internal const string AssemblyName = "Google.Apis.Kiota.Tasks";

        /// <summary>The assembly title.</summary>
        internal const string AssemblyTitle = "Google.Apis.Kiota.Tasks";

        /// <summary>The assembly version.</summary>
        internal const string AssemblyVersion = "1.0.0.0";

        /// <summary>The full Git commit ID.</summary>
        internal const string GitCommitId = "62cf526c88937d79a9b22f9d5ff3dd4f61c74445";

        /// <summary>The UTC commit date.</summary>
        internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(638793729530000000, global::System.DateTimeKind.Utc);

        /// <summary>Whether this is a pre-release version.</summary>
        internal const bool IsPrerelease = false;

        /// <summary>Whether this is a public release version.</summary>
        internal const bool IsPublicRelease = false;

        /// <summary>The root namespace.</summary>
        internal const string RootNamespace = "Google.Apis.Kiota.Tasks";
    }
}
