/*
 * Reads one method parameter from an XML element into a serializable object: a property name, the
 * new value to give it, and an optional basement domain and identifier. When the new value begins
 * with "BasementCall:", the constructor also builds a BasementCallConfiguration from the same XML
 * document. Reading problems are recorded in Errors and do not escape the constructor.
 * BusinessEntityMethodParameters is a plain list of these parameters.
 */
using System;
using System.Xml;
using Silver.Core;
using System.Collections.Generic;


#pragma warning disable 1591
namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityMethodParameter
    {
        #region Properties

        string propertyName;

        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }
        string newPropertyValue;

        public string NewPropertyValue
        {
            get { return newPropertyValue; }
            set { newPropertyValue = value; }
        }
        /// <summary>
        /// Stays null unless newPropertyValue starts with "BasementCall:". It has no setter, so
        /// only the XML constructor fills it.
        /// </summary>
        BasementCallConfiguration newPropertyValueBasementCall = null;

        public BasementCallConfiguration NewPropertyValueBasementCall
        {
            get { return newPropertyValueBasementCall; }
        }
        string domain = "";

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }
        string identifier = "";

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        Errors errors = new Errors();

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityMethodParameter() { }

        /// <summary>
        /// A null node records an error and leaves every field at its default.
        /// </summary>
        public BusinessEntityMethodParameter(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // Both attributes are required. If either is missing, the Value access throws,
                    // the catch below records the message, and the optional attributes after it
                    // are not read.
                    propertyName = nodConfig.Attributes["propertyName"].Value;
                    newPropertyValue = nodConfig.Attributes["newPropertyValue"].Value;

                    // The check is case-sensitive. The full value, prefix included, is passed on
                    // together with the owner document.
                    if (newPropertyValue.StartsWith("BasementCall:"))
                        newPropertyValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, newPropertyValue, nodConfig.OwnerDocument);

                   
                    if (nodConfig.Attributes["basementDomain"] != null)
                        domain = nodConfig.Attributes["basementDomain"].Value;


                   
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null)
                        identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;




                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BusinessEntityMethodParameter_node: " + ex.Message));
                }

            }
            else
            {
                errors.Add(new Error("BusinessEntityMethodParameter not found."));

            }
        }
        #endregion
    }

    [Serializable]
    public class BusinessEntityMethodParameters : List<BusinessEntityMethodParameter>
    {
        public BusinessEntityMethodParameters()
        {
        }

    }
}
