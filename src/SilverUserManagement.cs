/*
 * Holds the mail and external sign-in settings used for user management, reads them from an XML
 * element and writes them back either as a new element or into an existing one. The XML
 * constructor fills the fields and records missing required elements in Errors. CreateNode builds
 * a fresh SilverUserManagement element and UpdateNode edits an existing one in place, both from
 * the current field values. Encrypt and Decrypt transform the server address, user name, password
 * and domain in place, so what CreateNode or UpdateNode writes depends on which of them ran last.
 * Every public setter raises PropertyChanged with the property name.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Silver.Core;
using Silver.Core.Extensions;
using Silver.Security;
using Silver.Models.EditModel.Solution;

namespace Silver.Configuration
{
    public class SilverUserManagement : IEncryption, ISMTPSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Fields hold whatever form the last Encrypt or Decrypt left them in; with the
        /// empty-string defaults, an instance that was never read writes empty or omitted elements.
        /// </summary>
        private string smtpServerAddress = "";
        private string smtpServerUserDomain = "";
        private string smtpServerUserName = "";
        private string smtpServerPassword = "";
        /// <summary>
        /// Defaults to 25 when the XML has no SMTPServerPort. A value of 0 or below is left out by
        /// CreateNode and removes the element in UpdateNode.
        /// </summary>
        private int smtpServerPort = 25;
        private bool enableSSL = false;
        private bool smtpServerRequiresAuthentication = false;
        private string confirmationEmailTemplate = "";
        private string lostPasswordEmailTemplate="";
        private string mailFromAddress = "";
        /// <summary>
        /// Zero unless ExternalUsersDefaultAccountDurationDays holds a number; unlike the port, it
        /// is always written, even when 0.
        /// </summary>
        private int externalUserAccountDefaultDurationDays = 0;
        private Errors errors = new Errors();

        public SilverUserManagement()
        {

        }
        /// <summary>
        /// nodConfig must not be null, since the first step calls SelectSingleNode on it. Missing
        /// SMTPServerAddress, MailFromAddress, ConfirmationEmailTemplate or
        /// LostPasswordEmailTemplate elements are recorded in Errors and leave the field empty;
        /// other missing elements silently keep their defaults.
        /// </summary>
        public SilverUserManagement(XmlNode nodConfig)
        {
            var smtpServerAddressNode = nodConfig.SelectSingleNode("SMTPServerAddress");
            if (smtpServerAddressNode != null)
            {
                smtpServerAddress = smtpServerAddressNode.InnerText;
            }
            else
            {
                errors.Add(new Error("SMTPServerAddress node not present in Solution configuration"));
            }

            var smtpServerPortNode = nodConfig.SelectSingleNode("SMTPServerPort");
            if (smtpServerPortNode != null)
            {
                // Int32.Parse throws on empty or non-numeric text, and nothing here catches it, so
                // a bad port stops construction.
                smtpServerPort = Int32.Parse(smtpServerPortNode.InnerText);
            }

            var smtpServerUserDomainNode = nodConfig.SelectSingleNode("SMTPServerUserDomain");
            if (smtpServerUserDomainNode != null)
            {
                smtpServerUserDomain = smtpServerUserDomainNode.InnerText;
            }

            var smtpServerUserNameNode = nodConfig.SelectSingleNode("SMTPServerUserName");
            if (smtpServerUserNameNode != null)
            {
                smtpServerUserName = smtpServerUserNameNode.InnerText;
            }

            // The password is read from the SMTPServerLogin element, and CreateNode and UpdateNode
            // write it back under the same name.
            var smtpServerLoginNode = nodConfig.SelectSingleNode("SMTPServerLogin");
            if (smtpServerLoginNode != null)
            {
                smtpServerPassword = smtpServerLoginNode.InnerText;
            }

            var smtpServerRequiresAuthenticationNode = nodConfig.SelectSingleNode("SMTPServerRequiresAuthentication");
            if (smtpServerRequiresAuthenticationNode != null)
            {
                // Case-insensitive comparison: "True" or "TRUE" give true, and any other text,
                // including "1" or "yes", gives false.
                smtpServerRequiresAuthentication = smtpServerRequiresAuthenticationNode.InnerText.ToLower() == "true";
            }

            var smtpenableSSLNode = nodConfig.SelectSingleNode("SMTPEnableSSL");
            if (smtpenableSSLNode != null)
            {
                enableSSL = (smtpenableSSLNode.InnerText.ToLower() == "true");
            }  

            // A missing element is only recorded in Errors and the address stays empty; CreateNode
            // still writes an empty MailFromAddress element for it.
            var mailFromAddressNode = nodConfig.SelectSingleNode("MailFromAddress");
            if (mailFromAddressNode != null)
            {
                mailFromAddress = mailFromAddressNode.InnerText;
            }
            else
            {
                errors.Add(new Error("MailFromAddress node not present in SilverEssenceSettings.xml"));
            }

            var confirmationEmailTemplateNode = nodConfig.SelectSingleNode("ConfirmationEmailTemplate");
            if (confirmationEmailTemplateNode != null)
            {
                confirmationEmailTemplate = confirmationEmailTemplateNode.InnerText;
            }
            else
            {
                errors.Add(new Error("ConfirmationEmailTemplate node not present in SilverEssenceSettings.xml"));
            }

            var lostPasswordTemplateNode = nodConfig.SelectSingleNode("LostPasswordEmailTemplate");
            if (lostPasswordTemplateNode != null)
            {
                lostPasswordEmailTemplate = lostPasswordTemplateNode.InnerText;
            }
            else
            {
                errors.Add(new Error("LostPasswordEmailTemplate node not present in SilverEssenceSettings.xml"));
            }

            var externalUsersDefaultAccountDurationDaysNode = nodConfig.SelectSingleNode("ExternalUsersDefaultAccountDurationDays");
            if (externalUsersDefaultAccountDurationDaysNode != null)
            {
                // An empty element keeps the value 0 instead of reaching Int32.Parse, which would
                // throw on empty text.
                if (externalUsersDefaultAccountDurationDaysNode.InnerText.Length > 0)
                {
                    externalUserAccountDefaultDurationDays = Int32.Parse(externalUsersDefaultAccountDurationDaysNode.InnerText);
                }
            }

            // The list is created only when ExternalAuthentication is present. An absent element
            // leaves ExternalAuthentications null, while an element with no OAuth2Authentication
            // children gives an empty list. CreateNode keeps that difference by writing the
            // element only for a non-null list.
            var externalAuthenticationNode = nodConfig.SelectSingleNode("ExternalAuthentication");
            if (externalAuthenticationNode != null)
            {
                externalAuthentications = new List<OAuth2Authentication>();
                foreach (XmlNode oAuth2AuthenticationNode in externalAuthenticationNode.SelectNodes("OAuth2Authentication"))
                {
                    // Children for which TryParse returns null are skipped, so the list holds only
                    // the entries it returned.
                    var oAuth2NodeValue = oAuth2AuthenticationNode.TryParse<OAuth2Authentication>(null, "OAuth2Authentication");
                    if (oAuth2NodeValue != null)
                    {
                        externalAuthentications.Add(oAuth2NodeValue);
                    }
                }
            }
        }
        /// <summary>
        /// Transforms the four connection fields in place; the port, flags, templates, mail-from
        /// address and external authentications are left as they are. Calling it twice transforms
        /// the already transformed values again.
        /// </summary>
        public void Encrypt(IEncryptor encryptor)
        { 
            smtpServerAddress=encryptor.Encrypt(smtpServerAddress);
            smtpServerUserName = encryptor.Encrypt(smtpServerUserName);
            smtpServerPassword = encryptor.Encrypt(smtpServerPassword);
            smtpServerUserDomain= encryptor.Encrypt(smtpServerUserDomain);
        }
        /// <summary>
        /// Applies the decryptor to the same four fields that Encrypt handles; all other fields are
        /// untouched.
        /// </summary>
        public void Decrypt(IDecryptor decryptor)
        { 
            smtpServerAddress=decryptor.Decrypt(smtpServerAddress);
            smtpServerUserName = decryptor.Decrypt(smtpServerUserName);
            smtpServerPassword = decryptor.Decrypt(smtpServerPassword);
            smtpServerUserDomain=decryptor.Decrypt(smtpServerUserDomain);
        }
        /// <summary>
        /// Builds a new element in docApplication without attaching it, so the caller must append
        /// the returned node. SMTPServerAddress, MailFromAddress, both templates and the duration
        /// are always written. The port, user name, domain, login and both flags appear only when
        /// they hold a non-default value, in the same order UpdateNode keeps.
        /// </summary>
        public XmlNode CreateNode(XmlDocument docApplication)
        {
            XmlElement userNode = docApplication.CreateElement("SilverUserManagement");
            XmlNode nodSMTPServerAddress = docApplication.CreateElement("SMTPServerAddress");
            nodSMTPServerAddress.InnerText =smtpServerAddress;
            userNode.AppendChild(nodSMTPServerAddress);

            if (smtpServerPort > 0)
            {
                XmlNode nodSMTPServerPort = docApplication.CreateElement("SMTPServerPort");
                nodSMTPServerPort.InnerText = smtpServerPort.ToString();
                userNode.AppendChild(nodSMTPServerPort);
            }

            if (smtpServerUserName.Length > 0)
            {
                XmlNode nodSMTPServerUserName = docApplication.CreateElement("SMTPServerUserName");
                nodSMTPServerUserName.InnerText = smtpServerUserName;
                userNode.AppendChild(nodSMTPServerUserName);
            }

            if (smtpServerUserDomain.Length > 0)
            {
                XmlNode nodSMTPServerUserDomain = docApplication.CreateElement("SMTPServerUserDomain");
                nodSMTPServerUserDomain.InnerText = smtpServerUserDomain;
                userNode.AppendChild(nodSMTPServerUserDomain);
            }

            if (smtpServerPassword.Length > 0)
            {
                XmlNode nodSMTPServerLogin = docApplication.CreateElement("SMTPServerLogin");
                nodSMTPServerLogin.InnerText = smtpServerPassword;
                userNode.AppendChild(nodSMTPServerLogin);
            }

            // False flags are omitted rather than written as "false"; the reader treats a missing
            // element as false, so the value round-trips.
            if (enableSSL)
            {
                XmlNode nodSMTPEnableSSL = docApplication.CreateElement("SMTPEnableSSL");
                nodSMTPEnableSSL.InnerText = "true";
                userNode.AppendChild(nodSMTPEnableSSL);
            }

            if (smtpServerRequiresAuthentication)
            {
                XmlNode nodSMTPServerRequiresAuthentication = docApplication.CreateElement("SMTPServerRequiresAuthentication");
                nodSMTPServerRequiresAuthentication.InnerText = "true";
                userNode.AppendChild(nodSMTPServerRequiresAuthentication);
            }

            XmlNode nodMailFromAddress = docApplication.CreateElement("MailFromAddress");
            nodMailFromAddress.InnerText = mailFromAddress;
            userNode.AppendChild(nodMailFromAddress);

            XmlNode nodConfirmationEmailTemplate = docApplication.CreateElement("ConfirmationEmailTemplate");
            nodConfirmationEmailTemplate.InnerText = confirmationEmailTemplate;
            userNode.AppendChild(nodConfirmationEmailTemplate);

            XmlNode nodlostPasswordEmailTemplate = docApplication.CreateElement("LostPasswordEmailTemplate");
            nodlostPasswordEmailTemplate.InnerText= lostPasswordEmailTemplate;
            userNode.AppendChild(nodlostPasswordEmailTemplate);

            XmlNode nodExternalUserAccountDefaultDurationDays = docApplication.CreateElement("ExternalUsersDefaultAccountDurationDays");
            nodExternalUserAccountDefaultDurationDays.InnerText = Silver.Core.Utils.XmlEncode(externalUserAccountDefaultDurationDays, "int");
            userNode.AppendChild(nodExternalUserAccountDefaultDurationDays);

            // External authentications are written in the form they are read in, when there are any.
            if (externalAuthentications != null)
            {
                XmlNode nodExternalAuthentication = docApplication.CreateElement("ExternalAuthentication");
                XmlSerializer serializer = new XmlSerializer(typeof(OAuth2Authentication));
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // An empty prefix-to-namespace mapping keeps XmlSerializer from adding xsi and xsd
                // namespace declarations to each serialized element.
                namespaces.Add("", "");
                foreach (OAuth2Authentication authentication in externalAuthentications)
                {
                    using StringWriter text = new StringWriter();
                    serializer.Serialize(text, authentication, namespaces);
                    // Each entry is serialized to text, parsed into its own document and imported,
                    // because a node owned by another XmlDocument cannot be appended to
                    // docApplication directly.
                    XmlDocument authenticationDocument = new XmlDocument();
                    authenticationDocument.LoadXml(text.ToString());
                    nodExternalAuthentication.AppendChild(docApplication.ImportNode(authenticationDocument.DocumentElement, true));
                }
                userNode.AppendChild(nodExternalAuthentication);
            }

            return userNode;
        }

        /// <summary>
        /// Edits an existing element in place, so children not handled here keep their position and
        /// content. SMTPServerAddress, MailFromAddress, ConfirmationEmailTemplate,
        /// LostPasswordEmailTemplate and ExternalUsersDefaultAccountDurationDays must already exist
        /// as children, since their text is set without a null check. External authentications are
        /// not written by this method.
        /// </summary>
        public void UpdateNode(XmlNode nodUserManagement)
        {
            XmlDocument docApplication = nodUserManagement.OwnerDocument;
            // Tracks the last optional element kept so far, so that a newly created element goes
            // right after it and the order Address, Port, UserName, UserDomain, Login, SSL,
            // RequiresAuthentication is kept. Example: with no port element and a port of 587,
            // SMTPServerPort is inserted right after SMTPServerAddress. If the port is 0, lastnode
            // stays on the address and a new SMTPServerUserName goes there instead.
            XmlNode lastnode;

            XmlNode nodSMTPServerAddress = nodUserManagement.SelectSingleNode("SMTPServerAddress");
            nodSMTPServerAddress.InnerText = smtpServerAddress;
            lastnode = nodSMTPServerAddress;

            var nodSMTPServerPort = nodUserManagement.SelectSingleNode("SMTPServerPort");
            if (smtpServerPort > 0)
            {
                if (nodSMTPServerPort == null)
                {
                    nodSMTPServerPort = docApplication.CreateElement("SMTPServerPort");
                    nodUserManagement.InsertAfter(nodSMTPServerPort, lastnode);
                }
                nodSMTPServerPort.InnerText = smtpServerPort.ToString();
                lastnode = nodSMTPServerPort;
            }
            else if (nodSMTPServerPort != null)
            {
                // A port of 0 or less removes an existing element, matching CreateNode, which
                // would not write one.
                nodUserManagement.RemoveChild(nodSMTPServerPort);
            }


            var nodSMTPServerUserName = nodUserManagement.SelectSingleNode("SMTPServerUserName");
            if (smtpServerUserName.Length > 0)
            {
                if (nodSMTPServerUserName == null)
                {
                    nodSMTPServerUserName = docApplication.CreateElement("SMTPServerUserName");
                    nodUserManagement.InsertAfter(nodSMTPServerUserName, lastnode);
                }
                nodSMTPServerUserName.InnerText =smtpServerUserName;
                lastnode = nodSMTPServerUserName;     
            }
            else if (nodSMTPServerUserName != null)
            {
                nodUserManagement.RemoveChild(nodSMTPServerUserName); 
            }
            
            var nodSMTPServerUserDomain = nodUserManagement.SelectSingleNode("SMTPServerUserDomain");
            if (smtpServerUserDomain.Length > 0)
            {
                if (nodSMTPServerUserDomain == null)
                {
                    nodSMTPServerUserDomain = docApplication.CreateElement("SMTPServerUserDomain");
                    nodUserManagement.InsertAfter(nodSMTPServerUserDomain, lastnode);
                }
                nodSMTPServerUserDomain.InnerText = smtpServerUserDomain;
                lastnode = nodSMTPServerUserDomain;
            }
            else if (nodSMTPServerUserDomain != null)
            {
                nodUserManagement.RemoveChild(nodSMTPServerUserDomain);
            }
                
            var nodSMTPServerLogin = nodUserManagement.SelectSingleNode("SMTPServerLogin");
            if (smtpServerPassword.Length > 0)
            {
                if (nodSMTPServerLogin == null)
                {
                    nodSMTPServerLogin = docApplication.CreateElement("SMTPServerLogin");
                    nodUserManagement.InsertAfter(nodSMTPServerLogin, lastnode);
                }
                nodSMTPServerLogin.InnerText = smtpServerPassword;
                lastnode = nodSMTPServerLogin;
            }
            else if (nodSMTPServerLogin != null)
            {
                nodUserManagement.RemoveChild(nodSMTPServerLogin);
            }
            
            var nodSMTPEnableSSL = nodUserManagement.SelectSingleNode("SMTPEnableSSL");
            if (enableSSL)
            {
                if (nodSMTPEnableSSL == null)
                {
                    nodSMTPEnableSSL = docApplication.CreateElement("SMTPEnableSSL");
                    nodUserManagement.InsertAfter(nodSMTPEnableSSL, lastnode);
                }
                nodSMTPEnableSSL.InnerText = "true";
                lastnode = nodSMTPEnableSSL;
            }
            else if (nodSMTPEnableSSL != null)
            {
                nodUserManagement.RemoveChild(nodSMTPEnableSSL);
            }


            var nodSMTPServerRequiresAuthentication = nodUserManagement.SelectSingleNode("SMTPServerRequiresAuthentication");
            if (smtpServerRequiresAuthentication)
            {
                if (nodSMTPServerRequiresAuthentication == null)
                {
                    nodSMTPServerRequiresAuthentication = docApplication.CreateElement("SMTPServerRequiresAuthentication");
                    nodUserManagement.InsertAfter(nodSMTPServerRequiresAuthentication, lastnode);
                }
                nodSMTPServerRequiresAuthentication.InnerText = "true";
                lastnode = nodSMTPServerRequiresAuthentication;
            }
            else if (nodSMTPServerRequiresAuthentication != null)
            {
                nodUserManagement.RemoveChild(nodSMTPServerRequiresAuthentication);
            }


            XmlNode nodMailFromAddress = nodUserManagement.SelectSingleNode("MailFromAddress");
            nodMailFromAddress.InnerText =mailFromAddress;
            lastnode = nodMailFromAddress;

            XmlNode nodConfirmationEmailTemplate = nodUserManagement.SelectSingleNode("ConfirmationEmailTemplate");
            nodConfirmationEmailTemplate.InnerText=confirmationEmailTemplate;
            lastnode = nodConfirmationEmailTemplate;

            XmlNode nodlostPasswordEmailTemplate = nodUserManagement.SelectSingleNode("LostPasswordEmailTemplate");
            nodlostPasswordEmailTemplate.InnerText=lostPasswordEmailTemplate;
            lastnode = nodlostPasswordEmailTemplate;

            XmlNode nodExternalUserAccountDefaultDurationDays = nodUserManagement.SelectSingleNode("ExternalUsersDefaultAccountDurationDays");
            nodExternalUserAccountDefaultDurationDays.InnerText = externalUserAccountDefaultDurationDays.ToString();
            lastnode = nodExternalUserAccountDefaultDurationDays;
        }

        /// <summary>
        /// Setters store the value unchanged and always raise PropertyChanged, even when the new
        /// value equals the old one.
        /// </summary>
        public string SmtpServerAddress
        {
            get { return smtpServerAddress; }
            set { smtpServerAddress = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerAddress))); }
        }

        public int SmtpServerPort {
            get { return smtpServerPort; }
            set { smtpServerPort = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerPort))); }
        }

        public string SmtpServerUserDomain
        {
            get { return smtpServerUserDomain; }
            set { smtpServerUserDomain = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerUserDomain))); }
        }

        public string SmtpServerUsername
        {
            get { return smtpServerUserName; }
            set { smtpServerUserName = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerUsername))); }
        }

        public string SmtpServerPassword {
            get { return smtpServerPassword; }
            set { smtpServerPassword = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerPassword))); }
        }

        public bool SmtpServerRequiresAuthentication {
            get { return smtpServerRequiresAuthentication; }
            set { smtpServerRequiresAuthentication = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SmtpServerRequiresAuthentication))); }
        }

        public bool EnableSSL {
            get { return enableSSL; }
            set { enableSSL = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EnableSSL))); }
        }

        public string ConfirmationEmailTemplate {
            get { return confirmationEmailTemplate; }
            set { confirmationEmailTemplate = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConfirmationEmailTemplate))); }
        }

        public string LostPasswordEmailTemplate
        {
            get { return lostPasswordEmailTemplate; }
            set { lostPasswordEmailTemplate = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LostPasswordEmailTemplate))); }
        }

        public string MailFromAddress {
            get { return mailFromAddress; }
            set { mailFromAddress = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MailFromAddress))); }
        }

        public int ExternalUserAccountDefaultDurationDays
        {
            get { return externalUserAccountDefaultDurationDays; }
            set { externalUserAccountDefaultDurationDays = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ExternalUserAccountDefaultDurationDays))); }
        }

        /// <summary>
        /// Backing store for ExternalAuthentications; null until the XML constructor finds an
        /// ExternalAuthentication element or the public setter assigns a list.
        /// </summary>
        private List<OAuth2Authentication> externalAuthentications { get; set; }
        public List<OAuth2Authentication> ExternalAuthentications { get { return externalAuthentications; } set { externalAuthentications = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ExternalAuthentications))); } }
        /// <summary>
        /// Read-only, so the errors collected by the XML constructor stay with this instance.
        /// </summary>
        public Errors Errors { get { return errors; } }
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
