/*
 * Finds named data among an assembly's manifest resources or on disk, and returns each match with
 * a shortened name, either as an open stream or as a byte array. Every public method goes through
 * LoadMultipleStreams. There, GetFullNames lists the candidates and may filter them, each
 * candidate is opened, and RelativizeFullName trims its name. The byte variants read and dispose
 * each stream, and the single-result variants collapse the sequence with SingleOrEmpty.
 */
using System.Reflection;

namespace RenriVel.Push.DataAccess;

public class DataLoader
{
    /// <summary>
    /// Built once, at type initialization, from the assembly that contains this class and the
    /// working directory at that moment; later changes to the working directory do not affect it.
    /// </summary>
    public static readonly DataLoader Default = new(Assembly.GetExecutingAssembly(), Directory.GetCurrentDirectory());

    private readonly Assembly _resourceAssembly;
    private readonly string _fileRootDirectory;
    /// <summary>
    /// Prefix used both to select resources and to trim their names; it becomes an empty string
    /// when the assembly name is null.
    /// </summary>
    private readonly string resourceAssemblyName;

    public DataLoader(Assembly resourceAssembly, string fileRootDirectory)
    {
        _resourceAssembly = resourceAssembly;
        _fileRootDirectory = fileRootDirectory;

        resourceAssemblyName = _resourceAssembly.GetName().Name ?? string.Empty;
    }

    /// <summary>
    /// Returns only the stream, or null when no resource matches; more than one match throws from
    /// SingleOrEmpty.
    /// </summary>
    public Stream? LoadResourceStream(string name)
    {
        return LoadMultipleStreams(DataType.Resource, "Resources", name, IsDesiredResource)
            .SingleOrEmpty()
            .Item2;
    }

    public (string, Stream?) LoadResourceStreamWithName(string name)
    {
        return LoadMultipleStreams(DataType.Resource, "Resources", name, IsDesiredResource)
            .SingleOrEmpty();
    }

    public (string, byte[]) LoadResourceData(string name)
    {
        return LoadMultipleData(DataType.Resource, "Resources", name, IsDesiredResource)
            .SingleOrEmpty();
    }

    /// <summary>
    /// With a null location the name itself is opened as a path, so a missing file throws from
    /// File.OpenRead instead of giving an empty result.
    /// </summary>
    public (string, Stream?) LoadFileStream(string name)
    {
        return LoadMultipleStreams(DataType.File, null, name, null)
            .SingleOrEmpty();
    }

    public (string, byte[]) LoadFileBytes(string name)
    {
        return LoadMultipleData(DataType.File, null, name, null)
            .SingleOrEmpty();
    }

    public IEnumerable<(string, Stream?)> LoadMultipleResourceStreams(string name)
    {
        return LoadMultipleStreams(DataType.Resource, "Resources", name, IsDesiredResource);
    }

    public IEnumerable<(string, byte[])> LoadMultipleResourceBytes(string name)
    {
        return LoadMultipleData(DataType.Resource, "Resources", name, IsDesiredResource);
    }

    /// <summary>
    /// A non-null location is searched at its top level only, with name used as a search pattern,
    /// so wildcards can return several files.
    /// </summary>
    public IEnumerable<(string, Stream?)> LoadMultipleFileStreams(string? location, string name)
    {
        return LoadMultipleStreams(DataType.File, location, name, null);
    }

    public IEnumerable<(string, byte[])> LoadMultipleFileBytes(string? location, string name)
    {
        return LoadMultipleData(DataType.File, location, name, null);
    }
    
    private bool IsDesiredResource(string fullName, string? location, string name)
    {
        if (location != null)
        {
            // For Default with location "Resources", names must start with
            // "RenriVel.Push.DataAccess.Resources.".
            if (!fullName.StartsWith($"{resourceAssemblyName}.{location}."))
            {
                return false;
            }
        }

        // A plain suffix test: the name "a.json" accepts both "Resources.data.a.json" and
        // "Resources.xa.json", so single-result callers may see several matches.
        if (!fullName.EndsWith(name))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// With Default, "RenriVel.Push.DataAccess.Resources.a.json" becomes "Resources.a.json"; file
    /// paths are made relative to the root directory.
    /// </summary>
    private string RelativizeFullName(DataType dataType, string fullName)
    {
        return dataType switch
        {
            DataType.Resource => fullName.StartsWith($"{resourceAssemblyName}.")
                ? fullName.Substring($"{resourceAssemblyName}.".Length)
                : fullName,
            DataType.File => Path.GetRelativePath(_fileRootDirectory, fullName),
            _ => throw new NotSupportedException()
        };
    }

    /// <summary>
    /// This is a lazy iterator: nothing is listed or opened until enumeration starts, and each
    /// stream opens only when it is reached. Resources whose stream comes back null are skipped,
    /// and the caller must dispose every stream it receives.
    /// </summary>
    private IEnumerable<(string, Stream?)> LoadMultipleStreams(DataType dataType, string? location,
        string name, NameFilterDelegate? nameFilter)
    {
        var fullNames = GetFullNames(dataType, location, name, nameFilter);
        
        foreach (var fullName in fullNames)
        {
            var stream = dataType switch
            {
                DataType.Resource => _resourceAssembly.GetManifestResourceStream(fullName),
                DataType.File => File.OpenRead(fullName),
                _ => null
            };
        
            if (stream != null)
            {
                yield return (RelativizeFullName(dataType, fullName), stream);
            }
        }
    }

    private IEnumerable<(string, byte[])> LoadMultipleData(DataType dataType, string? location,
        string name, NameFilterDelegate? nameFilter)
    {
        foreach (var (fullName, stream) in LoadMultipleStreams(dataType, location, name, nameFilter))
        {
            // The buffer is sized from the stream length, and the stream is disposed even when
            // reading throws.
            var bytes = new byte[stream!.Length];
            try
            {
                stream!.Read(bytes);
            }
            finally
            {
                stream!.Dispose();
            }

            yield return (fullName, bytes);
        }
    }

    private IEnumerable<string> GetFullNames(DataType dataType, string? location, string name, NameFilterDelegate? nameFilter)
    {
        var fullNames = dataType switch
        {
            DataType.Resource => _resourceAssembly.GetManifestResourceNames(),
            DataType.File => GetFileNames(location, name),
            _ => Array.Empty<string>()
        };

        if (nameFilter != null)
        {
            fullNames = fullNames.Where(fn => nameFilter(fn, location, name));
        }

        return fullNames;
    }

    private static IEnumerable<string> GetFileNames(string? location, string name)
    {
        return location != null
            ? Directory.EnumerateFiles(location, name)
            : [name];
    }
    
    private delegate bool NameFilterDelegate(string fullName, string? location, string name);
}

public enum DataType
{
    Resource,
    File
}
