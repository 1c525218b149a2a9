/*
 * Builds one email recipient of a trigger from an XML element. Addressing and switches come from
 * attributes, while the subject, body, HTML flag and success and failure messages come from child
 * elements read through InnerText. An emailAddress starting with "BasementCall:" is also resolved
 * to a BasementCallConfiguration against the owning document. No try or Errors collection is used,
 * so an exception during parsing reaches the caller.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTriggerEmailRecipient
    {
        public BusinessEntityTriggerEmailRecipient() { }
        public BusinessEntityTriggerEmailRecipient(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // Without an emailAddress attribute, emailAddress stays null and no BasementCall
                // resolution runs.
                if (nodConfig.Attributes["emailAddress"] != null)
                {
                    this.emailAddress = nodConfig.Attributes["emailAddress"].Value;
                    if (this.emailAddress.StartsWith("BasementCall:")) this.emailAddressBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.emailAddress, nodConfig.OwnerDocument);
                }

                // exception is left null when the attribute is absent, since its field has no
                // initializer.
                if (nodConfig.Attributes["exception"] != null) this.exception = nodConfig.Attributes["exception"].Value;

               // These are child elements, not attributes. InnerText returns text content only, so
               // tags written as nested XML elements are dropped, while escaped or CDATA markup is
               // kept.
               if (nodConfig.SelectSingleNode("EmailSubject") != null) this.emailSubject = nodConfig.SelectSingleNode("EmailSubject").InnerText;
               if (nodConfig.SelectSingleNode("EmailBody") != null) this.emailBody = nodConfig.SelectSingleNode("EmailBody").InnerText;
               // Only the child text "true", in any case, sets the HTML flag; a missing element
               // leaves it false.
               if (nodConfig.SelectSingleNode("EmailBodyIsHtml") != null) this.emailBodyIsHtml = (nodConfig.SelectSingleNode("EmailBodyIsHtml").InnerText.ToLower() == "true");
                

                if (nodConfig.Attributes["showUserNotifications"] != null) this.showUserNotifications = (nodConfig.Attributes["showUserNotifications"].Value.ToLower() == "true");
                if (nodConfig.Attributes["showUserErrors"] != null) this.showUserErrors = (nodConfig.Attributes["showUserErrors"].Value.ToLower() == "true");
                if (nodConfig.SelectSingleNode("SuccessMessage") != null) this.successMessage = nodConfig.SelectSingleNode("SuccessMessage").InnerText;
                if (nodConfig.SelectSingleNode("FailureMessage") != null) this.failureMessage = nodConfig.SelectSingleNode("FailureMessage").InnerText;

                if (nodConfig.Attributes["basementDomain"] != null) this.domain = nodConfig.Attributes["basementDomain"].Value;
                if (nodConfig.Attributes["basementDomainIdentifier"] != null) this.identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

            }
        }

        #region Members        
        private string exception;
        private string emailAddress;
        private BasementCallConfiguration emailAddressBasementCall = null;
        private string emailSubject = "";
        private string emailBody = "";
        private bool emailBodyIsHtml = false;

        private string successMessage = "";
        private string failureMessage = "";
        private bool showUserNotifications = false;
        private bool showUserErrors = false;

        private string domain = "";
        private string identifier = "";
        #endregion

        #region Members
       public string Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        public string EmailAddress
        {
            get { return emailAddress; }
            set { emailAddress = value; }
        }

        /// <summary>
        /// Read-only. It is populated only by the XML constructor when emailAddress starts with
        /// "BasementCall:", and is otherwise null.
        /// </summary>
        public BasementCallConfiguration EmailAddressBasementCall
        {
            get { return emailAddressBasementCall; }
        }

        public string EmailBody
        {
            get { return emailBody; }
            set { emailBody = value; }
        }

        public string EmailSubject
        {
            get { return emailSubject; }
            set { emailSubject = value; }
        }

        public bool EmailBodyIsHtml
        {
            get { return emailBodyIsHtml; }
            set { emailBodyIsHtml = value; }
        }

         /// <summary>
         /// ShowUserNotifications, ShowUserErrors, SuccessMessage and FailureMessage have no
         /// setter, so only the XML constructor can change them from their defaults.
         /// </summary>
         public bool ShowUserNotifications
        {
            get { return showUserNotifications; }
        }

        public bool ShowUserErrors
        {
            get { return showUserErrors; }
        }

        public string SuccessMessage
        {
            get { return successMessage; }
        }

        public string FailureMessage
        {
            get { return failureMessage; }
        }

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        /// <summary>
        /// Exposes the field filled from basementDomainIdentifier.
        /// </summary>
        public string DomainIdentifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        #endregion
    }
}
