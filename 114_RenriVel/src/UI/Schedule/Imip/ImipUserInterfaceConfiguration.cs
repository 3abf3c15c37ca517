using System;
using System.IO;
using RenriVel.Schedule.Itip;

namespace RenriVel.UI.Schedule.Imip
{
    /// <summary>
    /// Возможности работы с iMIP.
    /// </summary>
    public class ImipUserInterfaceConfiguration
    {
        /// <summary>
        /// Поток для сохранения сгенерированного HTML.
        /// </summary>
        public TextWriter Html { get; set; }

        /// <summary>
        /// Результат iTIP-сообщения.
        /// </summary>
        public ItipMessage Result { get; set; }

        /// <summary>
        /// Признак, что нужно отобразить только для чтения.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Ключ письма.
        /// </summary>
        public string EmailMessageId { get; set; }

        /// <summary>
        /// Признак, что включена темная тема.
        /// </summary>
        public bool IsDarkTheme { get; set; }

        /// <summary>
        /// Признак, что нужно включить границу и заголовок.
        /// </summary>
        public bool IncludeBorderAndHeader { get; set; } = true;

        /// <summary>
        /// Генератор неподвижного изображения календаря.
        /// </summary>
        public CalendarImageGenerator CalendarImageGenerator { get; set; }

        /// <summary>
        /// Returns the view provider used to show free/busy data for the calendars an iTIP message
        /// refers to; may be left unset.
        /// </summary>
        public Func<ItipMessage, Storage.Application.IViewProvider> FreeBusyCalendars { get; set; }
    }
}
