[System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
internal static class ThisAssembly
{
    /// <summary>The RootNamespace of the project.</summary>
    internal const string RootNamespace = "RenriVel.Import.Eml";

    /// <summary>The version number for this assembly.</summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>The file version number for this assembly.</summary>
    internal const string AssemblyFileVersion = "11.0.1267.0";

    /// <summary>The informational version of the product that built this assembly.</summary>
    internal const string AssemblyInformationalVersion = "11.0.1267+ca9fa42242";

    /// <summary>The Git commit ID used in the build.</summary>
    internal const string GitCommitId = "ca9fa42242b6395e1a940d9a9efa31fdc8c3829e";

    /// <summary>The date of the commit described by <see cref="GitCommitId" />.</summary>
    internal static readonly System.DateTime GitCommitDate = new System.DateTime(2026, 10, 16, 15, 49, 5, System.DateTimeKind.Utc);

    /// <summary>The date and time the Git commit was authored.</summary>
    internal static readonly System.DateTime GitCommitAuthorDate = new System.DateTime(2026, 10, 16, 15, 49, 5, System.DateTimeKind.Utc);

    /// <summary>The value of the MSBuild property "Configuration" that was set when the code that ran was built.</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The assembly title.</summary>
    internal const string AssemblyTitle = "RenriVel.Import.Eml";

    /// <summary>The assembly name.</summary>
    internal const string AssemblyName = "RenriVel.Import.Eml";

    /// <summary>True if this build is a prerelease; otherwise, false.</summary>
    /// <remarks>
    /// Non-final builds are ennumerated by Nerdbank.GitVersioning.
    /// Builds coming from a custom build system are considered prerelease.
    /// </remarks>
    internal const bool IsPrerelease = false;

    /// <summary>
    /// True if this build was produced in a public context; false if this build was produced in a private context.
    /// </summary>
    internal const bool IsPublicRelease = true;
}
