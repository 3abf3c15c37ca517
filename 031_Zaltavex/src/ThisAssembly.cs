#pragma warning disable
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;


/// <summary>
/// Provides compile time constant information that might be useful in the app.
/// </summary>
[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>
    /// The version of the assembly that contains this type.
    /// </summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>
    /// The file version of the assembly that contains this type.
    /// </summary>
    internal const string AssemblyFileVersion = "11.0.1577.0";

    /// <summary>
    /// The informational version of the assembly that contains this type.
    /// </summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>
    /// The commit ID for source code that was built into this assembly.
    /// </summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>
    /// Gets a value indicating whether the working tree used to build this assembly had no uncommitted changes of any kind at build time.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// Gets a value indicating whether the version of this assembly is a pre-release version.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// Gets the name of the assembly.
    /// </summary>
    internal const string AssemblyName = "Licensing.Zaltavex";

    /// <summary>
    /// Gets the name of the assembly.
    /// </summary>
    internal const string AssemblyTitle = "Licensing.Zaltavex";

    /// <summary>
    /// Gets the root namespace of the assembly.
    /// </summary>
    internal const string RootNamespace = "Licensing.Zaltavex";

    /// <summary>
    /// Gets the build configuration.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// Gets the date of the HEAD git commit that produced this build, in <see href="https://en.wikipedia.org/wiki/ISO_8601#UTC">UTC form</see>.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639295622000000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// Gets the author date of the HEAD git commit that produced this build, in <see href="https://en.wikipedia.org/wiki/ISO_8601#UTC">UTC form</see>.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639295622000000000L, global::System.DateTimeKind.Utc);
}
