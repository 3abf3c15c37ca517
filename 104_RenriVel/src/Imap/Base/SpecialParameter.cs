/*
 * Writes and parses parenthesized IMAP parameter lists. ListParameter.Output streams items inside
 * parentheses with single spaces between them, lets SpecialParameter items write themselves and
 * traces each write. ToString builds the same text in memory but refuses some item types.
 * FromStream parses a list from a response line at a moving offset. It recurses for nested lists
 * and hands quoted strings and literals to their own parsers, which get the line by reference.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Globalization;
using System.IO;
using RenriVel.Utils;
using RenriVel.Utils.Tracing;
using RenriVel.Resources.Protocols.Imap.Base;

namespace RenriVel.Imap.Base
{
	/// <summary>
	/// Output writes the parameter for the given command; ToString passes null as that command.
	/// Literal takes a further line of text for the parameter.
	/// </summary>
	public abstract class SpecialParameter
	{
        public abstract bool Output(TextWriter wrStream, Command command);
        public abstract void Literal(TextWriter wrStream, string line);
	}

	public sealed class ListParameter : SpecialParameter, IEnumerable<object>
	{
        private readonly List<object> parameters;
        /// <summary>
        /// Holds the item that Output visited last, cast with as, so it is null when that item is a
        /// plain value. Literal forwards to it.
        /// </summary>
        private SpecialParameter currentSpecial = null;
        /// <summary>
        /// Serialises concurrent Output calls on one instance, so their writes and the shared
        /// currentSpecial do not interleave.
        /// </summary>
        private readonly Object sendLock;

        /// <summary>
        /// Creates an empty list for FromStream, which adds parsed items directly into parameters.
        /// </summary>
        private ListParameter()
		{
            this.parameters = new List<object>();
            sendLock = new Object();
		}

        public ListParameter(params object[] parameters)
        {
            // Copies the given items; items that are not SpecialParameter are later written with
            // ToString.
            this.parameters = new List<Object>(parameters);
            sendLock = new Object();
        }

		public override bool Output(TextWriter wrStream, Command command)
		{            
            lock(sendLock)
            {
                bool firstParameter = true;
                Trace.WriteIf(ImapTrace.TraceVerbose, "(");
                wrStream.Write("(");                
                foreach (object parameter in parameters)
                {
                    if (!firstParameter)
                    {
                        Trace.WriteIf(ImapTrace.TraceVerbose, (object)' ');
                        wrStream.Write(' ');
                    }
                    else
                    {
                        firstParameter = false;
                    }
                    // Nested lists and other special items write themselves. Their Output result
                    // is ignored, and this Output always returns true.
                    currentSpecial = parameter as SpecialParameter;
                    if (currentSpecial != null)
                    {
                        currentSpecial.Output(wrStream, command);
                    }
                    else
                    {
                        Trace.WriteIf(ImapTrace.TraceVerbose, parameter.ToString());
                        wrStream.Write(parameter.ToString());
                    }
                }
                Trace.WriteIf(ImapTrace.TraceVerbose, ")");
                wrStream.Write(")");
                return true;
            }            
		}

        public override void Literal(TextWriter wrStream, string line)
        {
            currentSpecial.Literal(wrStream, line);
        }

		public override string ToString()
		{
			StringBuilder parameterList = new StringBuilder();
            StringWriter stringWriter = new StringWriter(parameterList, CultureInfo.InvariantCulture);
            parameterList.Append('(');
			foreach (object parameter in parameters )
			{
                // Any refused item throws InvalidOperationException, so a list that contains one
                // anywhere has no string form.
                if (parameter is LiteralParameter || parameter is AuthenticateParameter || parameter is IdleParameter || parameter is byte[])
					throw new InvalidOperationException(Parameters.InvalidParameterInList);
                parameterList.Append(' ');
				SpecialParameter special = parameter as SpecialParameter;
				if (special != null)
				{
                    // stringWriter wraps parameterList, so special items append into the same
                    // builder right after their leading space.
                    special.Output(stringWriter, null);
				}
				else
				{
					parameterList.Append(parameter.ToString());
				}
			}
			// Each item got a leading space, and removing index 1 drops the one after '('. For
			// items A and B the text goes from "( A B" to "(A B" and ends as "(A B)". An empty
			// list gives "()".
			if (parameters.Count > 0) parameterList.Remove(1, 1);
			parameterList.Append(')');

			return parameterList.ToString();
		}

        public IEnumerator<object> GetEnumerator()
        {
            return parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public object this[int index] { get { return parameters[index]; } }

        public int Count { get { return parameters.Count; } }

		#region Parsegin

		/// <summary>
		/// input[inputOffset] must be '(' or null is returned, and on success inputOffset ends just
		/// past the matching ')'. Null is also returned when an item ends the line or an atom or
		/// BODY section has no terminator. The partial list is returned when an item is followed by
		/// an unexpected character.
		/// </summary>
		public static ListParameter FromStream(UnbufferedTextReader rdStream, ref string input, ref int inputOffset)
		{
			if (input[inputOffset] != '(') return null;
			inputOffset++;
			while (inputOffset < input.Length && input[inputOffset] == ' ') inputOffset++;

			object currentParameter;
			ListParameter listParameter = new ListParameter();

			// "()" or "(  )" returns an empty ListParameter.
			if (input[inputOffset] == ')')
			{
				inputOffset++;
				return listParameter;
			}

			while (inputOffset < input.Length)
			{
				if (input[inputOffset] == '(')
					currentParameter = FromStream(rdStream, ref input, ref inputOffset);
				else if (input[inputOffset] == '"')
					currentParameter = QuotedParameter.FromStream(rdStream, ref input, ref inputOffset);
				else if (input[inputOffset] == '{' || (inputOffset < input.Length - 1 && input[inputOffset] == '~' && input[inputOffset+1] == '{'))
				{
					// The literal parser works on the tail of the line starting at offset 0 and
					// gets input by reference. Parsing then continues at index 0 of whatever input
					// now holds.
					input = input.Substring(inputOffset);
					inputOffset = 0;
					currentParameter = LiteralParameter.FromStream(rdStream, ref input);
				}
				else if (String.CompareOrdinal(input, inputOffset, "BODY[", 0, 5) == 0)
				{
					// A BODY[ item runs to the first ']', and on to the next '>' when '<' follows
					// right after it. For example, "BODY[TEXT]<0> x" yields "BODY[TEXT]<0>".
					int bodyEnd = input.IndexOf(']', inputOffset);
					if (bodyEnd == -1) return null;

					if (bodyEnd < input.Length-1 && input[bodyEnd+1] == '<')
					{
						bodyEnd = input.IndexOf('>', bodyEnd+1);
						if (bodyEnd == -1) return null;
					}

					currentParameter = input.Substring(inputOffset, bodyEnd-inputOffset+1);
					inputOffset = bodyEnd+1;
				}
				else
				{
					// An atom ends at the nearer of the next ')' or space. When only one of them
					// exists, Max picks it because the other is -1. In "12 34)" the space at index
					// 2 wins, giving "12".
					int closingBrace = input.IndexOf(')', inputOffset);
					int nextSpace = input.IndexOf(' ', inputOffset);
					int nextParametrPos;

					if (closingBrace != -1 && nextSpace != -1)
						nextParametrPos = Math.Min(closingBrace, nextSpace);
					else
						nextParametrPos = Math.Max(closingBrace, nextSpace);

					if (nextParametrPos == -1) return null;

					currentParameter = input.Substring(inputOffset, nextParametrPos-inputOffset);
					inputOffset = nextParametrPos;
					// The bare atom NIL becomes a NilParameter; all other atoms stay strings.
					if ((string)currentParameter == "NIL") currentParameter = new NilParameter();
				}

				// A null item ends the loop, and the items gathered so far are returned.
				if (currentParameter == null)
				{
				    break;
			    }

			    listParameter.parameters.Add(currentParameter);

			    // If an item ends the line, the list is left unclosed and null is reported.
			    if (input == null || input.Length == inputOffset)
			    {
				    return null;
			    }
				
				// A run of spaces between items counts as one separator, and a '(' directly after
				// an item is also accepted.
				if (input[inputOffset] == ' ')
				{
					inputOffset++;
					while (inputOffset < input.Length && input[inputOffset] == ' ') inputOffset++;
				}
				else if (input[inputOffset] != '(' && input[inputOffset] != ')')
				{
					// Any other character after an item is traced, and parsing stops with
					// inputOffset left on that character.
					Trace.WriteLineIf(ImapTrace.TraceVerbose, Parameters.ParseErrorHere + input.Substring(inputOffset));
					return listParameter;
				}

				// A ')' after an item or its spaces closes the list and is consumed.
				if (input[inputOffset] == ')')
				{
					inputOffset++;
					break;
				}
			}
			return listParameter;
		}
		#endregion
	}
}
