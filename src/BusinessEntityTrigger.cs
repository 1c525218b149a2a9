/*
 * Builds one trigger from an XML element. The type and crudAction attributes are mapped to enum
 * values and the boolean attributes to flags. The EmailRecipients/EmailRecipient and
 * ExtendedMethods/ExtendedMethod child elements become their own objects through those classes'
 * constructors. Unlike the security classes there is no try and no Errors collection, so an
 * exception from a child constructor reaches the caller. Every attribute is optional, and a null
 * node leaves all fields at their initializers.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityTrigger
    {
        public BusinessEntityTrigger() { }
        /// <summary>
        /// All attributes and both child lists are read regardless of type. A Notification trigger
        /// can therefore still carry extended methods, and an ExtendedMethod trigger can carry
        /// email recipients.
        /// </summary>
        public BusinessEntityTrigger(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {


                if (nodConfig.Attributes["type"] != null)
                {
                    // Matching is case-insensitive, so "Notification" maps to Notification. An
                    // unrecognised value sets None, the same as a missing attribute.
                    switch (nodConfig.Attributes["type"].Value.ToLower())
                    {
                        case "notification":
                            this.type = BusinessEntityTriggerTypes.Notification;
                            break;
                        case "extendedmethod":
                            this.type = BusinessEntityTriggerTypes.ExtendedMethod;
                            break;
                        default:
                            this.type = BusinessEntityTriggerTypes.None;
                            break;
                    }
                }

                if (nodConfig.Attributes["crudAction"] != null)
                {
                    // Case-insensitive as above: "UPDATE" gives Update, and unknown text such as
                    // "save" gives None.
                    switch (nodConfig.Attributes["crudAction"].Value.ToLower())
                    {
                        case "create":
                            this.crudAction = BusinessEntityTriggerCrudAction.Create;
                            break;
                        case "retrieve":
                            this.crudAction = BusinessEntityTriggerCrudAction.Retrieve;
                            break;
                        case "update":
                            this.crudAction = BusinessEntityTriggerCrudAction.Update;
                            break;
                        case "delete":
                            this.crudAction = BusinessEntityTriggerCrudAction.Delete;
                            break;
                        default:
                            this.crudAction = BusinessEntityTriggerCrudAction.None;
                            break;
                    }
                }

                if (nodConfig.Attributes["sendEmail"] != null)
                {
                    // Only the text "true", in any letter case, sets the flag; "yes" or "1" leave
                    // it false.
                    this.sendEmail = (nodConfig.Attributes["sendEmail"].Value.ToLower() == "true"
                    ? true
                    : false);
                }

                if (nodConfig.Attributes["executeAlways"] != null)
                {
                    this.executeAlways = (nodConfig.Attributes["executeAlways"].Value.ToLower() == "true"
                    ? true
                    : false);
                }

                // basePath and businessController are copied verbatim, with no trimming or
                // validation.
                if (nodConfig.Attributes["basePath"] != null)
                {
                    this.basePath = nodConfig.Attributes["basePath"].Value;
                }

                if (nodConfig.Attributes["businessController"] != null)
                {
                    this.businessController = nodConfig.Attributes["businessController"].Value;
                }

                // doNotIgnore follows the same rule: only "true", in any case, sets it.
                if (nodConfig.Attributes["doNotIgnore"] != null)
                {
                    this.doNotIgnore = (nodConfig.Attributes["doNotIgnore"].Value.ToLower() == "true"
                        ? true
                        : false);
                }



                // The XPath is relative to this trigger element, so only recipients under its own
                // EmailRecipients child are read, in document order. With none the list stays
                // empty, not null.
                foreach (XmlNode nod in nodConfig.SelectNodes("EmailRecipients/EmailRecipient"))
                {
                    BusinessEntityTriggerEmailRecipient recipient = new BusinessEntityTriggerEmailRecipient(nod);
                    this.emailRecipients.Add(recipient);
                }

                // Uses the same relative lookup for ExtendedMethods/ExtendedMethod; each node
                // becomes one BusinessEntityTriggerExtendedMethod, in document order.
                foreach (XmlNode nod in nodConfig.SelectNodes("ExtendedMethods/ExtendedMethod"))
                {
                    BusinessEntityTriggerExtendedMethod extendedMethod = new BusinessEntityTriggerExtendedMethod(nod);
                    this.extendedMethods.Add(extendedMethod);
                }

            }
        }

        #region Members        
        /// <summary>
        /// These defaults are kept when the element omits the matching attribute or the node is
        /// null. type and crudAction start as None.
        /// </summary>
        private bool sendEmail = false;
        private bool executeAlways = false;
        private string basePath = "";
        private string businessController = "";
        private bool doNotIgnore = false;
        private BusinessEntityTriggerTypes type = BusinessEntityTriggerTypes.None;
        private BusinessEntityTriggerCrudAction crudAction = BusinessEntityTriggerCrudAction.None;
        private BusinessEntityTriggerEmailRecipients emailRecipients = new BusinessEntityTriggerEmailRecipients();
        private BusinessEntityTriggerExtendedMethods extendedMethods = new BusinessEntityTriggerExtendedMethods();
        #endregion

        #region Members
        public BusinessEntityTriggerCrudAction CrudAction
        {
            get { return crudAction; }
            set { crudAction = value; }
        }

        public BusinessEntityTriggerTypes Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool ExecuteAlways
        {
            get { return executeAlways; }
            set { executeAlways = value; }
        }

        public bool SendEmail
        {
            get { return sendEmail; }
            set { sendEmail = value; }
        }

        public bool DoNotIgnore
        {
            get { return doNotIgnore; }
            set { doNotIgnore = value; }
        }

        public string BasePath
        {
            get { return basePath; }
            set { basePath = value; }
        }

        public string BusinessController
        {
            get { return businessController; }
            set { businessController = value; }
        }

        public BusinessEntityTriggerEmailRecipients EmailRecipients
        {
            get { return emailRecipients; }
            set { emailRecipients = value; }
        }

        public BusinessEntityTriggerExtendedMethods ExtendedMethods
        {
            get { return extendedMethods; }
            set { extendedMethods = value; }
        }
        #endregion
    }
}
