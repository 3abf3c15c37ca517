using System;
using System.Linq;

namespace RenriVel.Filters.Sieve
{
    /// <summary>
    /// specifies the SIEVE capabilities (filters) of the script
    /// </summary>
    [Flags]
    public enum SieveCapabilities
	{
        None = 0,

        /// <summary>
        /// The "fileinto" action is used to represent the desire to store the
        /// message into the specified folder.  It takes a single argument: the
        /// name of the folder into which the message will be stored.  
        /// </summary>
        FileInto = 1,

        /// <summary>
        /// The "i;ascii-numeric" comparator is used to match the value according
        /// to its numeric value [RFC2244].  It is useful for comparing integer
        /// values.  
        /// </summary>
        ComparatorAsciiNumeric = 1 << 1,

        /// <summary>
        /// The "relational" extension allows numeric comparisons using
        /// relational operators to be used in determining which comparisons to
        /// use.  
        /// </summary>
        Relational = 1 << 2,

        /// <summary>
        /// The "copy" extension is an optional argument to the "redirect" and
        /// "fileinto" actions.  It specifies that the message is to be copied,
        /// replacing the "keep" action.
        /// 
        /// </summary>
        Copy = 1 << 3,

        /// <summary>
        /// The "body" test is similar to the "header" and "address" ACTION
        /// commands in that it is a test that can be used.  The "body" test
        /// matches text in the content of the mail message.
        /// </summary>
        Body = 1 << 4,

        /// <summary>
        /// Support for MIME handling defines fields for referencing and testing
        /// MIME headers within the body.  It is required for any script that
        /// examines the MIME header fields of an X-Header.
        /// </summary>
        Mime = 1 << 5,

        /// <summary>
        /// This test has been expanded to use multiple "section" sets.
        /// 
        /// </summary>
        Environment = 1 << 6,

        /// <summary>
        /// The "ihave" test is true if the implementation supports all of the
        /// named extensions.  This allows a script to ensure that an
        /// implementation has the capability to handle a script.
        /// </summary>
        IHave = 1 << 7,

        /// <summary>
        /// ( require "extlists";
        /// This additional bit of syntax allows a test to be performed against
        /// a list of strings.
        /// </summary>
        ExtList = 1 << 8,

        /// <summary>
        /// Support for all commands and responses specified in the IMAP flags
        /// extension is required: setflag, addflag, removeflag, hasflag.
        /// </summary>
        Imap4Flags = 1 << 9,

        /// <summary>
        /// '3.2.  External Subjects'
        /// </summary>
        EmExtensions = 1 << 18,

        /// <summary>
        /// This extension adds the date test.  It is similar to the header
        /// test, except that it operates on a date header.
        /// </summary>
        Date = 1 << 19,

        /// <summary>
        /// ( require "index");
        /// This extensions allows the image to access specific named headers
        /// within the message. Returns the specific iteration of the named
        /// header as specified within the index.
        /// </summary>
        /// <remarks>
        /// Must be in Sieve Scripts -> Advanced
        /// 
        /// if header "x-archive-number" :value "gt" :comparator "i;ascii-numeric" "0"
        /// {
        /// fileinto :create "Archives.${0}";
        /// return;
        /// }
        /// else {
        /// if not header :is "subject" "" {
        /// fileinto "Email.$\{subject};
        /// return;
        /// }
        /// </remarks>
        Index = 1 << 20,

        #region Ice Warp specific

        /// <summary>
        /// Specific Ice Warp extensions, partial list of known extensions
        /// </summary>
        IceWarpExtensions = 1 << 10,

        /// <summary>
        /// ( require "envelope");
        /// This extensions allows the image to test the message envelope
        /// using the SMTP envelope headers, mail from:, & recipients to:
        /// </summary>
        Envelope = 1 << 11,

        /// <summary>
        /// ( require "regex");
        /// This extension adds the optional comparison operator ":regex" to the "header"
        /// and "address" tests, allowing more complex matching capabilities to be used.
        /// </summary>
        /// <remarks>
        /// NOTE: (!) Seems not to be implemented (on IceWarp ML 9) -> cannot test this extension (!)
        /// </remarks>
        Regex = 1 << 12,

        /// <summary>
        /// ( require "enotify" );
        /// Unlike some notification facilities such as vacation, 
        /// it can provide  notification using mechanisms other than email.
        /// </summary>
        /// <remarks>
        /// NOTE: notifications can be sent out, but URIs: mailto, xmpp, sip cannot be combined in one script
        /// </remarks>
        Enotify = 1 << 13,

        /// <summary>
        /// ( require "ereject");
        /// This test has been expanded to use multiple "section" sets.
        /// 
        /// </summary>
        EReject = 1 << 14,

        /// <summary>
        /// ( require "editheader");
        /// This test has been expanded to use multiple "section" sets.
        /// 
        /// </summary>
        /// <remarks>
        /// NOTE: Actions "addheader" & "deleteheader" can be used by default
        /// </remarks>
        EditHeader = 1 << 15,

        /// <summary>
        /// ( require "variables");
        /// This test has been expanded to use multiple "section" sets.
        /// 
        /// </summary>
        /// <remarks>
        /// NOTE: (!) Seems not to be implemented (on IceWarp ML 9) -> cannot test this extension (!)
        /// </remarks>
        VirusTest = 1 << 16,

        /// <summary>
        /// ( require "spamtest"); yes must be lowecase!
        /// This test has been expanded to use multiple "section" sets.
        /// 
        /// </summary>
        /// <remarks>
        /// NOTE: (!) Seems not to be implemented (on IceWarp ML 9) -> cannot test this extension (!)
        /// </remarks>
        SpamTest = 1 << 17,

        #endregion
    }
}
