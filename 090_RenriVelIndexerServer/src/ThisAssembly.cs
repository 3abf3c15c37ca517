using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// Gets the version number.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// Gets the version number without truncation or build metadata.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1577.0";

    /// <summary>
    /// Gets version information.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>
    /// Gets a value indicating whether this is a prerelease build.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Gets a value indicating whether this is a release build.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Gets the build configuration.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// Gets the name of the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Indexer.Server";

    /// <summary>
    /// Gets the title of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Indexer.Server";

    /// <summary>
    /// Gets the root namespace of the assembly.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Indexer.Server";

    /// <summary>
    /// Gets the ID of the Git commit that this source code came from.
    /// This value may end in a '+' character if there were uncommitted changes
    /// in the working directory at the time of build.
    /// </summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>
    /// Gets the timestamp of the Git commit that this source code came from.
    /// </summary>
    internal static readonly DateTime GitCommitDate = new DateTime(639295622000000000L, DateTimeKind.Utc);

    /// <summary>
    /// Gets the timestamp of the Git commit that this source code came from.
    /// </summary>
    internal static readonly DateTime GitCommitAuthorDate = new DateTime(639295622000000000L, DateTimeKind.Utc);
}
