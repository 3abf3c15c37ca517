namespace RenriVel.UI.Note
{
    /// <summary>
    /// Константы модуля User Interface.
    /// </summary>
    public static class NoteConstants
    {
        /// <summary>
        /// Ключ позиции сплитюра в заметке.
        /// </summary>
        public static string SettingNoteSplitterPosition = "NoteSplitterPosition";

        /// <summary>
        /// Ключ переключения на компакный режим при ограниченной ширине
        /// </summary>
        public static string SettingUseCompactLayoutInNoteViewForSmallWidth = "UseCompactLayoutInNoteViewForSmallWidth";

        /// <summary>
        /// Ключ ширины на которых перключается на компакный режим при перключении на компактный режим
        /// </summary>
        public static string SettingNoteViewCompactLayoutWidth = "NoteViewCompactLayoutWidth";

        /// <summary>
        /// Ключ переключения постоянного на компактный режим
        /// </summary>
        public static string SettingAlwaysUseCompactLayoutInNoteView = "AlwaysUseCompactLayoutInNoteView";

        /// <summary>
        /// Ключ параметра автоматического сохранения заметок.
        /// </summary>
        public static string SettingAutoSave = "NoteAutoSave";

        /// <summary>
        /// Ключ интервала автоматического сохранения заметок.
        /// </summary>
        public static string SettingAutoSaveInternval = "NoteAutoSaveInterval";

        /// <summary>
        /// Ключ параметра запроса перед удаления заметки.
        /// </summary>
        public static string SettingAskBeforeDeletingNote = "AskBeforeDeletingNote";

        /// <summary>
        /// Ключ показа тегов
        /// </summary>
        public static string SettingShowTagBar = "ShowNoteTagBar";

        /// <summary>
        /// Ключ показа колонки "Завершено"
        /// </summary>
        public static string SettingShowCompleteDate = "ShowCompleteDateInNotes";

        /// <summary>
        /// Ключ параметра отображения сколонок или групп.
        /// </summary>
        public static string UseGroupsInNotesView = "UseGroupsInNotesView";

        /// <summary>
        /// Последняя выбранная папка заметок.
        /// </summary>
        public static string LastSelectedNoteFolder = "LastSelectedNoteFolder";

        /// <summary>
        /// Конфигурация заметок.
        /// </summary>
        public static string NoteConfiguration = "note";

        /// <summary>
        /// Публичная задача.
        /// </summary>
        public static string PrivacyClassPublic = "PUBLIC";

        /// <summary>
        /// Приватная задача.
        /// </summary>
        public static string PrivacyClassPrivate = "PRIVATE";
    }
}
