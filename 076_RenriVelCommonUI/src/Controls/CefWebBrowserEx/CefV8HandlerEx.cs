/*
 * Turns a JavaScript call to a bound native function into a "FunctionCallback" process message for
 * the browser process. AddFunctionArguments registers dotted property paths per function name
 * ahead of calls. On each call, Execute resolves those paths against the call's receiver, adds the
 * receiver's bounding rectangle when it has one, and appends the call's own arguments. It then
 * sends the message through the frame given at construction.
 */
using System.Collections.Generic;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class CefV8HandlerEx : CefV8Handler
    {
        private readonly CefFrame frame;
        /// <summary>
        /// Maps a function name to the dotted property paths read from the receiver object on each
        /// call.
        /// </summary>
        private readonly Dictionary<string, List<string>> functionArguments = new Dictionary<string, List<string>>();

        public CefV8HandlerEx(CefFrame frame)
        {
            this.frame = frame;
        }

        public void AddFunctionArguments(string functionName, List<string> args)
        {
            // Registering the same name again replaces its earlier list.
            functionArguments[functionName] = args;
        }

        protected override bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception)
        {
            using (var message = CefProcessMessage.Create("FunctionCallback"))
            using (var processArgs = message.Arguments.EnsureNotNull())
            {
                // Index 0 always holds the function name, and resolved paths start at index 1.
                processArgs.SetString(0, name);

                if (functionArguments.ContainsKey(name))
                {
                    var list = functionArguments[name];

                    for (int i = 0; i < list.Count; i++)
                    {
                        // For example, "style.width" reads obj.style and then its width.
                        var properties = list[i].Split('.');
                        var current = obj;

                        for (int j = 0; j < properties.Length; j++)
                        {
                            // Once a step yields undefined, the later steps are skipped and
                            // undefined stays as the result.
                            if (current != null && current.IsUndefined == false)
                            {
                                current = current.GetValue(properties[j]);
                            }
                        }

                        if (current != null)
                        {
                            processArgs.AddValue(i + 1, current);
                        }
                    }
                }

                if (obj != null && obj.IsUndefined == false)
                {
                    var getBoundingClientRect = obj.GetValue("getBoundingClientRect");

                    if (getBoundingClientRect != null && getBoundingClientRect.IsUndefined == false)
                    {
                        var results = getBoundingClientRect.ExecuteFunction(obj, new CefV8Value[0]);

                        var dict = CefDictionaryValue.Create();
                        dict.SetDouble("left", results.GetValue("left").EnsureNotNull().GetDoubleValue());
                        dict.SetDouble("right", results.GetValue("right").EnsureNotNull().GetDoubleValue());
                        dict.SetDouble("top", results.GetValue("top").EnsureNotNull().GetDoubleValue());
                        dict.SetDouble("bottom", results.GetValue("bottom").EnsureNotNull().GetDoubleValue());

                        // Count serves as the next free index, so the rectangle comes after the
                        // resolved paths.
                        processArgs.SetDictionary(processArgs.Count, dict);
                    }
                }

                foreach (var argument in arguments)
                {
                    processArgs.AddValue(processArgs.Count, argument);
                }

                // Without a frame the message is built but not sent, and the call still reports
                // success to JavaScript.
                if (frame != null)
                {
                    frame.SendProcessMessage(CefProcessId.Browser, message);
                }

                returnValue = CefV8Value.CreateBool(true);
                exception = null;
                return true;
            }
        }
    }
}
