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
    /// A script that puts <paramref name="html"/> in place of the message's signature (the element
    /// with the id "signature"); a message without one gets the signature appended to its body.
    /// </summary>
    public static string GetReplaceSignatureJS(string html)
    {
        return "(function (){var s = document.getElementById('signature');"
            + "if (!s) {s = document.createElement('div'); s.id = 'signature'; s.setAttribute('spellcheck', 'false'); s.style.clear = 'both';"
            + "document.body.appendChild(s);}"
            + "s.innerHTML = " + System.Web.HttpUtility.JavaScriptStringEncode(html, true) + ";})();";
    }
}
