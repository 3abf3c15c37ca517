#pragma warning disable
using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>Provides programmatic access to the assembly metadata.</summary>
[ExcludeFromCodeCoverage]
[System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.7.62.49309")]
internal static class ThisAssembly {
    /// <summary>The version of the assembly.</summary>
    internal const string AssemblyInformationalVersion = "1.0.15+62cf526c88";

    /// <summary>The name of the assembly.</summary>
    internal const string AssemblyName = "Google.Apis.Kiota.People";

    /// <summary>The title of the assembly.</summary>
    internal const string AssemblyTitle = "Google.Apis.Kiota.People";

    /// <summary>The version of the assembly file.</summary>
    internal const string AssemblyFileVersion = "1.0.15.25295";

    /// <summary>The version of the assembly.</summary>
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>The configuration in which the assembly was built.</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The full SHA of the Git commit from which this build was produced, if available.</summary>
    internal const string GitCommitId = "62cf526c88937d79a9b22f9d5ff3dd4f61c74445";

    /// <summary>The UTC timestamp of the last Git commit, or build time if not available.</summary>
    internal static readonly DateTime GitCommitDate = new(638793729530000000L, DateTimeKind.Utc);

    /// <summary>A value indicating whether this build was produced by a public build system.</summary>
    internal const bool IsPublicRelease = false;

    /// <summary>The name of the root namespace for this assembly.</summary>
    internal const string RootNamespace = "Google.Apis.Kiota.People";

    /// <summary>A value indicating whether this consists of only prerelease packages.</summary>
    internal const bool IsPrerelease = false;
}
#pragma warning restore
