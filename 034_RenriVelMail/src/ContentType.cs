using System.Text;

namespace RenriVel.Mail;

/// <summary>
/// A Content-Type value (RFC 2045): type, subtype and parameters. Parsing goes through MimeKit,
/// which also joins RFC 2231 continuations and decodes encoded parameter values. (The
/// Content-Disposition value stands below.)
/// </summary>
[Serializable]
public class ContentType
{
    private string type;
    private string subtype;

    /// <summary>
    /// text/plain, the default when a part has no Content-Type (RFC 2045, 5.2).
    /// </summary>
    public ContentType()
    {
        type = "text";
        subtype = "plain";
        Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public ContentType(string value) : this()
    {
        if (!MimeKit.ContentType.TryParse(MimeKit.ParserOptions.Default, value ?? string.Empty, out MimeKit.ContentType parsed))
            throw new FormatException("Invalid content type: " + value);

        type = parsed.MediaType.ToLowerInvariant();
        subtype = parsed.MediaSubtype.ToLowerInvariant();
        foreach (var parameter in parsed.Parameters)
            Parameters[parameter.Name] = parameter.Value;
    }

    public string Type
    {
        get => type;
        set => type = value;
    }

    public string Subtype
    {
        get => subtype;
        set => subtype = value;
    }

    /// <summary>
    /// "type/subtype".
    /// </summary>
    public string MediaType
    {
        get => type + "/" + subtype;
        set
        {
            int slash = value.IndexOf('/');
            type = (slash < 0 ? value : value.Substring(0, slash)).Trim().ToLowerInvariant();
            subtype = (slash < 0 ? string.Empty : value.Substring(slash + 1)).Trim().ToLowerInvariant();
        }
    }

    public IDictionary<string, string> Parameters { get; }

    public string? Name
    {
        get => GetParameter("name");
        set => SetParameter("name", value);
    }

    public string? Boundary
    {
        get => GetParameter("boundary");
        set => SetParameter("boundary", value);
    }

    public string? CharSet
    {
        get => GetParameter("charset");
        set => SetParameter("charset", value);
    }

    public string? GetParameter(string name) => Parameters.TryGetValue(name, out var value) ? value : null;

    private void SetParameter(string name, string? value)
    {
        if (value == null)
            Parameters.Remove(name);
        else
            Parameters[name] = value;
    }

    /// <summary>
    /// The header value: "type/subtype; name=value; ...", values quoted where they must be and
    /// non-ASCII values encoded (RFC 2231).
    /// </summary>
    public override string ToString() => MediaType + MimeParameters.Format(Parameters);
}

/// <summary>
/// A Content-Disposition value (RFC 2183): inline or attachment, with parameters.
/// </summary>
[Serializable]
public class ContentDisposition
{
    /// <summary>
    /// "attachment" without parameters.
    /// </summary>
    public ContentDisposition()
    {
        Parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    public ContentDisposition(string value) : this()
    {
        if (!MimeKit.ContentDisposition.TryParse(MimeKit.ParserOptions.Default, value ?? string.Empty, out MimeKit.ContentDisposition parsed))
            throw new FormatException("Invalid content disposition: " + value);

        Inline = parsed.Disposition.Equals("inline", StringComparison.OrdinalIgnoreCase);
        foreach (var parameter in parsed.Parameters)
            Parameters[parameter.Name] = parameter.Value;
    }

    public bool Inline { get; set; }

    public IDictionary<string, string> Parameters { get; }

    public string? FileName
    {
        get => Parameters.TryGetValue("filename", out var value) ? value : null;
        set
        {
            if (value == null)
                Parameters.Remove("filename");
            else
                Parameters["filename"] = value;
        }
    }

    public override string ToString() => (Inline ? "inline" : "attachment") + MimeParameters.Format(Parameters);
}

internal static class MimeParameters
{
    /// <summary>
    /// "; name=value" for each parameter.
    /// </summary>
    internal static string Format(IDictionary<string, string> parameters)
    {
        // The header is written unfolded, on one line.
        var builder = new StringBuilder();
        foreach (var parameter in parameters)
            builder.Append("; ").Append(parameter.Key).Append('=').Append(FormatValue(parameter.Value));

        return builder.ToString();
    }

    private static string FormatValue(string value)
    {
        bool ascii = true, token = value.Length > 0;
        foreach (char c in value)
        {
            if (c > 126 || c < 32)
                ascii = false;
            if (c <= 32 || c > 126 || "()<>@,;:\\\"/[]?=".IndexOf(c) >= 0)
                token = false;
        }

        if (token)
            return value;
        if (ascii)
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        // Non-ASCII values as RFC 2047 encoded words in a quoted string, which is what most mail
        // programs read for names.
        return "\"" + Encoding.ASCII.GetString(MimeKit.Utils.Rfc2047.EncodeText(Encoding.UTF8, value)) + "\"";
    }
}
