/*
 * Builds one extended method of a trigger from an XML element. methodName and the notification,
 * error-display and domain settings come from attributes, while SuccessMessage and FailureMessage
 * are child elements read via InnerText. Every setting is optional and there is no Errors
 * collection or try, so the field defaults apply to anything absent.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTriggerExtendedMethod
    {
        public BusinessEntityTriggerExtendedMethod() { }
        public BusinessEntityTriggerExtendedMethod(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {

              
                // Without a methodName attribute the name stays the empty string from its
                // initializer.
                if (nodConfig.Attributes["methodName"] != null) this.methodName = nodConfig.Attributes["methodName"].Value;

                // Only "true", in any letter case, turns a flag on; any other text leaves it
                // false.
                if (nodConfig.Attributes["showUserNotifications"] != null) this.showUserNotifications = (nodConfig.Attributes["showUserNotifications"].Value.ToLower() == "true");
                if (nodConfig.Attributes["showUserErrors"] != null) this.showUserErrors = (nodConfig.Attributes["showUserErrors"].Value.ToLower() == "true");
                if (nodConfig.SelectSingleNode("SuccessMessage") != null) this.successMessage = nodConfig.SelectSingleNode("SuccessMessage").InnerText;
                if (nodConfig.SelectSingleNode("FailureMessage") != null) this.failureMessage = nodConfig.SelectSingleNode("FailureMessage").InnerText;
                if (nodConfig.Attributes["basementDomain"] != null) this.domain = nodConfig.Attributes["basementDomain"].Value;                
                if (nodConfig.Attributes["basementDomainIdentifier"] != null) this.identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

            }
        }

        #region Members        
        private string methodName = "";
        private string successMessage = "";
        private string failureMessage = "";

        private string domain = "";
        private string identifier = "";

        private bool showUserNotifications = false;
        private bool showUserErrors = false;
        #endregion

        #region Members
        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }

        /// <summary>
        /// The display flags and messages have no setter, so only the XML constructor can change
        /// them from their defaults.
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
        /// Returns the value read from basementDomainIdentifier.
        /// </summary>
        public string DomainIdentifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        #endregion
    }
}
