/*
 * Provides a text box that spell-checks its contents, underlines misspelled words with a red wave
 * and offers suggestions and dictionary actions in its context menu. Misspelled words are stored
 * as ranges of absolute character indices. Insert and delete hooks shift these ranges at once and
 * record each edit as a TextChange. OnTextChanged then either re-checks the words around those
 * edits right away or, for typing, holds them until a timer tick, a word-separating key, Delete or
 * loss of focus. The spell checker comes from the assigned SpellCheckerHandler, and replacing it
 * re-checks the whole text.
 */
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Dictionaries;
using RenriVel.Resources.UI;
using RenriVel.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.UI.Controls.TextBox
{
   public class ControlSpellCheckTextBox : ControlTextBox
   {
      /// <summary>
      /// Null until a handler supplies one; canSpellCheck also treats a disposed checker as
      /// unusable.
      /// </summary>
      private ISpellChecker spellChecker;
      private SpellCheckerHandler spellCheckerHandler;
      private bool spellCheckEnabled = true;
      /// <summary>
      /// Acts as a one-shot delay: the tick handler stops it before flushing postponed edits.
      /// </summary>
      private readonly Timer spellCheckTimer;
      /// <summary>
      /// Start and End are inclusive absolute indices, so a three-letter word at index 5 is stored
      /// as 5..7.
      /// </summary>
      private readonly List<SpellCheckRange> misspelled = new List<SpellCheckRange>();
      /// <summary>
      /// Edits recorded by the insert/delete hooks that have not yet been turned into re-checks.
      /// </summary>
      private readonly List<TextChange> textChanges = new List<TextChange>();
      /// <summary>
      /// Typing edits waiting for the timer, a separator key, Delete or focus loss before they are
      /// re-checked.
      /// </summary>
      private readonly List<TextChange> postponedTextChanges = new List<TextChange>();
      /// <summary>
      /// Inclusive bounds of the word under the caret when the context menu opened, or -1 when
      /// there is none; the suggestion and dictionary click handlers use them.
      /// </summary>
      private int contextMenuWordStart;
      private int contextMenuWordEnd;
      private string contextMenuWord;
      private bool suspended;
      /// <summary>
      /// Re-entry guard for applyTextChanges; a nested call returns at once and leaves its list
      /// untouched.
      /// </summary>
      private bool applyingChanges;
      /// <summary>
      /// Read once in the constructor and only gates drawing of the underlines; checking still runs
      /// when it is false.
      /// </summary>
      internal bool continuousSpellCheckingEnabled;

      [DefaultValue(true)]
      public bool SpellCheckEnabled
      {
         get { return spellCheckEnabled; }
         set
         {
            if (spellCheckEnabled != value)
            {
               spellCheckEnabled = value;
               // Enabling with no checker loaded reads it from spellCheckerHandler, so a handler
               // has to be assigned before this property is turned on.
               if (spellCheckEnabled && SpellChecker == null)
               {
                  SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
               }
               recheck();
            }
         }
      }

      /// <summary>
      /// Every assignment, even of the same checker, clears and re-checks the whole text.
      /// </summary>
      [DefaultValue(null)]
      private ISpellChecker SpellChecker
      {
         get { return spellChecker; }
         set
         {
            spellChecker = value;
            recheck();
         }
      }

      [DefaultValue(null)]
      public SpellCheckerHandler SpellCheckerHandler
      {
         get { return spellCheckerHandler; }
         set
         {
            // The old handler's events are detached first, so a replaced handler can no longer
            // swap the checker.
            if (spellCheckerHandler != value)
            {
               if (spellCheckerHandler != null)
               {
                  spellCheckerHandler.SpellCheckerChanged -= spellCheckerHandler_SpellCheckerChanged;
                  spellCheckerHandler.SpellCheckerNeedsUpdate -= spellCheckerHandler_SpellCheckerNeedsUpdate;
               }
               spellCheckerHandler = value;
               if (spellCheckerHandler != null)
               {
                  // The checker is fetched only when the settings turn spell checking on, and
                  // SpellCheckEnabled then mirrors that setting.
                  if (spellCheckerHandler.SpellCheckerSettings.UseSpellChecker)
                  {
                     SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
                  }
                  SpellCheckEnabled = spellCheckerHandler.SpellCheckerSettings.UseSpellChecker;
                  spellCheckerHandler.SpellCheckerChanged +=
                     spellCheckerHandler_SpellCheckerChanged;
                  spellCheckerHandler.SpellCheckerNeedsUpdate +=
                     spellCheckerHandler_SpellCheckerNeedsUpdate;
               }
            }
         }
      }

      public ControlSpellCheckTextBox()
      {
         spellCheckTimer = new Timer();
         spellCheckTimer.Tick += spellCheckTimer_Tick;
         // Interval in milliseconds: typed words are checked about three seconds after typing
         // starts, unless a flush happens sooner.
         spellCheckTimer.Interval = 3000;
         continuousSpellCheckingEnabled = CommonTextUtils.ContinuousSpellCheckingEnabled;
      }

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
         if (disposing)
         {
            spellCheckTimer.Dispose();
         }
      }

      /// <summary>
      /// While suspended, edits neither shift misspelled ranges nor get recorded, and OnTextChanged
      /// does nothing; Resume does not re-check the text.
      /// </summary>
      public void Suspend()
      {
         suspended = true;
      }

      public void Resume()
      {
         suspended = false;
      }

      /// <summary>
      /// Postponed edits are applied first because they happened before the ones still in
      /// textChanges.
      /// </summary>
      public void ApplyAllTextChanges()
      {
         applyTextChanges(postponedTextChanges);
         applyTextChanges(textChanges);
      }

      private void spellCheckTimer_Tick(object sender, EventArgs e)
      {
         spellCheckTimer.Stop();
         applyTextChanges(postponedTextChanges);
      }

      /// <summary>
      /// Tab, Enter and Space end a word, so the postponed edits are checked now instead of waiting
      /// for the timer; Delete flushes them the same way.
      /// </summary>
      protected override void OnKeyUp(KeyEventArgs e)
      {
         base.OnKeyUp(e);
         Keys key = KeysExtensions.Compat(e.KeyCode);
         if (key == Keys.Tab || key == Keys.Enter || key == Keys.Space)
         {
            applyTextChanges(postponedTextChanges);
         }
         else if (key == Keys.Delete)
         {
            applyTextChanges(postponedTextChanges);
         }
      }

      /// <summary>
      /// With spell checking off, postponed edits stay queued until a later flush.
      /// </summary>
      protected override void OnLostFocus(EventArgs e)
      {
         base.OnLostFocus(e);
         if (!spellCheckEnabled)
         {
            return;
         }
         applyTextChanges(postponedTextChanges);
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         if (!continuousSpellCheckingEnabled)
         {
            return;
         }
         // Positions from getPosFromTextPos are moved down by one line height so the wave sits
         // under the glyphs.
         int lineHeight = GetLineHeight();
         // For dirty ranges, the start position is found relative to the previous dirty range's
         // start instead of from the beginning of the text.
         TextPosition? prevTextPos = null;
         int prevTextPosAbsoluteCharIndex = -1;
         bool prevRange2Reversed = false;
         for (int i = 0; i < misspelled.Count; i++)
         {
            SpellCheckRange rg = misspelled[i];
            if (rg.IsDirty)
            {
               if (!prevTextPos.HasValue)
               {
                  rg.CachedStartTextPosition = getTextPositionFromAbsoluteCharIndex(rg.Start);
               }
               else
               {
                  rg.CachedStartTextPosition =
                     getTextPositionRelative(prevTextPos.Value, rg.Start - prevTextPosAbsoluteCharIndex);
               }
               prevTextPos = rg.CachedStartTextPosition;
               prevTextPosAbsoluteCharIndex = rg.Start;
               // End is inclusive, so the end position is taken one past it: for a range 10..13 it
               // is 4 characters after the start.
               rg.CachedEndTextPosition = getTextPositionRelative(prevTextPos.Value, rg.End + 1 - prevTextPosAbsoluteCharIndex);
               rg.IsDirty = false;
            }
            // A range whose positions could not be mapped to a text block is not drawn.
            if (rg.CachedEndTextPosition.TextBlock == null ||
                rg.CachedStartTextPosition.TextBlock == null)
            {
               continue;
            }
            System.Drawing.RectangleF bounds = rg.CachedStartTextPosition.TextBlock.Bounds;
            // Culling: in multiline mode ranges are compared against the vertical scroll offset,
            // and in single-line mode against the first visible horizontal position.
            if (Multiline)
            {
               bounds.Y -= VScrollValue;
               if (bounds.Top >= ClientRectangle.Bottom)
               {
                  continue;
               }
               bounds = rg.CachedEndTextPosition.TextBlock.Bounds;
               bounds.Y -= VScrollValue;
               if (bounds.Bottom <= 0)
               {
                  continue;
               }
            }
            else
            {
               bounds.X -= FirstVisiblePosition;
               if (bounds.Left > Width)
               {
                  continue;
               }
               bounds = rg.CachedEndTextPosition.TextBlock.Bounds;
               bounds.X -= FirstVisiblePosition;
               if (bounds.Right < 0)
               {
                  continue;
               }
            }
            TextRange? startRg = null;
            TextRange? endRg = null;
            System.Drawing.PointF startPos;
            System.Drawing.PointF endPos;
            bool calc = false;
            // Runs at most twice. If this range's left-right order differs from the previous
            // range's, the ends are recomputed once inside the bounding right-to-left text ranges;
            // the second pass always sets calc back to false.
            do
            {
               startPos = !startRg.HasValue
                  ? getPosFromTextPos(rg.CachedStartTextPosition)
                  : getPosFromTextPos(rg.CachedStartTextPosition, startRg);
               endPos = !endRg.HasValue
                  ? getPosFromTextPos(rg.CachedEndTextPosition)
                  : getPosFromTextPos(rg.CachedEndTextPosition, endRg);
               startPos.Y += lineHeight;
               endPos.Y += lineHeight;
               if (Multiline)
               {
                  // A word whose end lies on a later line is underlined only up to the right edge
                  // of the start line, allowing for the padding and a vertical scroll bar.
                  if (endPos.Y > startPos.Y)
                  {
                     endPos.Y = startPos.Y;
                     endPos.X = ClientRectangle.Width - Padding.Horizontal -
                                (VScroll ? SystemInformation.VerticalScrollBarWidth : 0);
                  }
               }
               bool range2Reversed = false;
               // In right-to-left text the start can land to the right of the end, so the points
               // are swapped to keep drawing left to right.
               if (endPos.Y == startPos.Y && startPos.X > endPos.X)
               {
                  var tmp = startPos;
                  startPos = endPos;
                  endPos = tmp;
                  range2Reversed = true;
               }
               if (i > 0 && !calc && prevRange2Reversed != range2Reversed)
               {
                  var rtlStart = getRtlRangeBoundaryInFront(rg.Start);
                  var rtlEnd = getRtlRangeBoundaryBehind(rg.End);
                  if (rtlStart != null)
                  {
                     startRg = rtlStart.TextRange;
                  }
                  if (rtlEnd != null)
                  {
                     endRg = rtlEnd.TextRange;
                  }
                  calc = true;
               }
               else
               {
                  calc = false;
               }
               prevRange2Reversed = range2Reversed;
            } while (calc);
            // The underline is skipped only when both ends lie outside the client area.
            if (!ClientRectangle.Contains(startPos.ToPoint()) &&
                !ClientRectangle.Contains(endPos.ToPoint()))
            {
               continue;
            }
            var pen = System.Drawing.Pens.Red;
            // A zigzag with a 4-pixel period: for X from 0 to 10 the points are
            // (0,y),(2,y+2),(4,y),(6,y+2),(8,y),(10,y+2). Spans of 4 pixels or less get a straight
            // line.
            if (endPos.X - startPos.X > 4)
            {
               var waveInter = new List<System.Drawing.PointF>();
               for (float j = startPos.X; j <= endPos.X; j += 4)
               {
                  waveInter.Add(new System.Drawing.PointF(j, startPos.Y));
                  if (j <= endPos.X - 2)
                  {
                     waveInter.Add(new System.Drawing.PointF(j + 2, startPos.Y + 2));
                  }
               }
               var points = waveInter.ToArray();
               e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
               e.Graphics.DrawLines(pen, points);
            }
            else
            {
               e.Graphics.DrawLine(pen, startPos, endPos);
            }
         }
      }

      /// <summary>
      /// Layout changed, so every cached start and end position is stale; OnPaint recomputes them
      /// for dirty ranges.
      /// </summary>
      protected override void OnTextBlocksChange()
      {
         base.OnTextBlocksChange();
         foreach (SpellCheckRange rg in misspelled)
         {
            rg.IsDirty = true;
         }
      }

      /// <summary>
      /// Shifts ranges left in reverse order so removals are safe. Deleting 3 characters at 5 moves
      /// 10..14 to 7..11 and turns 6..9 into 5..6. It drops 4..6, whose end falls to 3, below its
      /// start.
      /// </summary>
      protected override void OnTextDelete(TextPosition pos, int length)
      {
         base.OnTextDelete(pos, length);
         if (suspended)
         {
            return;
         }
         int absCharIndex = getAbsoluteCharIndexFromTextPosition(pos);
         textChanges.Add(new TextChange(absCharIndex, length, true));
         for (int i = misspelled.Count - 1; i >= 0; i--)
         {
            SpellCheckRange range = misspelled[i];
            if (range.Start > absCharIndex)
            {
               // A range that started inside the deleted span is clamped to the deletion point.
               range.Start = Math.Max(range.Start - length, absCharIndex);
            }
            if (range.End > absCharIndex)
            {
               range.End -= length;
            }
            if (range.End <= range.Start)
            {
               misspelled.RemoveAt(i);
            }
         }
      }

      /// <summary>
      /// Shifts ranges that lie past the insertion point. Inserting 2 characters at 5 turns 8..9
      /// into 10..11 and widens 5..8 to 5..10, because only positions strictly after the point
      /// move. The widened range is later removed and re-checked when the change is applied.
      /// </summary>
      protected override void OnTextInsert(TextPosition pos, int length)
      {
         base.OnTextInsert(pos, length);
         if (suspended)
         {
            return;
         }
         int absCharIndex = getAbsoluteCharIndexFromTextPosition(pos);
         textChanges.Add(new TextChange(absCharIndex, length, false));
         foreach (SpellCheckRange range in misspelled)
         {
            if (range.Start > absCharIndex)
            {
               range.Start += length;
            }
            if (range.End > absCharIndex)
            {
               range.End += length;
            }
         }
      }

      protected override void OnTextChanged(TextChangedEventArgs e)
      {
         base.OnTextChanged(e);
         if (suspended || !IsHandleCreated)
         {
            return;
         }
         // Zero-length edits are dropped before queuing so they trigger no re-check.
         for (int i = textChanges.Count - 1; i >= 0; i--)
         {
            if (textChanges[i].Length == 0)
            {
               textChanges.RemoveAt(i);
            }
         }
         // Typing is postponed and the timer started; any other kind of change stops the timer and
         // re-checks every queued edit at once.
         if (e.Type == TextChangeType.KeyPress)
         {
            postponedTextChanges.AddRange(textChanges);
            textChanges.Clear();
            spellCheckTimer.Start();
         }
         else
         {
            spellCheckTimer.Stop();
            ApplyAllTextChanges();
         }
      }

      /// <summary>
      /// The parameter shadows the field, so the same method flushes either queue. Before use, each
      /// earlier change j that lies at or past the end of a later change i is shifted by i's
      /// length: down when j is itself a deletion, up otherwise. For example, an earlier insertion
      /// at 10 followed by a change of length 3 at 2 moves to 13.
      /// </summary>
      private void applyTextChanges(List<TextChange> textChanges)
      {
         if (applyingChanges)
         {
            return;
         }
         applyingChanges = true;
         for (int i = 1; i < textChanges.Count; i++)
         {
            for (int j = 0; j < i; j++)
            {
               if (textChanges[j].CharIndex >= textChanges[i].CharIndex + textChanges[i].Length)
               {
                  if (textChanges[j].IsDeleted)
                  {
                     textChanges[j].CharIndex -= textChanges[i].Length;
                  }
                  else
                  {
                     textChanges[j].CharIndex += textChanges[i].Length;
                  }
               }
            }
         }
         // Repaints only when something was applied; the list is cleared in every case.
         if (textChanges.Count > 0)
         {
            applyTextChangesInternal(textChanges);
            Invalidate();
         }
         textChanges.Clear();
         applyingChanges = false;
      }

      /// <summary>
      /// For each edit, the span runs from the start of the word at the edit to the end of the word
      /// after the inserted text, or at the deletion point. Overlapping misspelled ranges are
      /// removed before the span is re-checked. Spans already handled in this batch are skipped
      /// through SpellCheckRange equality. After inserting "l" into "helo world" at 3, the span is
      /// 0..4 and recheckRange(0, 5) checks "hello".
      /// </summary>
      protected virtual void applyTextChangesInternal(List<TextChange> textChanges)
      {
         List<SpellCheckRange> affecteds = new List<SpellCheckRange>();
         foreach (TextChange textChange in textChanges)
         {
            // findWordStart returns -1 when no word is found, so the index is clamped to 0.
            int startCharIndex = Math.Max(0, findWordStart(textChange.CharIndex));
            int endCharIndexSampleStart = Math.Max(0,
                                                   findWordStart(textChange.CharIndex +
                                                                 (textChange.IsDeleted
                                                                     ? 0
                                                                     : textChange.Length)));
            int endCharIndex = Math.Max(0, findWordEnd(endCharIndexSampleStart));
            SpellCheckRange rg1 = new SpellCheckRange(startCharIndex, endCharIndex);
            if (!affecteds.Contains(rg1))
            {
               removeMisspelledRange(startCharIndex, endCharIndex - startCharIndex + 1);
               affecteds.Add(rg1);
               // Deletions re-check only the word at the deletion point. Insertions re-check the
               // whole span unless it is a single character.
               if (textChange.IsDeleted)
               {
                  checkWordAtAbsolutePos(textChange.CharIndex);
               }
               else
               {
                  if (startCharIndex != endCharIndex)
                  {
                     recheckRange(startCharIndex, endCharIndex - startCharIndex + 1);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Both handler events reload the checker through the property, which re-checks the whole
      /// text.
      /// </summary>
      private void spellCheckerHandler_SpellCheckerNeedsUpdate(object sender, EventArgs e)
      {
         SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
      }

      private void spellCheckerHandler_SpellCheckerChanged(object sender, EventArgs e)
      {
         SpellChecker = spellCheckerHandler.SpellCheckerSettings.GetSpellChecker();
      }

      /// <summary>
      /// The base menu is built first and the handler adds its own items. The previous opening's
      /// suggestion items are removed by tag before the word at the caret is looked at.
      /// </summary>
      protected override void onContextMenuOpening()
      {
         base.onContextMenuOpening();
         contextMenu.SuspendLayout();
         if (spellCheckerHandler != null)
         {
            spellCheckerHandler.CreateContextMenuWithParentMenu(contextMenu.Items);
         }
         contextMenuWordStart = contextMenuWordEnd = -1;
         for (int i = contextMenu.Items.Count - 1; i >= 0; i--)
         {
            if (contextMenu.Items[i].Tag as string == "suggestion")
            {
               contextMenu.Items.RemoveAt(i);
            }
         }
         if (!canSpellCheck())
         {
            contextMenu.ResumeLayout();
            return;
         }
         contextMenuWord = getWordFromPos(selectionManager.SelStart, out contextMenuWordStart,
                                          out contextMenuWordEnd);
         // For a misspelled word the top of the menu reads: up to five suggestions, or a disabled
         // "no suggestions" entry, then a separator, Add to Dictionary and another separator. All
         // three are inserted at the same index, so each one pushes the earlier ones down.
         if (!string.IsNullOrEmpty(contextMenuWord) && !spellChecker.Spell(contextMenuWord))
         {
            var pos = 0;
            foreach (string sug in spellChecker.Suggest(contextMenuWord, 5))
            {
               contextMenu.Items.Insert(pos, new ToolStripMenuItem(sug, null, suggestionClick)
                                             {
                                                Tag = "suggestion"
                                             });
               pos++;
            }
            if (pos == 0)
            {
               contextMenu.Items.Insert(pos, new ToolStripMenuItem(Resources.UI.Controls_base.NoSuggestions)
                                             {
                                                Enabled = false,
                                                Tag = "suggestion"
                                             });
               pos++;
            }
            contextMenu.Items.Insert(pos, new ToolStripSeparator
                                          {
                                             Tag = "suggestion"
                                          });
            contextMenu.Items.Insert(pos, new ToolStripMenuItem(Resources.UI.Controls_base.AddToDictionary, null,
                                                                AddToDictionaryClick)
                                          {
                                             Tag = "suggestion"
                                          });
            contextMenu.Items.Insert(pos, new ToolStripSeparator
                                          {
                                             Tag = "suggestion"
                                          });
         }
         else if (!string.IsNullOrEmpty(contextMenuWord) && spellChecker.IsCustom(contextMenuWord))
         {
            contextMenu.Items.Insert(0, new ToolStripMenuItem(Resources.UI.Controls_base.RemoveFromDictionary, null,
                                                              RemoveFromDictionaryClick)
                                        {
                                           Tag = "suggestion"
                                        });
            contextMenu.Items.Insert(1, new ToolStripSeparator
                                        {
                                           Tag = "suggestion_remove"
                                        });
         }
         contextMenu.ResumeLayout();
      }

      private void suggestionClick(object sender, EventArgs e)
      {
         // The undo point is set before the word is replaced by the chosen suggestion over its
         // inclusive span.
         SetUndo();
         ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
         replaceText(contextMenuWordStart, contextMenuWordEnd - contextMenuWordStart + 1,
                     mnu.Text.EnsureNotNull());
      }

      private void AddToDictionaryClick(object sender, EventArgs e)
      {
         if (!canSpellCheck())
         {
            return;
         }
         // When the checker accepts the word, every underline over an exact match of it is
         // dropped, with no full re-check.
         if (!string.IsNullOrEmpty(contextMenuWord) && spellChecker.Add(contextMenuWord))
         {
            removeMisspelledWord(contextMenuWord);
         }
      }

      private void RemoveFromDictionaryClick(object sender, EventArgs e)
      {
         if (!canSpellCheck())
         {
            return;
         }
         // A removed custom word can be misspelled anywhere in the text, so the whole text is
         // re-checked.
         if (!string.IsNullOrEmpty(contextMenuWord) && spellChecker.Remove(contextMenuWord))
         {
            recheck();
         }
      }

      private bool canSpellCheck()
      {
         return spellCheckEnabled && spellChecker != null && !spellChecker.IsDisposed;
      }

      private void removeMisspelledRange(int rangeStart, int length)
      {
         int rangeEnd = rangeStart + length - 1;
         for (int i = misspelled.Count - 1; i >= 0; i--)
         {
            if ((rangeStart < misspelled[i].End && misspelled[i].End <= rangeEnd) ||
                (rangeStart <= misspelled[i].Start && misspelled[i].Start < rangeEnd))
            {
               misspelled.RemoveAt(i);
            }
         }
      }

      /// <summary>
      /// Repaints only if underlines existed before or were found now; with checking unavailable
      /// the underlines are just cleared.
      /// </summary>
      private void recheck()
      {
         bool invalidate = misspelled.Count > 0;
         misspelled.Clear();
         if (!canSpellCheck())
         {
            if (invalidate)
            {
               Invalidate();
            }
            return;
         }
         recheckRange(0, Text.Length);
         if (misspelled.Count > 0 | invalidate)
         {
            Invalidate();
         }
      }

      /// <summary>
      /// Walks word by word from rangeStart. It skips characters that are not letters or digits,
      /// checks the whole word there, then jumps past its end. It stops when no word is found, the
      /// found word does not contain the scan index, or a word ends at or beyond rangeEnd. A word
      /// that reaches past rangeEnd is still checked in full.
      /// </summary>
      private void recheckRange(int rangeStart, int length)
      {
         if (!canSpellCheck())
         {
            return;
         }
         int rangeEnd = rangeStart + length - 1;
         int start;
         int end;
         int i = rangeStart;
         int init;
         string word;
         do
         {
            while (i < Text.Length && !char.IsLetterOrDigit(Text[i]))
            {
               i++;
            }
            word = getWordFromAbsolutePos(i, out start, out end);
            init = i;
            if (!string.IsNullOrEmpty(word) && i >= start && i <= end)
            {
               i = end + 1;
               if (!spellChecker.Spell(word))
               {
                  misspelled.Add(new SpellCheckRange(start, end));
               }
            }
         } while (!string.IsNullOrEmpty(word) && start >= 0 && end >= 0 && end < rangeEnd &&
                  init >= start && init <= end);
      }

      /// <summary>
      /// A correctly spelled word removes the equal range and returns without repainting;
      /// applyTextChanges repaints afterwards. A misspelled word is added once.
      /// </summary>
      private void checkWordAtAbsolutePos(int absolutePos)
      {
         int wordStart;
         int wordEnd;
         string word = getWordFromAbsolutePos(absolutePos, out wordStart, out wordEnd);
         if (word == null || spellChecker == null || spellChecker.IsDisposed)
         {
            return;
         }
         SpellCheckRange rg = new SpellCheckRange(wordStart, wordEnd);
         if (spellChecker.Spell(word))
         {
            misspelled.Remove(rg);
            return;
         }
         if (!misspelled.Contains(rg))
         {
            misspelled.Add(rg);
         }
         Invalidate();
      }

      /// <summary>
      /// A position that does not map to a character index gives null with both bounds at -1.
      /// </summary>
      private string getWordFromPos(TextPosition pos, out int wordStart, out int wordEnd)
      {
         wordStart = wordEnd = -1;
         int absPos = getAbsoluteCharIndexFromTextPosition(pos);
         if (absPos < 0)
         {
            return null;
         }
         return getWordFromAbsolutePos(absPos, out wordStart, out wordEnd);
      }

      /// <summary>
      /// Returns the word with inclusive bounds. In "it's ok" at index 2 the bounds are 0 and 3,
      /// giving "it's".
      /// </summary>
      private string getWordFromAbsolutePos(int absolutePos, out int wordStart, out int wordEnd)
      {
         wordStart = wordEnd = -1;
         int start = findWordStart(absolutePos);
         if (start < 0)
         {
            return null;
         }
         int end = findWordEnd(start);
         wordStart = start;
         wordEnd = end;
         if (end >= start && start >= 0)
         {
            return Text.Substring(start, end - start + 1);
         }
         return null;
      }

      /// <summary>
      /// Matching is by exact, case-sensitive text over ranges of the same length that still fit
      /// inside the text.
      /// </summary>
      private void removeMisspelledWord(string word)
      {
         int l = word.Length;
         for (int i = misspelled.Count - 1; i >= 0; i--)
         {
            SpellCheckRange rg = misspelled[i];
            if (rg.End - rg.Start == l - 1 && rg.Start >= 0 && rg.End >= 0 && rg.End < Text.Length &&
                Text.Substring(rg.Start, l) == word)
            {
               misspelled.RemoveAt(i);
            }
         }
      }

      /// <summary>
      /// Walks left from the position, clamped to the last character, down to the right-to-left
      /// boundary in front or to index 0. Whitespace is skipped only before the first other
      /// character, so in "ab  cd" index 3 gives 0, the start of "ab". Apostrophes inside a word
      /// are kept. Any other character after a letter ends the walk. The result is -1 when no
      /// letter or digit is found.
      /// </summary>
      private int findWordStart(int absolutePos)
      {
         if (string.IsNullOrEmpty(Text))
         {
            return -1;
         }
         TextRangeBoundary rangeFront = getRtlRangeBoundaryInFront(absolutePos);
         int minIndex = rangeFront != null ? rangeFront.CharIndex : 0;
         int start = -1;
         int validStart = -1;
         bool skipWhiteSpace = true;
         bool dontStop = false;

         for (int i = Math.Max(0, Math.Min(absolutePos, Text.Length - 1)); i >= minIndex; i--)
         {
            if (skipWhiteSpace && char.IsWhiteSpace(Text[i]))
            {
               continue;
            }
            skipWhiteSpace = false;
            if (char.IsLetterOrDigit(Text[i]))
            {
               start = validStart = i;
            }
            else if (isValidPunctuationChar(Text[i]))
            {
               dontStop = true;
            }
            else if (validStart >= 0)
            {
               if (dontStop)
               {
                  start = validStart;
                  break;
               }

               break;
            }
         }
         return start;
      }

      /// <summary>
      /// Walks right from the position to the right-to-left boundary behind or to the last
      /// character. An apostrophe never becomes the end itself, so "dogs' x" from 0 ends at 3.
      /// Unlike findWordStart no whitespace is skipped: starting on a space gives -1.
      /// </summary>
      private int findWordEnd(int absolutePos)
      {
         if (string.IsNullOrEmpty(Text))
         {
            return -1;
         }
         TextRangeBoundary rangeBehind = getRtlRangeBoundaryBehind(absolutePos);
         int maxIndex = rangeBehind != null ? rangeBehind.CharIndex : Text.Length - 1;
         int end = -1;
         int validEnd = -1;
         bool dontStop = false;

         for (int i = Math.Max(0, Math.Min(absolutePos, Text.Length - 1)); i <= maxIndex; i++)
         {
            if (char.IsLetterOrDigit(Text[i]))
            {
               end = validEnd = i;
               dontStop = false;
            }
            else if (isValidPunctuationChar(Text[i]))
            {
               dontStop = true;
            }
            else
            {
               if (dontStop)
               {
                  end = validEnd;
                  break;
               }

               break;
            }
         }
         return end;
      }

      /// <summary>
      /// Straight apostrophe and right single quotation mark, treated as part of a word such as
      /// "it's".
      /// </summary>
      private bool isValidPunctuationChar(char ch)
      {
         return (ch == '\'' || ch == '’');
      }

      /// <summary>
      /// A misspelled span whose Start and End setters mark it dirty, so OnPaint recomputes its
      /// cached text positions. Equals compares Start and End, and List.Contains and List.Remove
      /// rely on that.
      /// </summary>
      private class SpellCheckRange
      {
         private int start, end;
         private bool isDirty;
         private TextPosition cachedStartTextPosition;
         private TextPosition cachedEndTextPosition;

         public TextPosition CachedStartTextPosition
         {
            get { return cachedStartTextPosition; }
            set { cachedStartTextPosition = value; }
         }

         public TextPosition CachedEndTextPosition
         {
            get { return cachedEndTextPosition; }
            set { cachedEndTextPosition = value; }
         }

         public bool IsDirty
         {
            get { return isDirty; }
            set { isDirty = value; }
         }

         public int Start
         {
            get { return start; }
            set
            {
               isDirty = true;
               start = value;
            }
         }

         public int End
         {
            get { return end; }
            set
            {
               isDirty = true;
               end = value;
            }
         }

         public SpellCheckRange(int start, int end)
         {
            isDirty = true;
            this.start = start;
            this.end = end;
         }

         public override bool Equals(object obj)
         {
            if (obj is SpellCheckRange)
            {
               SpellCheckRange rg = (SpellCheckRange)obj;
               return rg.Start == start && rg.End == end;
            }
            return base.Equals(obj);
         }

         public override int GetHashCode()
         {
            return base.GetHashCode();
         }
      }

      /// <summary>
      /// A recorded edit at an absolute index. CharIndex is mutable because applyTextChanges
      /// rebases it against later edits.
      /// </summary>
      protected class TextChange
      {
         private int charIndex;
         private int length;
         private bool isDeleted;

         public int CharIndex
         {
            get { return charIndex; }
            set { charIndex = value; }
         }

         public int Length
         {
            get { return length; }
            set { length = value; }
         }

         public bool IsDeleted
         {
            get { return isDeleted; }
            set { isDeleted = value; }
         }

         public TextChange(int charIndex, int length, bool deleted)
         {
            this.charIndex = charIndex;
            this.length = length;
            isDeleted = deleted;
         }
      }
   }
}
