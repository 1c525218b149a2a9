/*
 * Holds a report's security settings and moves them between an XML Security element and this
 * object. The settings either inherit from a business entity or carry their own method, domain and
 * identifier. The constructor reads the element, and EnrichConfiguration resolves the basement
 * call only for settings that are not inherited. CreateNode writes a fresh element and
 * UpdateAttributes edits an existing one in place. Both writers use one fixed attribute order and
 * leave out any string attribute whose value is empty, but always write businessEntityInheritance.
 */
using System;
using System.Xml;

namespace Silver.Configuration
{
    public class ReportSecurity : SecurityConfiguration
    {
        private bool businessEntityInheritance = false;
        /// <summary>
        /// Empty rather than null so the writers can test Length; it is set from XML only when
        /// inheritance is on, otherwise only through the property.
        /// </summary>
        private string businessEntitySecurity = "";

        /// <summary>
        /// Method, Domain and Identifier start as empty strings because the writers call Length on
        /// them and the base fields would otherwise be null; ReadNode leaves domain and identifier
        /// at these values when their attributes are absent.
        /// </summary>
        public ReportSecurity()
        {
            Method = "";
            Domain = "";
            Identifier = "";
        }
        public ReportSecurity(XmlNode nodConfig) : this()
        {
            if (nodConfig != null)
            {
                // The businessEntityInheritance attribute must exist or this throws; true in any
                // casing counts, so "True" yields true and anything else yields false.
                businessEntityInheritance = nodConfig.Attributes["businessEntityInheritance"].Value.ToLower() == "true";

                // Inherited settings read only businessEntitySecurity, which must then exist; own
                // settings are read only when a method attribute is present, since ReadNode
                // requires it.
                if (businessEntityInheritance)
                {
                    businessEntitySecurity = nodConfig.Attributes["businessEntitySecurity"].Value;
                }
                else
                {
                    if (nodConfig.Attributes["method"] != null)
                    {
                        ReadNode(nodConfig);
                    }
                }
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base method rather than overriding it, and a call
        /// through a SecurityConfiguration reference runs the base version; with inheritance on,
        /// MethodBasementCall stays null.
        /// </summary>
        public new void EnrichConfiguration(IConfigurationEnricher configurationEnricher)
        {
            if (!businessEntityInheritance)
            {
                base.EnrichConfiguration(configurationEnricher);
            }
        }

        /// <summary>
        /// The returned element is created by docConfig but not attached to it, so the caller must
        /// insert it.
        /// </summary>
        public new XmlNode CreateNode(XmlDocument docConfig)
        {
            XmlElement elSecurity = docConfig.CreateElement("Security");

            XmlAttribute atInheritance = docConfig.CreateAttribute("businessEntityInheritance");
            atInheritance.Value = (businessEntityInheritance ? "true" : "false");
            elSecurity.Attributes.Append(atInheritance);

            if (businessEntitySecurity.Length > 0)
            {
                XmlAttribute atBusinessEntitySecurity = docConfig.CreateAttribute("businessEntitySecurity");
                atBusinessEntitySecurity.Value = businessEntitySecurity;
                elSecurity.Attributes.Append(atBusinessEntitySecurity);
            }

            if (Method.Length > 0)
            {
                XmlAttribute atMethod = docConfig.CreateAttribute("method");
                atMethod.Value = Method;
                elSecurity.Attributes.Append(atMethod);
            }
            if (Domain.Length > 0)
            {
                XmlAttribute atDomain = docConfig.CreateAttribute("domain");
                atDomain.Value = Domain;
                elSecurity.Attributes.Append(atDomain);
            }
            if (Identifier.Length > 0)
            {
                XmlAttribute atIdentifier = docConfig.CreateAttribute("identifier");
                atIdentifier.Value = Identifier;
                elSecurity.Attributes.Append(atIdentifier);
            }

            return elSecurity;
        }
        public new void UpdateAttributes(XmlNode nodConfig)
        {
            // atLast tracks the last attribute kept in the fixed order, so a missing attribute is
            // inserted right after its predecessor; with only businessEntityInheritance and
            // identifier present and Method set to "x", method lands between them, and removed
            // attributes don't move atLast.
            XmlDocument doc = nodConfig.OwnerDocument;
            XmlAttribute atLast = null;

            // The businessEntityInheritance attribute must already exist on the node, otherwise
            // this throws.
            XmlAttribute atInheritance = nodConfig.Attributes["businessEntityInheritance"];
            atInheritance.Value = (businessEntityInheritance ? "true" : "false");
            atLast = atInheritance;

            XmlAttribute atBusinessEntitySecurity = nodConfig.Attributes["businessEntitySecurity"];
            if (businessEntitySecurity.Length > 0)
            {
                if (atBusinessEntitySecurity == null)
                {
                    atBusinessEntitySecurity = doc.CreateAttribute("businessEntitySecurity");
                    nodConfig.Attributes.InsertAfter(atBusinessEntitySecurity, atLast);
                }

                atBusinessEntitySecurity.Value = businessEntitySecurity;
                atLast = atBusinessEntitySecurity;
            }
            else
            {
                // An empty value removes the attribute, matching CreateNode, which never writes
                // empty ones.
                if (atBusinessEntitySecurity != null)
                {
                    nodConfig.Attributes.Remove(atBusinessEntitySecurity);
                }
            }

            XmlAttribute atMethod = nodConfig.Attributes["method"];
            if (this.Method.Length > 0)
            {
                if (atMethod == null)
                {
                    atMethod = doc.CreateAttribute("method");
                    nodConfig.Attributes.InsertAfter(atMethod, atLast);
                }

                atMethod.Value = this.Method;
                atLast = atMethod;
            }
            else
            {
                if (atMethod != null)
                {
                    nodConfig.Attributes.Remove(atMethod);
                }
            }

            XmlAttribute atDomain = nodConfig.Attributes["domain"];
            if (this.Domain.Length > 0)
            {
                if (atDomain == null)
                {
                    atDomain = doc.CreateAttribute("domain");
                    nodConfig.Attributes.InsertAfter(atDomain, atLast);
                }

                atDomain.Value = this.Domain;
                atLast = atDomain;
            }
            else
            {
                if (atDomain != null)
                {
                    nodConfig.Attributes.Remove(atDomain);
                }
            }

            XmlAttribute atIdentifier = nodConfig.Attributes["identifier"];
            if (this.Identifier.Length > 0)
            {
                if (atIdentifier == null)
                {
                    atIdentifier = doc.CreateAttribute("identifier");
                    nodConfig.Attributes.InsertAfter(atIdentifier, atLast);
                }

                atIdentifier.Value = this.Identifier;
                atLast = atIdentifier;
            }
            else
            {
                if (atIdentifier != null)
                {
                    nodConfig.Attributes.Remove(atIdentifier);
                }
            }
        }

        public bool BusinessEntityInheritance
        {
            get { return businessEntityInheritance; }
            set { businessEntityInheritance = value; }
        }

        public string BusinessEntitySecurity
        {
            get { return businessEntitySecurity; }
            set { businessEntitySecurity = value; }
        }
    }
}
