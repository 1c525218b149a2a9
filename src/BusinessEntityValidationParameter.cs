/*
 * Builds one validation parameter from an XML element, taking a required name and value plus
 * optional domain attributes. Either name or value may start with "BasementCall:" and is then
 * resolved to a BasementCallConfiguration against the owning document. Failures are recorded in
 * Errors, while a null node records no error and leaves every field at its default.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityValidationParameter
    {
        public BusinessEntityValidationParameter() { }
        public BusinessEntityValidationParameter(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // Steps run in order. If value is missing, name and nameBasementCall are
                    // already set, the throw is recorded in Errors and the domain attributes are
                    // skipped.
                    this.name = nodConfig.Attributes["name"].Value;
                    if (this.name.StartsWith("BasementCall:")) this.nameBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.name, nodConfig.OwnerDocument);
                    this.value = nodConfig.Attributes["value"].Value;
                    // Each resolution runs only when its own text has the prefix, so a parameter
                    // can have a resolved name, a resolved value, both or neither.
                    if (this.value.StartsWith("BasementCall:")) this.valueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.value, nodConfig.OwnerDocument);

                    if (nodConfig.Attributes["basementDomain"] != null) this.domain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null) this.identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                }
                catch (Exception ex)
                {
                    this.errors.Add(new Error("Error reading BusinessEntityValidationParameter: " + ex.Message));
                }
            }
        }

        #region Members        
        private string name;
        private BasementCallConfiguration nameBasementCall = null;
        private string value;
        private BasementCallConfiguration valueBasementCall = null;

        private string domain = "";
        private string identifier = "";

        /// <summary>
        /// Not filled by the constructor; it starts false and changes only through
        /// ValidationResult.
        /// </summary>
        private bool validationResult;
        #endregion

        #region Members
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Read-only; null unless name started with "BasementCall:".
        /// </summary>
        public BasementCallConfiguration NameBasementCall
        {
            get { return nameBasementCall; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

         /// <summary>
         /// Read-only; null unless value started with "BasementCall:".
         /// </summary>
         public BasementCallConfiguration ValueBasementCall
        {
            get { return valueBasementCall; }
        }

         public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public bool ValidationResult
        {
            get { return validationResult; }
            set { validationResult = value; }
        }

        private Silver.Core.Errors errors = new Silver.Core.Errors();
          
        public Silver.Core.Errors Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }

       


        #endregion
    }
}
