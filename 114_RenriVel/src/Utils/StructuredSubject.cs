namespace RenriVel.Utils
{
    /// <summary>
    /// The prefixes mail clients put before a subject when replying or forwarding. The first of
    /// each list is the one written; the others are recognised (and stripped) when they lead an
    /// original subject.
    /// </summary>
    public static class StructuredSubject
    {
        public static readonly string[] ReplyPrefixes = { "Re", "Aw", "Sv", "Vs", "Antw", "Odp", "Ynt", "Vá", "Atb", "Réf" };

        public static readonly string[] ForwardPrefixes = { "Fw", "Fwd", "Wg", "Tr", "Rv", "Doorst", "Pd", "Enc", "Vb", "Vl", "Tov" };
    }
}
