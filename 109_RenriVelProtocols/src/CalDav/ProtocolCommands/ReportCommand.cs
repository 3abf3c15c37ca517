/*
 * Base for commands sent as REPORT to a fixed path; subclasses write the XML body and choose the
 * response type.
 */
namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
    using System;
	using RenriVel.Collections;

    internal abstract class ReportCommand : XmlRequestCommand
    {
        protected Uri path;

        internal ReportCommand(Uri path)
        {
            this.path = path;
        }

        public override Uri Uri
        {
            get { return this.path; }
        }

        protected override string Method
        {
            get { return "REPORT"; }
        }
    }
}
