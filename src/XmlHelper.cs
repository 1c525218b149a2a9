using System.Xml;

namespace Silver.Configuration
{
	/// <summary>
	/// Helps to write XML structures from scratch or by updating atributes and elements
    /// of an existing structure.
	/// </summary>
	public class XmlHelper
	{
		/// <summary>
		/// nodConfig stays null when the document constructor is used. Every member except the
		/// constructors then throws, because all of them append to or search nodConfig.
		/// </summary>
		XmlDocument docConfig = null;
		XmlNode nodConfig = null;
		/// <summary>
		/// refAttribute and refElement remember the last node written, so that the next new
		/// attribute or element created by the three-argument Update methods is inserted right
		/// after it. A run of calls therefore keeps the order of the calls.
		/// </summary>
		XmlAttribute refAttribute = null;
		XmlNode refElement = null;

		public XmlHelper(XmlDocument docConfig)
		{
			this.docConfig = docConfig;
		}

		/// <summary>
		/// The node must belong to a document, because new attributes and elements are created
		/// through its OwnerDocument.
		/// </summary>
		public XmlHelper(XmlNode nodConfig) 
		{
			this.docConfig = nodConfig.OwnerDocument;
			this.nodConfig = nodConfig;
		}

		public void AppendAttribute(XmlAttribute xmlAttribute)
		{ 
			if (xmlAttribute != null) nodConfig.Attributes.Append(xmlAttribute);
		 
		}

        /// <summary>
        /// value must not be null, because ToString is called on it. An existing attribute of the
        /// same name is replaced, since XmlAttributeCollection.Append replaces by name.
        /// </summary>
        public void CreateAttribute(string name, object value)
        {
            XmlAttribute xmlAttribute = docConfig.CreateAttribute(name);
            xmlAttribute.Value = value.ToString();
            nodConfig.Attributes.Append(xmlAttribute);
        }

		/// <summary>
		/// The attribute must already exist, otherwise this throws. It also becomes the insertion
		/// point for the next created attribute.
		/// </summary>
		public void UpdateAttribute(string name, object value)
		{
			nodConfig.Attributes[name].Value = value.ToString();
			refAttribute = nodConfig.Attributes[name];
		}

        /// <summary>
        /// Updates (or creates) an attribute
        /// </summary>
        /// <param name="name">The name of the attribute</param>
        /// <param name="value">The new value</param>
        /// <param name="deleteAttribute">Indicates if the attribute should be deleted.</param>
        public void UpdateAttribute(string name, object value, bool deleteAttribute)
        {
           
            XmlAttribute xmlAttribute;
            
            xmlAttribute = nodConfig.Attributes[name];

            // With no earlier reference the first new attribute is prepended. Later ones follow
            // the previous one. Deleting the reference clears it.
            if (!deleteAttribute)
            {
                if (xmlAttribute == null)
                {
                    xmlAttribute = docConfig.CreateAttribute(name);
                    if (refAttribute == null)
                        nodConfig.Attributes.Prepend(xmlAttribute);
                    else
                        nodConfig.Attributes.InsertAfter(xmlAttribute, refAttribute);
                }
                xmlAttribute.Value = value.ToString();
                refAttribute = xmlAttribute;
            }
            else
            {
                if (xmlAttribute != null)
                {
                    nodConfig.Attributes.Remove(xmlAttribute);
                    if (xmlAttribute == refAttribute) refAttribute = null;
                }
            }
        }

        public void AppendElement(XmlElement xmlElement)
		{
			if (xmlElement !=  null) nodConfig.AppendChild(xmlElement);
		}

        public XmlElement CreateElement(string name)
        {
            XmlElement xmlElement = docConfig.CreateElement(name);
            nodConfig.AppendChild(xmlElement);
            return xmlElement;
        }

        public void CreateElement(string name, object value)
        {
            XmlElement xmlElement = docConfig.CreateElement(name);
            xmlElement.InnerText = value.ToString();
            nodConfig.AppendChild(xmlElement);
        }

		/// <summary>
		/// name is an XPath expression evaluated relative to nodConfig. The element must exist,
		/// otherwise this throws.
		/// </summary>
		public void UpdateElement(string name, object value)
		{
			nodConfig.SelectSingleNode(name).InnerText = value.ToString();
			refElement = nodConfig.SelectSingleNode(name);
		}

        /// <summary>
        /// Updates (or creates) an element
        /// </summary>
        /// <param name="name">The name of the element</param>
        /// <param name="value">The new value</param>
        /// <param name="deleteElement">Indicates if the element should be deleted.</param>
        public void UpdateElement(string name, object value, bool deleteElement)
        {
            XmlNode xmlElement;

            xmlElement = nodConfig.SelectSingleNode(name);
            // The ordering matches the attribute version: the first new element is prepended,
            // later ones follow the last element written or updated, unless it was deleted.
            if (!deleteElement)
            {
                if (xmlElement == null)
                {
                    xmlElement = docConfig.CreateElement(name);
                    if (refElement == null)
                        nodConfig.PrependChild(xmlElement);
                    else
                        nodConfig.InsertAfter(xmlElement, refElement);
                }

                xmlElement.InnerText = value.ToString();
                refElement = xmlElement;
            }
            else
            {
                if (xmlElement != null)
                {
                    nodConfig.RemoveChild(xmlElement);
                    if (xmlElement == refElement) refElement = null;
                }
            }
        }

    }
}
