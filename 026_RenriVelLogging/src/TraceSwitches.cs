/*
 * Holds shared TraceSwitch instances, one for each traced area, that code across the application
 * checks before tracing. Each gets a display name and a description, and as public static fields
 * they can be replaced at run time.
 */
namespace RenriVel.Logging;

using System.Diagnostics;

public static class TraceSwitches
{
    /// <summary>
    /// Names built with nameof and ToLower are lowercase, so this switch is named xmpptrace.
    /// </summary>
    public static TraceSwitch XMPPTrace = new (nameof(XMPPTrace).ToLower(), "Trace XMPP");
    public static TraceSwitch SystemNetTrace = new ("System.Net", "Trace network");
    public static TraceSwitch SystemNetSocketsTrace = new ("System.Net.Sockets", "Trace net sockets");
    public static TraceSwitch FiltersTrace = new (nameof(FiltersTrace).ToLower(), "Trace filters and rules");
    public static TraceSwitch SpellcheckTrace = new (nameof(SpellcheckTrace).ToLower(), "Trace spelling");
    public static TraceSwitch UpdateTrace = new (nameof(UpdateTrace).ToLower(), "Update mechanism");
    public static TraceSwitch ReminderTrace = new (nameof(ReminderTrace).ToLower(), "Reminder mechanism");
    /// <summary>
    /// The name is a literal that differs from the field name, so this switch is named jstrace.
    /// </summary>
    public static TraceSwitch JavaScriptTrace = new ("jstrace", "Trace JavaScript");
    public static TraceSwitch Import = new ("importtrace", "Trace Import");
    public static TraceSwitch SecurityTrace = new (nameof(SecurityTrace).ToLower(), "Trace Security");
    /// <summary>
    /// These use nameof without ToLower, so the name keeps its mixed case, for example
    /// InprocIndexerTrace.
    /// </summary>
    public static TraceSwitch InprocIndexerTrace = new (nameof(InprocIndexerTrace), "In process attachment indexer");
    public static TraceSwitch TranslationTrace = new (nameof(TranslationTrace), "Translation service");
    public static TraceSwitch LicensingTrace = new (nameof(LicensingTrace), "Licensing");
    public static TraceSwitch AutomaticArchivingTrace = new (nameof(AutomaticArchivingTrace), "AutomaticArchiving");
    public static TraceSwitch OperationsTrace = new ("Operations", "Operations log");
    public static TraceSwitch SpotlightIndexerTrace = new ("SpotlightIndexer", "Spotlight Indexer");

    /// <summary>
    /// Named MCP, again unlike its field name.
    /// </summary>
    public static TraceSwitch Mcp = new ("MCP", "Model Context Protocol");

    public static TraceSwitch AIChat = new (nameof(AIChat), "AI Chat");

    public static TraceSwitch AIFeatures = new (nameof(AIFeatures), "AI Features");

    public static TraceSwitch DbTrace = new("dbtrace", "Trace db actions");

    public static TraceSwitch EmSyncTrace = new("EmSyncTrace", "Mailbox Sync Service");
}
