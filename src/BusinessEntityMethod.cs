/*
 * Reads a business entity method from XML. It takes the name, an optional display name, flags for
 * where the method may be invoked from, a batch execution flag, the Parameters/Parameter list, a
 * pre-validation section and a Domain section. BusinessEntityMethodDomains then reads that Domain
 * section, using only its ESERepository child. Both constructors catch read failures and record
 * them as errors instead of throwing.
 */
using System.Configuration;
using System.Xml;
using Silver.Core;
using Silver.Configuration.ESERepository;

namespace Silver.Configuration
{
    #region "BusinessEntityMethod"
    [System.Serializable()]
    public class BusinessEntityMethod
    {
        /// <summary>
        /// uiName stays null when the attribute is absent; unlike BusinessEntityExternalReport, it
        /// does not fall back to the name.
        /// </summary>
        private string name;
        private string uiName;
        /// <summary>
        /// preValidationResult and isCommon are never read from XML; they change only through their
        /// setters.
        /// </summary>
        private bool preValidationResult;
        private BusinessEntityMethodParameters parameters;
        private BusinessEntityPreValidation preValidation;
        private BusinessEntityMethodDomains domains;

        /// <summary>
        /// Invocation flags default to false and become true only for the text "true" in any letter
        /// case.
        /// </summary>
        private bool allowFromMainList = false;
        private bool allowFromLinkedList = false;
        private bool allowFromEditor = false;
        private bool allowBatchExecution = false;

        private Core.Errors errors = new Core.Errors();

        private bool isCommon = false;

        public BusinessEntityMethod()
        {
        }
        public BusinessEntityMethod(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // An exception anywhere in this block leaves the later members unset, so
                // parameters, preValidation and domains may then be null.
                try
                {
                    this.name = nodConfig.Attributes["name"].Value;
                    if (nodConfig.Attributes["uiName"] != null)
                        this.uiName = nodConfig.Attributes["uiName"].Value;
                    if (nodConfig.Attributes["allowFromMainList"] != null)
                        this.allowFromMainList = (nodConfig.Attributes["allowFromMainList"].Value.ToLower() == "true");
                    if (nodConfig.Attributes["allowFromLinkedList"] != null)
                        this.allowFromLinkedList = (nodConfig.Attributes["allowFromLinkedList"].Value.ToLower() == "true");
                    if (nodConfig.Attributes["allowFromEditor"] != null) 
                        this.allowFromEditor = (nodConfig.Attributes["allowFromEditor"].Value.ToLower() == "true");
                    if (nodConfig.Attributes["allowBatchExecution"] != null)
                        this.allowBatchExecution = (nodConfig.Attributes["allowBatchExecution"].Value.ToLower() == "true");
                    XmlNodeList parmNodes = nodConfig.SelectNodes("Parameters/Parameter");
                    // A fresh list is made even when no Parameter elements exist, so after a
                    // successful read Parameters is empty rather than null.
                    this.parameters = new BusinessEntityMethodParameters();
                    foreach (XmlNode parmNode in parmNodes)
                    {
                        this.parameters.Add(new BusinessEntityMethodParameter(parmNode));
                    }
                    // The PreValidation and Domain children are optional. When one is missing,
                    // null is passed to its constructor, and BusinessEntityMethodDomains then
                    // keeps ESERepository null.
                    this.preValidation = new BusinessEntityPreValidation(nodConfig.SelectSingleNode("PreValidation"));
                    this.domains = new BusinessEntityMethodDomains(nodConfig.SelectSingleNode("Domain"));
                }
                catch (System.Exception ex)
                {
                    errors.Add(new Core.Error("Error reading BusinessEntityMethod_node: " + ex.Message));
                }
            }
            else
            {
                // A null node leaves every member at its default, including null parameters,
                // preValidation and domains.
                errors.Add(new Core.Error("BusinessEntityMethod not found."));
            }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string UiName
        {
            get { return uiName; }
            set { uiName = value; }
        }
        public bool PreValidationResult
        {
            get { return preValidationResult; }
            set { preValidationResult = value; }
        }
        public BusinessEntityMethodParameters Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        public BusinessEntityPreValidation PreValidation
        {
            get { return preValidation; }
            set { preValidation = value; }
        }

        public BusinessEntityMethodDomains Domains
        {
            get { return domains; }
            set { domains = value; }
        }

        /// <summary>
        /// The four Allow flags have no setters, so they come only from the XML constructor.
        /// </summary>
        public bool AllowFromMainList
        {
            get { return allowFromMainList; }
        }
        public bool AllowFromLinkedList
        {
            get { return allowFromLinkedList; }
        }
        public bool AllowFromEditor
        {
            get { return allowFromEditor; }
        }
        public bool AllowBatchExecution
        {
            get { return allowBatchExecution; }
        }

        public bool IsCommon
        {
            get { return isCommon;  }
            set { isCommon = value; }
        }
    }
    #endregion //"BusinessEntityMethod"

    [System.Serializable()]
    public class BusinessEntityMethodDomains
    {
        /// <summary>
        /// Null until an ESERepository child is found under the Domain node.
        /// </summary>
        private BusinessEntityMethodDomain domainESERepository;
        private Core.Errors errors = new Core.Errors();

        public BusinessEntityMethodDomains()
        {
        }
        /// <summary>
        /// With a null node nothing is read, and, unlike BusinessEntityMethod, no error is
        /// recorded.
        /// </summary>
        public BusinessEntityMethodDomains(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    if (nodConfig.SelectSingleNode("ESERepository") != null)
                    {
                        this.domainESERepository = new BusinessEntityMethodDomain(nodConfig.SelectSingleNode("ESERepository"));
                    }
                }
                catch (System.Exception ex)
                {
                    errors.Add(new Core.Error("Error reading BusinessEntityMethodDomain_node: " + ex.Message));
                }
            }
        }


        public BusinessEntityMethodDomain ESERepository
        {
            get { return this.domainESERepository; }
            set { this.domainESERepository = value; }
        }

        public Core.Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }

}
