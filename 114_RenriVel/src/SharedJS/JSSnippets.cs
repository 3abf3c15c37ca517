/*
 * Holds JavaScript snippets that replace the page selection with a range inside the HTML body.
 */
namespace RenriVel.SharedJS
{
    public static class JSSnippets
    {
        /// <summary>
        /// Ends the selection before the first signature, reply/forward header or quote element,
        /// tried in that order, starting at the body's first element; if none exists, the whole
        /// body is selected.
        /// </summary>
        public const string AIRange =
                    @"
						var signatureElement = document.querySelectorAll('#signature');
						var headerElement = document.querySelectorAll('[x-em-replyforwardheader]');
						var replyBlock = document.querySelectorAll('[x-em-quote]');

						var endSelection;

						if(signatureElement.length > 0)
							endSelection = signatureElement[0];
						else if(headerElement.length > 0)
							endSelection = headerElement[0];
						else if(replyBlock.length > 0)
							endSelection = replyBlock[0];

						var range = document.createRange();
						var selection = document.getSelection();
						selection.removeAllRanges();

						if(endSelection){
							range.setStart(document.body.getElementsByTagName('*')[0], 0);
							range.setEnd(endSelection, 0);
						}
						else{
							range.selectNodeContents(document.body)
						}

						selection.addRange(range);
";

        /// <summary>
        /// Collapses the caret after the body's last child node; an empty body leaves the new range
        /// at its default collapsed start, and a missing body skips everything.
        /// </summary>
        public const string SetCaretOnEnd =
                @"if (document.body) {
	var range = document.createRange();
	var selection = document.getSelection();
	if (document.body.childNodes.length > 0) {
		range.setStartAfter(document.body.childNodes[document.body.childNodes.length - 1]);
		range.setEndAfter(document.body.childNodes[document.body.childNodes.length - 1]);
	}
	selection.removeAllRanges();
	selection.addRange(range);
}";
    }
}
