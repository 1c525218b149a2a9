/*
 * Builds one validation from an XML element. name, buttonState and errorMessage are required
 * attributes whose absence is recorded in Errors, and each Parameters/Parameter child becomes a
 * BusinessEntityValidationParameter. The parameter list is read after the try, so it is filled
 * even when a required attribute is missing.
 */
using Silver.Core;
using System;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntityValidation
    {
        public BusinessEntityValidation() { }
        public BusinessEntityValidation(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // A missing attribute throws here. Fields assigned before it keep their
                    // values, and the rest are left null.
                    this.name = nodConfig.Attributes["name"].Value;
                    this.buttonState = nodConfig.Attributes["buttonState"].Value;
                    this.errorMessage = nodConfig.Attributes["errorMessage"].Value;
                }
                catch(Exception ex)
                {
                    this.errors.Add(new Error("Error reading BusinessEntityValidation: " + ex.Message));
                }

                // Parameter problems stay in each parameter's own Errors and are not copied into
                // this validation's Errors.
                XmlNodeList nodParameters = nodConfig.SelectNodes("Parameters/Parameter");

                // Created for every non-null node, so Parameters is an empty list when there are
                // no Parameter children. Through the parameterless constructor or a null node it
                // stays null.
                this.parameters = new BusinessEntityValidationParameters();

                foreach (XmlNode nod in nodParameters)
                {
                   BusinessEntityValidationParameter parameter = new BusinessEntityValidationParameter(nod);
                   this.parameters.Add(parameter);                    
                }
                
            }
            else
            {
                this.errors.Add(new Error("BusinessEntityValidation not found."));
            }
        }

        #region Members        
        private string name;
        private string buttonState;
        private string errorMessage;
        /// <summary>
        /// Not set by the XML constructor; it starts false and changes only through the
        /// PreValidationResult setter.
        /// </summary>
        private bool preValidationResult;
        private BusinessEntityValidationParameters parameters;
        #endregion

        #region Members
        private Silver.Core.Errors errors = new Silver.Core.Errors();
        
            public Silver.Core.Errors Errors
        {
            get { return this.errors; }
            set { this.errors = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string ButtonState
        {
            get { return buttonState; }
            set { buttonState = value; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        public bool PreValidationResult
        {
        get { return preValidationResult; }
            set { preValidationResult = value; }
        }
        public BusinessEntityValidationParameters Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        #endregion
    }
}
