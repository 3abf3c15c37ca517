/*
 * Holds one command: a name, an ordered parameter array, a tag set after construction, an optional
 * callback and a ManualResetEvent that waiters block on. Finish stores the response and runs the
 * callback. It then sets the event in a finally block, so waiters are released even when the
 * callback throws.
 */
using System;
using System.Threading;

namespace RenriVel.Imap.Base
{
	public class Command : IDisposable
	{
        public delegate void CallbackProc(Command command);
        private String name;
		private Object[] parameters;
		private ManualResetEvent completionEvent;
		private string tag;
        private BasicResponse response;
        private CallbackProc callback;
        
		public String Name { get { return name; } }
		public Object[] Parameters { get { return parameters; } }
		public ManualResetEvent CompletionEvent { get { return completionEvent; } }
        public CallbackProc Callback { get { return callback; } }

		public string Tag
		{
			get{ return tag; }
			set{ tag = value; }
		}

        public BasicResponse Response
        {
            get { return response; }
        }

		/// <summary>
		/// parameters keeps the caller's params array as given, and Tag stays null until it is set.
		/// </summary>
		public Command(string name, params object[] parameters)
		{
			this.name = name;
			this.parameters = parameters;
			// The event starts unsignalled, so CompletionEvent.WaitOne blocks until Finish runs.
			this.completionEvent = new ManualResetEvent(false);
		}

        public Command(string name, CallbackProc callback, params object[] parameters)
            : this(name, parameters)
        {
            this.callback = callback;

            foreach (object o in this.parameters)
            {
                IDisposable disposable = o as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        ~Command()
        {
            Dispose();
        }

        /// <summary>
        /// Closes the event handle, so CompletionEvent can no longer be waited on after this.
        /// </summary>
        public void Dispose()
        {
            completionEvent.Close();
            GC.SuppressFinalize(this);
        }        

        public void Finish(BasicResponse response)
        {
            try
            {
                this.response = response;
                if (callback != null)
                {
                    // The callback already sees Response, because the assignment above runs first.
                    callback(this);
                }
            }
            finally
            {
                completionEvent.Set();
            }
        }	
	}
}
