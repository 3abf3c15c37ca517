/*
 * Combinable rule trigger bits; AfterMessageArrives | AfterServerReceives gives 0x09.
 */
using System;

namespace RenriVel.Import.Pst.Rule
{
    [Flags]
    public enum RuleElementFlag
    {
        AfterMessageArrives = 0x01,
        AfterMessageSend = 0x04,
        AfterServerReceives = 0x08
    }
}
