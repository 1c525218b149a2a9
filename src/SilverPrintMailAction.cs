/*
 * Reads a print's mail settings from a MailAction element. The primary recipient is required, and
 * the CC, BCC, sender and subject default to empty strings. When any of these five texts begins
 * with "BasementCall:", the raw text is still kept and a BasementCallConfiguration is also built
 * from the full string, so both the text property and the matching call property are set. Call
 * properties stay null for texts without that prefix. The constructor does not check the node for
 * null, so a null node throws at the first attribute read.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
	[Serializable]
	public class SilverPrintMailAction
	{
        private string mailPrimaryRecipient = "";
        private string mailCCRecipient = "";
        private string mailBCCRecipient = "";
        private string mailSender="";
        private string mailSubject = "";
        private BasementCallConfiguration mailPrimaryRecipientBasementCall = null;
        private BasementCallConfiguration mailCCRecipientBasementCall = null;
        private BasementCallConfiguration mailBCCRecipientBasementCall = null;
        private BasementCallConfiguration mailSenderBasementCall = null;
        private BasementCallConfiguration mailSubjectBasementCall = null;
        private string basementDomain = "";
        private string basementDomainIdentifier = "";
        /// <summary>
        /// Off unless attachAsPDF is "true" in any case.
        /// </summary>
        private bool attachAsPDF = false;

		public SilverPrintMailAction()
		{
		}

		public SilverPrintMailAction(System.Xml.XmlNode nodConfig)
		{
            // A missing mailPrimaryRecipient makes .Value throw, and no error is recorded.
            mailPrimaryRecipient = nodConfig.Attributes["mailPrimaryRecipient"].Value;
            // The prefix test is case-sensitive, so "basementcall:" is kept only as plain text.
            if (mailPrimaryRecipient.StartsWith("BasementCall:")) mailPrimaryRecipientBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, mailPrimaryRecipient, nodConfig.OwnerDocument);
            if (nodConfig.Attributes["mailCCRecipient"] != null)
            {
                // An absent CC attribute leaves "" and the call null; the BCC, sender and subject
                // below behave the same way.
                mailCCRecipient = nodConfig.Attributes["mailCCRecipient"].Value;
                if (mailCCRecipient.StartsWith("BasementCall:")) mailCCRecipientBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, mailCCRecipient, nodConfig.OwnerDocument);
            }
            if (nodConfig.Attributes["mailBCCRecipient"] != null) 
            {
                mailBCCRecipient = nodConfig.Attributes["mailBCCRecipient"].Value;
                if (mailBCCRecipient.StartsWith("BasementCall:")) mailBCCRecipientBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, mailBCCRecipient, nodConfig.OwnerDocument);
            }
            if (nodConfig.Attributes["mailSender"] != null) 
            {
                mailSender = nodConfig.Attributes["mailSender"].Value;
                if (mailSender.StartsWith("BasementCall:")) mailSenderBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, mailSender, nodConfig.OwnerDocument);
            }
            if (nodConfig.Attributes["mailSubject"] != null) 
            {
                mailSubject = nodConfig.Attributes["mailSubject"].Value;
                if (mailSubject.StartsWith("BasementCall:")) mailSubjectBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, mailSubject, nodConfig.OwnerDocument);
            }
            // These domain values are kept as given, with no check against the call
            // configurations.
            if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
            if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
            // For example, "True" gives true, while "yes" or an empty value gives false.
            if (nodConfig.Attributes["attachAsPDF"] != null) attachAsPDF = nodConfig.Attributes["attachAsPDF"].Value.ToLower() == "true";
        }

        public string MailPrimaryRecipient
        {
            get { return mailPrimaryRecipient; }
        }

        public string MailCCRecipient
        {
            get { return mailCCRecipient; }
        }

        public string MailBCCRecipient
        {
            get { return mailBCCRecipient; }
        }

        public string MailSender
        {
            get { return mailSender; }
        }

        public string MailSubject
        {
            get { return mailSubject; }
        }

        /// <summary>
        /// This and the four call properties below are null unless the matching text began with
        /// "BasementCall:".
        /// </summary>
        public BasementCallConfiguration MailPrimaryRecipientBasementCall
        {
            get { return mailPrimaryRecipientBasementCall; }
        }

        public BasementCallConfiguration MailCCRecipientBasementCall
        {
            get { return mailCCRecipientBasementCall; }
        }

        public BasementCallConfiguration MailBCCRecipientBasementCall
        {
            get { return mailBCCRecipientBasementCall; }
        }

        public BasementCallConfiguration MailSenderBasementCall
        {
            get { return mailSenderBasementCall; }
        }

        public BasementCallConfiguration MailSubjectBasementCall
        {
            get { return mailSubjectBasementCall; }
        }

        public string BasementDomain
        {
            get { return basementDomain; }
        }

        public string BasementDomainIdentifier
        {
            get { return basementDomainIdentifier; }
        }

        public bool AttachAsPDF
        {
            get { return attachAsPDF; }
        }
    }
}
