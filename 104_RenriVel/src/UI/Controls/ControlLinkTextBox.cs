/*
 * Turns mail addresses and URIs typed into a spell-check text box into link blocks after each
 * batch of edits. applyTextChangesInternal lets the base class apply the edits first. It then
 * derives a character range around them with findWordStart and findWordEnd, walks the words in
 * that range through getWordFromAbsolutePos, and classifies each word. The blocks before and after
 * the range are kept, trimmed at its edges, and the rescanned range goes between them. Adjacent
 * plain blocks are then merged, and the whole list is swapped in with ReplaceTextBlocks. Rendering
 * and actions go through LinkTextBlockRenderer and LinkTextBlockActionHandler, both bound to this
 * control.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls
{
    public class ControlLinkTextBox : ControlSpellCheckTextBox
    {
        /// <summary>
        /// Mail is used for "mailto:" words and parsed addresses, Uri for matches of the link
        /// detection regex.
        /// </summary>
        public enum LinkType
        {
            Mail,
            Uri
        }

        public ControlLinkTextBox()
        {
        }

        protected override TextBlockRenderer GetTextBlockRenderer()
        {
            return new LinkTextBlockRenderer(this);
        }

        protected override TextBlockActionHandler GetTextBlockActionHandler()
        {
            return new LinkTextBlockActionHandler(this);
        }

        protected override void applyTextChangesInternal(List<TextChange> textChanges)
        {
            base.applyTextChangesInternal(textChanges);

            int minStart = -1, maxEnd = -1;
            foreach (TextChange textChange in textChanges)
            {
                // wStart is the start of the word at or before the change. wEnd is the start of
                // the word at the position after the inserted text, or at the change position for
                // a deletion, and wwEnd extends it to that word's last character, so whole words
                // on both sides are covered.
                int wStart = Math.Max(0, findWordStart(textChange.CharIndex));
                int wEnd = Math.Max(0, findWordStart(
                    textChange.CharIndex + (textChange.IsDeleted ? 0 : textChange.Length)));
                int wwEnd = Math.Max(0, findWordEnd(wEnd));
                if (wStart != -1)
                    minStart = (minStart == -1) ? wStart : Math.Min(minStart, wStart);
                // maxEnd is taken from this change's wwEnd and is never below minStart.
                maxEnd = Math.Max(minStart, wwEnd);
            }
            // With empty text both searches return -1, which is clamped to 0, so minStart and
            // maxEnd are both 0 and nothing is rescanned.
            if (minStart < 0 || maxEnd <= minStart)
                return;

            List<TextBlock> newBlocks = new List<TextBlock>();

            TextPosition startPos = getTextPositionFromAbsoluteCharIndex(minStart);
            // endPos is the first character after the range, and everything from there on is kept.
            TextPosition endPos = getTextPositionFromAbsoluteCharIndex(maxEnd + 1);
            int end = maxEnd;

            int prevWordStart = -1, prevWordEnd = -1;

            int lastChangedPos = minStart;
            // lastLink is the inclusive end index of the last emitted link; starting at minStart -
            // 1 makes the first gap substring begin exactly at minStart.
            int lastLink = minStart - 1;
            string word;
            int wordStart, wordEnd;
            do
            {
                // Skip characters that are not letters or digits so the lookup lands on the next
                // word rather than resolving back to the previous one.
                while (lastChangedPos < Text.Length && !Char.IsLetterOrDigit(Text[lastChangedPos]))
                    lastChangedPos++;

                word = getWordFromAbsolutePos(lastChangedPos, out wordStart, out wordEnd);
                // findWordStart searches backward, so a position can resolve to the word just
                // handled and is stepped past. In a do-while, continue jumps to the loop
                // condition, so an empty word ends the scan.
                if (wordStart == prevWordStart && wordEnd == prevWordEnd)
                {
                    lastChangedPos = wordEnd + 1;
                    continue;
                }
                if (String.IsNullOrEmpty(word))
                    continue;

                prevWordStart = wordStart;
                prevWordEnd = wordEnd;

                lastChangedPos = wordEnd + 1;

                LinkTextBlock linkText = null;
                // The prefix is 7 characters and the link target is the text after it; a bare
                // "mailto:" yields no link.
                if (word.StartsWith("mailto:"))
                {
                    if (word.Length > 7)
                        linkText = new LinkTextBlock(word, word.Substring(7), LinkType.Mail);
                }
                else
                {
                    MailAddress mailAddress;
                    if (MailAddress.TryCreateFromDisplay(word, out mailAddress))
                    {
                        // When the parsed address is only part of the word, the link is narrowed
                        // to it. A 5-character address at offset 1 in a word starting at 10 gives
                        // wordStart 11 and wordEnd 15, and the surrounding characters stay plain
                        // text.
                        int addressIndex = word.IndexOf(mailAddress.Address);
                        if (word != mailAddress.Address && addressIndex >= 0)
                        {
                            wordStart += addressIndex;
                            wordEnd = (wordStart + mailAddress.Address.Length) - 1;
                            linkText = new LinkTextBlock(mailAddress.Address, mailAddress.Address, LinkType.Mail);
                        }
                        else
                            linkText = new LinkTextBlock(word, word, LinkType.Mail);
                    }
                    else
                    {
                        // Only the first match inside the word becomes a link, narrowed the same
                        // way as an address.
                        Match uriMatch = HtmlConversion.HtmlConversion.LinkDetectionRegex.Match(word);
                        if (uriMatch != null && uriMatch.Success)
                        {
                            wordStart += uriMatch.Index;
                            wordEnd = (wordStart + uriMatch.Value.Length) - 1;
                            linkText = new LinkTextBlock(uriMatch.Value, uriMatch.Value, LinkType.Uri);
                        }
                    }
                }

                if (linkText != null)
                {
                    // Text from lastLink + 1 to wordStart - 1, the gap since the previous link, is
                    // handed to splitTextIntoBlocks.
                    if (lastLink != wordStart)
                        newBlocks.AddRange(splitTextIntoBlocks(Text.Substring(lastLink + 1, wordStart - lastLink - 1)));
                    
                    newBlocks.Add(linkText);

                    lastLink = wordEnd;
                }
            } while (!String.IsNullOrEmpty(word) && wordStart >= 0 && wordEnd >= 0 && wordEnd < end);

            // The remaining text runs from lastLink + 1 through end inclusive, so its length is
            // end - lastLink.
            if (lastLink < end && lastLink < Text.Length)
                newBlocks.AddRange(splitTextIntoBlocks(Text.Substring(lastLink + 1, end - lastLink)));

            bool foundLinks = false;
            foreach (TextBlock t in newBlocks)
            {
                if (t is LinkTextBlock)
                {
                    foundLinks = true;
                    break;
                }
            }

            // With no link in the range, the block list produced by the base class is left
            // untouched.
            if (!foundLinks)
                return;

            List<TextBlock> replacement = new List<TextBlock>();
            List<TextBlock> from = new List<TextBlock>(), to = new List<TextBlock>();

            // Earlier blocks are copied whole. The block holding startPos keeps only its first
            // startPos.CharIndex characters, and it is dropped when that index is 0 because all
            // its text is in the rescan.
            int lastReplBlockIndex = textBlocks.IndexOf(startPos.TextBlock);
            for (int i = 0; i <= lastReplBlockIndex; i++)
            {
                if (i == lastReplBlockIndex)
                {
                    if (startPos.CharIndex > 0)
                    {
                        TextBlock t;
                        // A truncated link no longer holds the whole link, so its leftover text
                        // becomes plain.
                        if (textBlocks[i] is LinkTextBlock)
                            t = new PlainTextBlock();
                        else
                            t = textBlocks[i].Copy();

                        changeTextBlockText(t, textBlocks[i].Text.Substring(0, startPos.CharIndex));
                        to.Add(t);
                    }
                }
                else
                    to.Add(textBlocks[i].Copy());
            }

            // The block holding endPos keeps its text from endPos.CharIndex on, unless that index
            // is at its end, and every later block is copied whole.
            int firstReplBlockIndex = textBlocks.IndexOf(endPos.TextBlock);
            for (int i = firstReplBlockIndex; i <= textBlocks.Count - 1; i++)
            {
                if (i == firstReplBlockIndex)
                {
                    if (endPos.CharIndex != endPos.TextBlock.Text.Length)
                    {
                        TextBlock t;
                        if (textBlocks[i] is LinkTextBlock)
                            t = new PlainTextBlock();
                        else
                            t = textBlocks[i].Copy();

                        changeTextBlockText(t, textBlocks[i].Text.Substring(endPos.CharIndex));
                        from.Add(t);
                    }
                }
                else
                    from.Add(textBlocks[i].Copy());
            }


            replacement.AddRange(to);
            replacement.AddRange(newBlocks);
            replacement.AddRange(from);

            // Walking backward, each plain block absorbs the plain block after it while their
            // combined length stays under 255, and any non-plain block breaks the chain. Blocks of
            // 100, 100 and 100 characters become 100 and 200, because 100 + 200 is not under 255.
            // Removing the later block while counting down keeps i valid.
            TextBlock previous = null;
            for (int i = replacement.Count - 1; i >= 0; i--)
            {
                TextBlock tb = replacement[i];
                if (tb is PlainTextBlock)
                {
                    if (previous == null)
                        previous = tb;
                    else
                    {
                        if (tb.Text.Length + previous.Text.Length < 255)
                        {
                            changeTextBlockText(tb, tb.Text + previous.Text);
                            replacement.Remove(previous);
                        }
                        previous = tb;
                    }
                }
                else
                    previous = null;
            }

            Suspend();
            ReplaceTextBlocks(replacement);
            Resume();
        }

        /// <summary>
        /// wordStart and wordEnd are inclusive indexes. The result is null with both set to -1 when
        /// only whitespace lies at and before absolutePos.
        /// </summary>
        private string getWordFromAbsolutePos(int absolutePos, out int wordStart, out int wordEnd)
        {
            wordStart = wordEnd = -1;

            int wStart = findWordStart(absolutePos);
            if (wStart < 0)
                return null;

            int wEnd = findWordEnd(wStart);

            wordStart = wStart;
            wordEnd = wEnd;

            if (wEnd >= wStart && wStart >= 0)
                return Text.Substring(wStart, wEnd - wStart + 1);

            return null;
        }

        /// <summary>
        /// Walks back from the clamped position, first skipping whitespace and then crossing
        /// non-whitespace. In "ab cd", position 3 gives 3 and position 2 gives 0. It returns -1 for
        /// empty text or when only whitespace precedes the position.
        /// </summary>
        private int findWordStart(int absolutePos)
        {
            if (String.IsNullOrEmpty(Text))
                return -1;

            int wordStart = -1;
            bool start = true;

            for (int i = Math.Max(0, Math.Min(absolutePos, Text.Length - 1)); i >= 0; i--)
            {
                if (start && Char.IsWhiteSpace(Text[i]))
                    continue;

                start = false;

                if (Char.IsWhiteSpace(Text[i]))
                    break;

                wordStart = i;
            }
            return wordStart;
        }

        /// <summary>
        /// Returns the last non-whitespace index before the next whitespace or the end of text, or
        /// -1 when the character at the clamped position is whitespace. In "ab cd", position 3
        /// gives 4.
        /// </summary>
        private int findWordEnd(int absolutePos)
        {
            if (String.IsNullOrEmpty(Text))
                return -1;

            int wordEnd = -1;

            for (int i = Math.Max(0, Math.Min(absolutePos, Text.Length - 1)); i < Text.Length; i++)
            {
                if (Char.IsWhiteSpace(Text[i]))
                    break;

                wordEnd = i;
            }
            return wordEnd;
        }
    }
}
