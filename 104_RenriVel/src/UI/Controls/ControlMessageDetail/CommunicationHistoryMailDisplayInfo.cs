/*
 * Mail display info that differs from its base only by reporting the CommunicationHistoryMail
 * display type, so code that switches on MessageDisplayInfoType can tell these mails apart;
 * construction passes every argument straight to the base.
 */
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Security;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    public class CommunicationHistoryMailDisplayInfo : MailDisplayInfo
    {
        public override MessageDisplayInfoType MessageDisplayInfoType =>
            MessageDisplayInfoType.CommunicationHistoryMail;

        public CommunicationHistoryMailDisplayInfo( ControlMessageDetail owner, IMail mail, SecurityManager securityManager, PassphraseSource passphraseSource )
            : base(owner, mail, securityManager, passphraseSource)
        {}
    }
}
