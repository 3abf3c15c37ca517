/*
 * Render-process side of a message protocol with the browser process. OnProcessMessageReceived
 * handles three message names. EvalJSString evaluates each script argument in the frame's V8
 * context and sends the results back. ExecJS runs scripts without collecting results.
 * RegisterFunctionHandler installs a global JavaScript function backed by a per-frame
 * CefV8HandlerEx. Handlers are disposed when their frame's context is released or when this object
 * is disposed. Context creation and uncaught script errors are reported back as messages.
 */
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Text;
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx;

public class CefRenderProcessHandlerEx : CefRenderProcessHandler
{
    /// <summary>
    /// Holds one V8 handler per frame. Each is created on the first registration in that frame,
    /// shared by every later function there, and removed when the frame's context is released.
    /// </summary>
    Dictionary<CefFrame, CefV8HandlerEx> handlers = new Dictionary<CefFrame, CefV8HandlerEx>();

    protected override bool OnProcessMessageReceived(CefBrowser browser, CefFrame frame, CefProcessId sourceProcess, CefProcessMessage message)
    {
        using var args = message.Arguments.EnsureNotNull();

        switch (message.Name)
        {
            case "EvalJSString":
                {
                    using var context = frame.V8Context;

                    // The context stays entered for every evaluation in the message and is exited
                    // only after the reply has been sent.
                    context.Enter();

                    using var response = CefProcessMessage.Create("EvalJSString");

                    using (var array = response.Arguments.EnsureNotNull())
                    {
                        for (int i = 0; i < args.Count; i++)
                        {
                            string arg = args.GetString(i).EnsureNotNull();

                            // Arguments starting with "__guid" are copied into the reply at the
                            // same index instead of being evaluated.
                            if (arg.StartsWith("__guid"))
                                array.SetString(i, arg);
                            else
                            {
                                // On failure the slot stays empty and the error goes through
                                // OnUncaughtException with at most five stack frames. A failure
                                // that yields no exception object is not reported.
                                if (context.TryEval(arg, string.Empty, 0, out CefV8Value res, out CefV8Exception ex))
                                    array.AddValue(i, res);
                                else if (ex != null)
                                    OnUncaughtException(browser, frame, context, ex, CefV8StackTrace.GetCurrent(5));
                            }
                        }

                        frame.SendProcessMessage(CefProcessId.Browser, response);
                    }

                    context.Exit();
                }
                break;

            case "ExecJS":
                {
                    using var response = CefProcessMessage.Create("ExecJS");

                    using (var array = response.Arguments.EnsureNotNull())
                    {
                        for (int i = 0; i < args.Count; i++)
                        {
                            string arg = args.GetString(i).EnsureNotNull();
                            if (arg.StartsWith("__guid"))
                                array.SetString(i, arg);
                            else
                                frame.ExecuteJavaScript(arg, frame.Url, 0);
                        }

                        frame.SendProcessMessage(CefProcessId.Browser, response);
                    }
                }
                break;

            case "RegisterFunctionHandler":
                {
                    // Argument 0 is the global function name. Any further arguments are stored for
                    // that name through AddFunctionArguments.
                    if (args.Count < 1)
                        break;

                    string itemName = args.GetString(0);

                    List<string> functionArguments = new List<string>();
                    for (int i = 1; i < args.Count; i++)
                        functionArguments.Add(args.GetString(i).EnsureNotNull());

                    using (var context = frame.V8Context)
                        if (context.IsValid && context.Enter())
                        {
                            if (!handlers.TryGetValue(frame, out CefV8HandlerEx? handler))
                                handlers[frame] = handler = new CefV8HandlerEx(frame);

                            using (var global = context.GetGlobal().EnsureNotNull())
                            {
                                using (var function = CefV8Value.CreateFunction(itemName, handler))
                                    global.SetValue(itemName, function, CefV8PropertyAttribute.None);

                                if (functionArguments.Count > 0)
                                    handler.AddFunctionArguments(itemName, functionArguments);
                            }

                            context.Exit();
                        }

                }
                break;
        }

        // Returns false for every message, including the names handled above.
        return false;
    }

    protected override void OnContextCreated(CefBrowser browser, CefFrame frame, CefV8Context context)
    {
        base.OnContextCreated(browser, frame, context);

        // Sends the browser process a ContextCreated message with no arguments.
        using var message = CefProcessMessage.Create("ContextCreated");
        frame.SendProcessMessage(CefProcessId.Browser, message);
    }

    protected override void OnContextReleased(CefBrowser browser, CefFrame frame, CefV8Context context)
    {
        // The frame's handler is removed and disposed before the base release runs.
        if (handlers.TryGetValue(frame, out CefV8HandlerEx? handler))
        {
            handlers.Remove(frame);
            handler.Dispose();
        }

        base.OnContextReleased(browser, frame, context);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            foreach (var item in handlers.Values)
                item.Dispose();

            handlers.Clear();
        }

        base.Dispose(disposing);
    }

    protected override void OnUncaughtException(CefBrowser browser, CefFrame frame, CefV8Context context, CefV8Exception exception, CefV8StackTrace stackTrace)
    {
        // Builds one line per stack frame from the function name and line number, for example "foo
        // 12".
        StringBuilder sb = StringBuilderCache.Acquire(16);
        for (int i = 0; i < stackTrace.FrameCount; i++)
        {
            var frm = stackTrace.GetFrame(i).EnsureNotNull();
            sb.AppendLine(frm.FunctionName + " " + frm.LineNumber);
        }

        using var message = CefProcessMessage.Create("UncaughtJSException");

        // Arguments are placed as: 0 message, 1 source line, 2 line number, 3 script resource
        // name, 4 stack text.
        using (var args = message.Arguments.EnsureNotNull())
        {
            args.SetString(0, exception.Message);
            args.SetString(1, exception.SourceLine);
            args.SetInt(2, exception.LineNumber);
            args.SetString(3, exception.ScriptResourceName);
            args.SetString(4, StringBuilderCache.GetStringAndRelease(sb));

            frame.SendProcessMessage(CefProcessId.Browser, message);
        }
    }
}
