/*
 * Maps content types to display handlers, trying the exact type first and then the major type's
 * wildcard entry. A process-wide default registry exists and can be replaced as a whole.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace RenriVel.UI.Mail
{
    public class DisplayHandlerRegistry
    {
        /// <summary>
        /// The default gives text/plain its own handler and sends the text and image wildcards to
        /// GenericHandler. Any other type gets no handler.
        /// </summary>
        public static DisplayHandlerRegistry HandlerRegistry { get; private set; } = new
        (
            ("text/plain", new TextPlainHandler()),
            ("text/*", new GenericHandler()),
            ("image/*", new GenericHandler())
        );

        /// <summary>
        /// Replaces the shared registry for every later lookup through HandlerRegistry.
        /// </summary>
        public static void InitHandlerRegistry(DisplayHandlerRegistry registry)
        {
            HandlerRegistry = registry;
        }

        private readonly SortedDictionary<string, IDisplayHandler> handlers;

        public DisplayHandlerRegistry(params (string contentType, IDisplayHandler handler)[] handlers)
        {
            this.handlers = new SortedDictionary<string, IDisplayHandler>();

            // Add throws on a repeated content type, so each key may appear only once.
            foreach ((var key, var value) in handlers)
            {
                this.handlers.Add(key, value);
            }
        }

        public IDisplayHandler Get(string contentType)
        {
            if (handlers.TryGetValue(contentType, out var handler))
            {
                return handler;
            }

            int idx = contentType.IndexOf('/');
            string name = idx >= 0 ? contentType[..idx] : contentType;

            if (handlers.TryGetValue(name + "/*", out handler))
            {
                return handler;
            }

            return null;
        }
    }
}
