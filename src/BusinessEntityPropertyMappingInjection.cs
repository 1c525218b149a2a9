/*
 * Describes an injection for a property mapping. It holds a class name, method name and return
 * type read from optional attributes. It also holds the Parameter child elements, each turned into
 * a name, value and type triple. Both constructors report a null node through Errors instead of
 * throwing, and absent attributes simply stay null.
 */
using System;
using System.Xml;
using Silver.Core;
#pragma warning disable 1591

namespace Silver.Configuration
{
    [Serializable]
    public class BusinessEntityPropertyMappingInjection
    {
        #region Properties

        string className;

        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }
        string methodName;

        public string MethodName
        {
            get { return methodName; }
            set { methodName = value; }
        }
        string returnType;

        public string ReturnType
        {
            get { return returnType; }
            set { returnType = value; }
        }
        /// <summary>
        /// Null until the XML constructor runs with a non-null node. After that it is a list, empty
        /// when there are no Parameter children.
        /// </summary>
        BusinessEntityPropertyMappingInjectionParameters parameters;

        public BusinessEntityPropertyMappingInjectionParameters Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        Errors errors = new Errors();

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityPropertyMappingInjection() { }

        public BusinessEntityPropertyMappingInjection(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    // All three attributes are optional, so a missing one leaves its field null
                    // instead of reaching the catch.
                    if (nodConfig.Attributes["className"] != null)
                        className = nodConfig.Attributes["className"].Value;
                    if (nodConfig.Attributes["methodName"] != null)
                        methodName = nodConfig.Attributes["methodName"].Value;
                    if (nodConfig.Attributes["returnType"] != null)
                        returnType = nodConfig.Attributes["returnType"].Value;

                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BusinessEntityPropert: " + ex.Message));
                }

                // Only direct Parameter children are read. They are added in document order after
                // a fresh collection replaces any previous one.
                XmlNodeList nodList = nodConfig.SelectNodes("Parameter");

                parameters = new BusinessEntityPropertyMappingInjectionParameters();
                foreach (XmlNode nod in nodList)
                {
                    parameters.Add(new BusinessEntityPropertyMappingInjectionParameter(nod));
                }
            }
            else
            {
                // With a null node, parameters is not created, so Parameters returns null in this
                // case.
                errors.Add(new Error("BusinessEntityProperty not found."));
            }
        }
        #endregion
    }
    /// <summary>
    /// One injection argument. Name, value and type are kept as raw strings, and value is not
    /// converted according to type.
    /// </summary>
    [Serializable]
    public class BusinessEntityPropertyMappingInjectionParameter
    {
        #region Properties

        string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Because this field is named value, the setter below must write this.value: a bare value
        /// there would mean the setter's implicit parameter.
        /// </summary>
        string value;

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        Errors errors = new Errors();

        public Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }

        #endregion
        #region Constructors
        public BusinessEntityPropertyMappingInjectionParameter() {  }

        /// <summary>
        /// Each attribute is optional and left null when absent. A null node records an error
        /// instead.
        /// </summary>
        public BusinessEntityPropertyMappingInjectionParameter(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    if (nodConfig.Attributes["name"] != null)
                        name = nodConfig.Attributes["name"].Value;
                    if (nodConfig.Attributes["value"] != null)
                        value = nodConfig.Attributes["value"].Value;
                    if (nodConfig.Attributes["type"] != null)
                        type = nodConfig.Attributes["type"].Value;

                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading BusinessEntityProperty: " + ex.Message));
                }

            }
            else
            {
                errors.Add(new Error("BusinessEntityProperty not found."));
            }
        }
        #endregion
    }
}
