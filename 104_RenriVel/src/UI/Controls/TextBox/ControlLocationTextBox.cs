using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static global::RenriVel.UI.Controls.TextBox.ControlTextSuggestionTextBox;
using global::RenriVel.Common.UI.Controls.ControlTextBox;
using global::RenriVel.Storage.Application;
using global::RenriVel.Storage.Application.Schedule;
using global::RenriVel.Storage.Query;
using global::RenriVel.Storage.Schedule.Query;
using global::RenriVel.Storage.Views;
using global::RenriVel.UI.Contacts;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Textové pole s našeptáváním pro zadání umístění
    /// </summary>
    public class ControlLocationTextBox : ControlSuggestionTextBox<TextSuggestion>
    {
        #region Properties

        /// <summary>
        /// Získá nebo nastaví hodnotu určující ve které aplikaci je prohledáváno (Kalendář (<see cref="ItemType.Event"/>), Úlohy (<see cref="ItemType.Task"/>))
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Zadaná hodnota je nepodporována</exception>
        [System.ComponentModel.DefaultValue(ItemType.None)]
        public ItemType ItemType
        {
            get => itemType;
            set
            {
                // Only Event and Task are accepted; any other value, including the default
                // None, throws, so the setter cannot restore the unset state.
                switch(value)
                {
                    case ItemType.Event:
                    case ItemType.Task:
                        itemType = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        #endregion

        #region Variables

        private ItemType itemType;

        #endregion

        #region Constructors

        /// <summary>
        /// Inicializuje novou instanci třídy <see cref="ControlLocationTextBox"/>
        /// </summary>
        public ControlLocationTextBox()
        {
            // No suggestion is auto-selected, so the typed location stays as entered until the
            // user picks one.
            AutoselectSuggestion = false;
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
            base.OnSuggestionNeeded(e);

            // A handler that set Handled has supplied its own suggestions, so the item search is
            // skipped.
            if(e.Handled)
                return;

            // Zkusíme získat suggesty
            SetSuggestions(GetSuggestions());
        }

        /// <inheritdoc />
        protected override void ChooseSuggestion(TextSuggestion suggestion, ConfirmationSource confirmationSource)
        {
            // A chosen suggestion replaces the whole text rather than inserting at the caret.
            Text = suggestion.Caption;
        }

        /// <inheritdoc />
        protected override void beforeInsertString(string str)
        {
            // Before inserting typed text, every selectable block is turned into plain text with
            // the same characters, so the field holds free text once editing starts.
            for(int i = 0; i < textBlocks.Count; i++)
            {
                if(textBlocks[i] is SelectableTextBlock stb)
                {
                    // Udělat z tohoto textového bloku prostý textový blok
                    var ptb = new PlainTextBlock(textBlocks[i].Text);

                    // Je-li v textovém bloku začátek textového označení
                    if(ReferenceEquals(selectionManager.SelStart.TextBlock, textBlocks[i]))
                        selectionManager.SetSelection(new TextPosition(ptb, selectionManager.SelStart.CharIndex));

                    // Je-li textový blok, který měníme, momentálně editován, zrušit timer
                    if(isBlockBeingEdited(textBlocks[i]))
                        setEditedTextBlock(null);

                    // Nastavit nový textový blok
                    textBlocks[i] = ptb;
                }
            }
        }

        /// <summary>
        /// Přidá adresu na web a nahradí textový blok jeho caption textem.
        /// Textový blok nemusí být v textovém poli obsažen.
        /// </summary>
        /// <param name="caption">Popisek webové adresy</param>
        /// <param name="address">Adresa</param>
        /// <param name="insertToCaretPosition">Vlastní vložení odkazu dojde k pozici kurzoru</param>
        public void AddUri(string caption, Uri address, bool insertToCaretPosition)
        {
            addOrInsertTextBlock(new UriTextBlock(caption, address), insertToCaretPosition);
        }

        /// <summary>
        /// Vrátí množinu napovědí
        /// </summary>
        /// <returns>Množina napověd</returns>
        private TextSuggestion[] GetSuggestions()
        {
            // Empty text gives no suggestions and runs no search.
            if(string.IsNullOrEmpty(Text))
                return Array.Empty<TextSuggestion>();

            // Sestavíme napovědu
            var suggestions = new List<TextSuggestion>();

            // Podle zadané aplikace sestavíme filtrovaný seznam událostí/úloh
            var condition = new LocationQuery(Text, true);
            if(ItemType == ItemType.Event)
            {
                // Vytvoříme view
                var calendar = Program.AccountManager.GlobalFolders[ItemType.Event].CreateFilteredFolder(condition, false)
                    .EventItems;

                // Přidáme napovědy
                foreach(var item in calendar)
                {
                    // The limit is checked before adding, so at most MaxEntries suggestions are
                    // kept; items past it are not read.
                    if(suggestions.Count >= MaxEntries)
                        break;

                    // Duplicates are skipped because many items share one location; this linear
                    // check keeps the work small under MaxEntries.
                    if(!suggestions.Select(s => s.Caption).Contains(item.Location))
                        suggestions.Add(new TextSuggestion(item.Location));
                }
            }
            else if(ItemType == ItemType.Task)
            {
                // Vytvoříme view
                var tasks = Program.AccountManager.GlobalFolders[ItemType.Task].CreateFilteredFolder(condition, false)
                    .TaskItems;

                // Přidáme napovědy
                foreach(var item in tasks)
                {
                    if(suggestions.Count >= MaxEntries)
                        break;

                    if(!suggestions.Select(s => s.Caption).Contains(item.Location))
                        suggestions.Add(new TextSuggestion(item.Location));
                }
            }

            // Seřadíme napovědy
            suggestions.Sort();

            return suggestions.ToArray();
        }

        #endregion
    }
}
