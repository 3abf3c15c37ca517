using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
[GeneratedCode( "Nerdbank.GitVersioning.Tasks", "3.9.50.28654" )]
internal static class ThisAssembly
{
    /// <summary>
    /// The version number for the current project based on git history and settings of Version.json.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";
    internal const string AssemblyFileVersion = "11.0.1577.0";
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";
    internal const string AssemblyName = "RenriVel.Commands";
    internal const string AssemblyTitle = "RenriVel.Commands";
    internal const string RootNamespace = "RenriVel.Commands";

    /// <summary>
    /// The Configuration property determined by the MSBuild configuration property.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    internal static readonly System.DateTime GitCommitDate = new System.DateTime(639295622000000000L, System.DateTimeKind.Utc);

    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(639295622000000000L, System.DateTimeKind.Utc);

    /// <summary>
    /// The commit ID for the last commit to modify any file in the working copy or executing assembly.
    /// </summary>
    /// <value>A hex string indicating the git commit ID.</value>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>
    /// The value of the MSBuild IsPublicRelease property.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// The value of the MSBuild IsPrerelease property.
    /// </summary>
    internal const bool IsPrerelease = false;
}
