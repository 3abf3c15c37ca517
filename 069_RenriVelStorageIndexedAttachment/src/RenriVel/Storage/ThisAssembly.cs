using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace RenriVel.Storage
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    sealed class ExecuteDbCommandAttribute : Attribute
    {
        public ExecuteDbCommandAttribute(string commandText)
        {
            CommandText = commandText;
        }
        public string CommandText { get; }
        public bool NoLock { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
    sealed class ReplaceAttribute : Attribute
    {
        public ReplaceAttribute(string source)
        {
            Pattern = "$" + source;
            Source = source;
        }

        public ReplaceAttribute(string pattern, string source)
        {
            Pattern = pattern;
            Source = source;
        }

        public string Pattern { get; }
        public string Source { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    sealed class ColumnAttribute : Attribute
    {
        public ColumnAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    sealed class ParameterAttribute : Attribute
    {
        public ParameterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
    sealed class OrdinalAttribute : Attribute
    {
        public OrdinalAttribute(int value)
        {
            Value = value;
        }

        public int Value { get; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true, AllowMultiple = false)]
    sealed class UnspecifiedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, Inherited = true, AllowMultiple = false)]
    sealed class LocalAttribute : Attribute { }
}

[GeneratedCode("Nerdbank.GitVersioning.Tasks", "3.9.50.28654")]
[ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>The commit ID of the source code of this assembly.</summary>
    internal const string GitCommitId = "0d18a595bf1145605cbcbf08b8217f0c2d7244ce";

    /// <summary>The date and time of the commit of the source code of this assembly.</summary>
    internal static readonly DateTime GitCommitDate = new(year: 2026, month: 11, day: 6, hour: 11, minute: 43, second: 20, kind: DateTimeKind.Utc);

    /// <summary>The author date and time of the commit of the source code of this assembly.</summary>
    internal static readonly DateTime GitCommitAuthorDate = new(year: 2026, month: 11, day: 6, hour: 11, minute: 43, second: 20, kind: DateTimeKind.Utc);

    /// <summary>Indicates if this package is a prerelease.</summary>
    internal const bool IsPrerelease = false;

    /// <summary>Indicates if this package is a public release.</summary>
    internal const bool IsPublicRelease = true;

    /// <summary>The version of this package.</summary>
    internal const string AssemblyVersion = "11.0.0.0";

    /// <summary>The AssemblyFileVersionAttribute value for this assembly.</summary>
    internal const string AssemblyFileVersion = "11.0.1577.0";

    /// <summary>The AssemblyInformationalVersionAttribute value of this assembly.</summary>
    internal const string AssemblyInformationalVersion = "11.0.1577+0d18a595bf";

    /// <summary>The assembly name and title.</summary>
    internal const string AssemblyName = "RenriVel.Storage.IndexedAttachment";

    /// <summary>The same as AssemblyName, for <see cref="AssemblyTitleAttribute"/>.</summary>
    internal const string AssemblyTitle = "RenriVel.Storage.IndexedAttachment";

    /// <summary>The same as AssemblyConfiguration, for <see cref="AssemblyConfigurationAttribute"/>.</summary>
    internal const string AssemblyConfiguration = "Release";

    /// <summary>The assembly's root namespace.</summary>
    internal const string RootNamespace = "RenriVel.Storage.IndexedAttachment";
}
