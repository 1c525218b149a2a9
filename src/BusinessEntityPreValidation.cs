/*
 * Builds a pre-validation rule from XML: a type attribute plus the Validation elements under its
 * Validations child, each turned into a BusinessEntityValidation.
 */
using System;
using System.Xml;
using Silver.Core;
#pragma warning disable 1591

namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityPreValidation
    {
        #region Properties

        string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }
        BusinessEntityValidations validations = new BusinessEntityValidations();

        public BusinessEntityValidations Validations
        {
            get { return validations; }
            set { validations = value; }
        }

        Errors errors = new Errors();

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityPreValidation() { }

        /// <summary>
        /// A null node leaves the defaults in place and, unlike a missing type attribute, records
        /// no error.
        /// </summary>
        public BusinessEntityPreValidation(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // If type is missing, the access throws and the error is recorded. Reading
                    // still continues, because the validations loop sits outside the try.
                    type = nodConfig.Attributes["type"].Value;
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BusinessControllerExtendedMethod_node: " + ex.Message));

                }



                XmlNodeList nodList = nodConfig.SelectNodes("Validations/Validation");

                // Replaces the initializer's collection, so the result holds only this node's
                // Validation elements, in document order.
                validations = new BusinessEntityValidations();
                foreach (XmlNode nod in nodList)
                {
                    BusinessEntityValidation val = new BusinessEntityValidation(nod);
                    validations.Add(val);

                }



            }



        }
        #endregion
    }
}
