/*
 * Stands for the NIL value: it writes the word NIL on output and is parsed from the front of
 * response text.
 */
#region Using Directives

using System.IO;

using RenriVel.Streams;

#endregion

namespace RenriVel.Imap.Base
{
    public sealed class NilParameter : SpecialParameter
    {
        public override string ToString()
        {
            return string.Empty;
        }

        public override bool Output(TextWriter wrStream, Command command)
        {
            wrStream.Write("NIL");
            return true;
        }

        public override void Literal(TextWriter wrStream, string line)
        {
        }

        internal static NilParameter FromStream(UnbufferedTextReader rdStream, ref string input)
        {
            // Only a leading NIL matches: "NIL)" loses three characters and leaves ")". Otherwise
            // null is returned and input is left unchanged.
            if (input.StartsWith("NIL"))
            {
                input = input.Remove(0, 3);
                return new NilParameter();
            }

            return null;
        }
    }
}
