/*
 * Kinds of send action, such as reply, forward, draft or redirect.
 */
namespace RenriVel.UI.Mail.Composing;

public enum SendResponseType
{
    Reply,
    Forward,
    Draft,
    New,
    External,
    Resend,
    ReplyAll,
    Response,
    Redirect,
    AcceptImip,
}
