/*
 * Converts between the application's MailFlags bits and space-separated IMAP flag keywords: the
 * system flags plus $Forwarded, $MDNSent and $MDNReceived.
 */
using System;
using RenriVel.Storage;

namespace RenriVel.Imap {
  static class ImapFlags {
    /// <summary>
    /// Lists exactly the seven flags that both conversions handle; FromMailFlags ignores any other
    /// bit.
    /// </summary>
    public static MailFlags SupportedFlags =
      MailFlags.HasBeenRead |
      MailFlags.Flagged |
      MailFlags.Forwarded |
      MailFlags.RepliedTo |
      MailFlags.DispositionNotified |
      MailFlags.Delivered |
      MailFlags.Deleted;
    public static string FromMailFlags(MailFlags flags, MailType type) {
      if(type == MailType.Draft) {
        // Drafts get a leading \Draft keyword; TrimEnd removes the trailing space when no other
        // flag is set, so an empty flag set gives just \Draft.
        return ("\\Draft " + FromMailFlags(flags)).TrimEnd(' ');
      } else {
        return FromMailFlags(flags);
      }
    }
    public static string FromMailFlags(MailFlags flags) {
      string value = string.Empty;
      // Keywords are appended in a fixed order, each followed by a space, and the last space is
      // trimmed: Deleted and HasBeenRead give \Deleted \Seen, and no flags give an empty string.
      if((flags & MailFlags.Deleted) != 0) {
        value += "\\Deleted ";
      }
      if((flags & MailFlags.HasBeenRead) != 0) {
        value += "\\Seen ";
      }
      if((flags & MailFlags.Flagged) != 0) {
        value += "\\Flagged ";
      }
      if((flags & MailFlags.RepliedTo) != 0) {
        value += "\\Answered ";
      }
      if((flags & MailFlags.Forwarded) != 0) {
        value += "$Forwarded ";
      }
      if((flags & MailFlags.DispositionNotified) != 0) {
        value += "$MDNSent "; 
      }
      if((flags & MailFlags.Delivered) != 0) {
        value += "$MDNReceived";
      }
      return value.TrimEnd(' ');
    }
    public static MailFlags ToMailFlags(string imapFlags) {
      MailFlags flags = 0;
      // Input is lowered first, so matching ignores case. Splitting on single spaces turns
      // repeated spaces into empty tokens; these, like \Draft, \Recent or any unknown keyword,
      // match no case and add nothing. A null argument throws.
      string[] flagValues = imapFlags.ToLowerInvariant().Split(' ');
      foreach(string flag in flagValues) {
        switch(flag) {
          case "\\deleted":
            flags |= MailFlags.Deleted;
            break;
          case "\\seen":
            flags |= MailFlags.HasBeenRead;
            break;
          case "\\flagged":
            flags |= MailFlags.Flagged;
            break;
          case "\\answered":
            flags |= MailFlags.RepliedTo;
            break;
          case "$forwarded":
            flags |= MailFlags.Forwarded;
            break;
          case "$mdnsent":
            flags |= MailFlags.DispositionNotified;
            break;
          case "$mdnreceived":
            flags |= MailFlags.Delivered;
            break;
        }
      }
      return flags;
    }
  }
}
