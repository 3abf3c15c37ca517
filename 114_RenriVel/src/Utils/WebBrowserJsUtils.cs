namespace RenriVel.HtmlOperations;

/// <summary>
/// Builds JavaScript snippets run in the message browser.
/// </summary>
public static class WebBrowserJsUtils
{
    /// <summary>
    /// A script that puts <paramref name="css"/> into the page's style element with the id
    /// <paramref name="styleId"/>: the element is appended to the head when the page has none yet,
    /// otherwise its text is replaced.
    /// </summary>
    public static string GenerateInsertOrAppendStyleJS(string css, string styleId)
    {
        return "(function (){var s = document.getElementById(" + System.Web.HttpUtility.JavaScriptStringEncode(styleId, true) + ");"
            + "if (!s) {s = document.createElement('style'); s.id = " + System.Web.HttpUtility.JavaScriptStringEncode(styleId, true) + ";"
            + "(document.head || document.documentElement).appendChild(s);}"
            + "s.textContent = " + System.Web.HttpUtility.JavaScriptStringEncode(css, true) + ";})();";
    }

    /// <summary>
    /// A script that puts <paramref name="html"/> into the page's signature element (the div with
    /// the id "signature"): the element is appended to the body when the page has none yet,
    /// otherwise its content is replaced.
    /// </summary>
    public static string GetReplaceSignatureJS(string html)
    {
        return "(function (){var s = document.getElementById('signature');"
            + "if (!s) {s = document.createElement('div'); s.id = 'signature'; (document.body || document.documentElement).appendChild(s);}"
            + "s.innerHTML = " + System.Web.HttpUtility.JavaScriptStringEncode(html ?? string.Empty, true) + ";})();";
    }
}
