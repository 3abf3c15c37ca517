#pragma warning disable

/// <summary>
/// Build-time constants describing this assembly and the commit it was built from. The
/// GeneratedCode attribute marks the class as produced by a build task, so hand edits are replaced
/// on the next build. Being internal const, the string and bool values are copied into calling code
/// at compile time. ExcludeFromCodeCoverage keeps the class out of coverage figures.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.10.94.57001")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
internal static class ThisAssembly
{
    /// <summary>
    /// The full Git hash of the current commit.
    /// </summary>
    internal const string GitCommitId = "fbf8bfe28146056ed99fae3a6d9bbab0d75d6ba5";

    /// <summary>
    /// The source code date of the last commit ("o" format).
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);

    /// <summary>
    /// The informational version of the assembly.
    /// </summary>
    internal const string AssemblyInformationalVersion = "1.0.1560+fbf8bfe281";

    /// <summary>
    /// The name given to the assembly.
    /// </summary>
    internal const string AssemblyName = "RenriVel.Push.DataAccess";

    /// <summary>
    /// The title given to the assembly.
    /// </summary>
    internal const string AssemblyTitle = "RenriVel.Push.DataAccess";

    /// <summary>
    /// The 4-part fourth-generation .NET version number for the assembly.
    /// </summary>
    internal const string AssemblyVersion = "1.0.0.0";

    /// <summary>
    /// The 4-part legacy .NET version number for the assembly.
    /// </summary>
    internal const string AssemblyFileVersion = "1.0.1560.64504";

    /// <summary>
    /// The configuration used to build this assembly (e.g. "Debug" vs "Release").
    /// </summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>
    /// A value indicating whether this build is from the public repo at a tag.
    /// </summary>
    internal const bool IsPublicRelease = true;

    /// <summary>
    /// A value indicating whether this build contains prerelease quality code.
    /// </summary>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// The author date of the last commit ("o" format).
    /// </summary>
    internal static readonly global::System.DateTime GitCommitAuthorDate = new global::System.DateTime(639288735890000000L, global::System.DateTimeKind.Utc);
    /// <summary>
    /// The assembly's root namespace.
    /// </summary>
    internal const string RootNamespace = "RenriVel.Push.DataAccess";
}
