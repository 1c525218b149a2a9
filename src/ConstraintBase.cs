/*
 * Holds one constraint: a property name, an operator, a value and a data type. It can be filled
 * from a ConstraintEditModel or from an XML configuration node. Neither constructor throws; a null
 * source adds a "not found" error, and any exception while reading adds an "Error reading" error,
 * both formatted with ClassName. Only the XML path can resolve a BasementCall value, which is
 * exposed through the read-only PropertyValueBasementCall. The basement domain fields start as
 * empty strings and keep that value when the source leaves them out.
 */
using System;
using System.Xml;
using Silver.Core.Extensions;
using Silver.Core;
using Silver.Models.SilverModels;
using Silver.Models.EditModel.CopyAction;

namespace Silver.Configuration
{
    public class ConstraintBase
    {
        #region Members
        private string propertyName;
        private SilverParameter propertyNameParameter;
        private string _operator;
        private string propertyValue;
        private string dataType;
        private SilverParameter propertyValueParameter;
        /// <summary>
        /// Stays null unless the XML constructor sees a value beginning with "BasementCall:"; no
        /// setter exists, so nothing else assigns it.
        /// </summary>
        private BasementCallConfiguration propertyValueBasementCall = null;
        /// <summary>
        /// Created with the object so both constructors can append to it; the Errors setter can
        /// swap in another list.
        /// </summary>
        private Errors errors = new Errors();
        /// <summary>
        /// These start empty, and the constructors only overwrite them with non-null values, so
        /// they stay non-null unless a setter assigns null.
        /// </summary>
        private string basementDomain = "";
        private string basementDomainIdentifier = "";
        #endregion

        public ConstraintBase() { }

        public ConstraintBase(ConstraintEditModel constraintEditModel)
        {
            if (constraintEditModel != null)
            {
                // If an exception is thrown partway through, the fields already assigned keep
                // their values and later ones stay at their defaults; the message is stored, not
                // rethrown.
                try
                {
                    propertyName = constraintEditModel.PropertyName;
                    _operator = constraintEditModel.Operator;
                    propertyValue = constraintEditModel.PropertyValue;
                    dataType = constraintEditModel.DataType;

                    // A null domain or identifier on the edit model leaves the empty-string
                    // default in place.
                    if (constraintEditModel.BasementDomain != null) basementDomain = constraintEditModel.BasementDomain;
                    if (constraintEditModel.BasementDomainIdentifier != null) basementDomainIdentifier = constraintEditModel.BasementDomainIdentifier;

                    propertyValueParameter = constraintEditModel.PropertyValueParameter;
                    propertyNameParameter = constraintEditModel.PropertyParameter;
                }
                catch (Exception e)
                {
                    errors.Add(new Error(string.Format("Error reading {0}: {1}", ClassName, e.Message)));
                }
            }
            else
            {
                errors.Add(new Error(string.Format("{0} not found", ClassName)));
            }
        }

        public ConstraintBase(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // These four attributes are read without null checks, so a missing one throws
                    // NullReferenceException, which the catch turns into an error entry; a node
                    // lacking dataType, for example, ends with propertyName, _operator and
                    // propertyValue set and dataType null.
                    propertyName = nodConfig.Attributes["propertyName"].Value;
                    _operator = nodConfig.Attributes["operator"].Value;
                    propertyValue = nodConfig.Attributes["propertyValue"].Value;
                    dataType = nodConfig.Attributes["dataType"].Value;

                    // The raw "BasementCall:..." text is still kept in propertyValue; the call
                    // configuration is resolved within the node's owning XmlDocument.
                    if (propertyValue.StartsWith("BasementCall:")) propertyValueBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, propertyValue, nodConfig.OwnerDocument);

                    // Optional attributes are checked before reading, so their absence is not an
                    // error.
                    if (nodConfig.Attributes["basementDomain"] != null) basementDomain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null) basementDomainIdentifier = nodConfig.Attributes["basementDomainIdentifier"].Value;

                    propertyValueParameter = nodConfig.TryParse<SilverParameter>("PropertyValueParameter", null);
                    propertyNameParameter = nodConfig.TryParse<SilverParameter>("PropertyParameter", null);
                }
                catch (Exception e)
                {
                    errors.Add(new Error(string.Format("Error reading {0}: {1}", ClassName, e.Message)));
                }
            }
            else
            {
                errors.Add(new Error(string.Format("{0} not found", ClassName)));
            }
        }

        #region Properties

        /// <summary>
        /// Virtual so derived types can report their own name in error messages; because the
        /// constructors read it, an override takes effect even while the base constructor runs.
        /// </summary>
        public virtual string ClassName
        {
            get
            {
                return "ConstraintBase";
            }
        }

        public Errors Errors
        {
            get
            {
                return errors;
            }
            set
            {
                errors = value;
            }
        }

        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        public BasementCallConfiguration PropertyValueBasementCall
        {
            get { return propertyValueBasementCall; }
        }

        public SilverParameter PropertyValueParameter
        {
            get { return propertyValueParameter; }
            set { propertyValueParameter = value; }
        }

        public SilverParameter PropertyNameParameter
        {
            get { return propertyNameParameter; }
            set { propertyNameParameter = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string PropertyValue
        {
            get { return propertyValue; }
            set { propertyValue = value; }
        }

        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public string BasementDomain
        {
            get { return basementDomain; }
            set { basementDomain = value; }
        }

        public string BasementDomainIdentifier
        {
            get { return basementDomainIdentifier; }
            set { basementDomainIdentifier = value; }
        }

        #endregion
    }
}
