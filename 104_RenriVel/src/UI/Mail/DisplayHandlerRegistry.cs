using System.Collections.Generic;

namespace RenriVel.UI.Mail
{
    public class DisplayHandlerRegistry
    {
        private static DisplayHandlerRegistry instance;
        private SortedDictionary<string, IDisplayHandler> handlers;

        public static DisplayHandlerRegistry Instance
        {
            get
            {
                return instance;
            }
        }

        private DisplayHandlerRegistry()
        {
            this.handlers = new SortedDictionary<string, IDisplayHandler>();
            this.handlers.Add("text/plain", new TextPlainHandler());
            this.handlers.Add("text/html", new TextHtmlHandler()); ;
            this.handlers.Add("text/calendar", new TextCalendarHandler());
            this.handlers.Add("text/*", new GenericHandler());
            this.handlers.Add("image/tiff", new TiffImageHandler());

            this.handlers.Add("image/*", new GenericHandler());
        }

        static DisplayHandlerRegistry()
        {
            instance = new DisplayHandlerRegistry();
        }

        /// <summary>
        /// Add throws if the key is already present, so a type that is already registered,
        /// including the built-in ones, cannot be replaced this way.
        /// </summary>
        public void Register(string contentType, IDisplayHandler handler)
        {
            this.handlers.Add(contentType, handler);
        }

        public IDisplayHandler Get(string contentType)
        {
            IDisplayHandler handler;

            if (this.handlers.TryGetValue(
                contentType,
                out handler))
            {
                return handler;
            }

            int slashIndex = contentType.IndexOf('/');

            string generic;
            if (slashIndex >= 0)
            {
                generic = contentType.Substring(0, slashIndex) + "/*";
            }

            else
            {
                generic = contentType + "/*";
            }

            if (this.handlers.TryGetValue(
                generic,
                out handler))
            {
                return handler;
            }

            // Reached when neither key exists, for example for "application/pdf".
            return null;
        }
    }
}
