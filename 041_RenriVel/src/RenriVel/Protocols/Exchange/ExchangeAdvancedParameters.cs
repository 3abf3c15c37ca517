/*
 * Reads a list of command-line style strings into typed options, matching names without regard to
 * case and ignoring any entry it does not recognize.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Protocols.Exchange
{
    internal class ExchangeAdvancedParameters
    {
        public int? Timeout { get; private set; }
        public bool DisableNewInboxMailsPrefetch { get; private set; }

        public ExchangeAdvancedParameters(IReadOnlyList<string> parameters)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                string p = parameters[i].Replace(Environment.NewLine, "--");

                if (string.IsNullOrWhiteSpace(p))
                    continue;

                // The option consumes the next entry, and i++ skips it. For example,
                // ["--ews-timeout","30"] gives Timeout 30. A value that is not a positive integer
                // is left in place and examined as a parameter on the next pass.
                if (TryGetParameterWithArg("--ews-timeout", out string? timeoutArg) && int.TryParse(timeoutArg, out int timeout) && timeout > 0)
                {
                    Timeout = timeout;
                    i++;
                }
                else if (IsParameter("--disable-new-inbox-mails-prefetch"))
                    DisableNewInboxMailsPrefetch = true;

                continue;

                bool TryGetParameterWithArg(string name, out string arg)
                {
                    // A name in the last position has no following argument, so it does not match.
                    if (p.Equals(name, StringComparison.OrdinalIgnoreCase) && i < parameters.Count - 1)
                    {
                        arg = parameters[i + 1];
                        return true;
                    }
                    else
                    {
                        arg = string.Empty;
                        return false;
                    }
                }

                bool IsParameter(string name)
                {
                    return p.Equals(name, StringComparison.OrdinalIgnoreCase);
                }
            }
        }
    }
}
