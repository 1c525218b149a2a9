/*
 * Builds a URL from a base path and a list of name/value parameters read from XML. A base path of
 * the form identifier:path is resolved against an ESERepository element with that identifier in
 * the same XML document, which is why the constructor keeps the configuration node. ConstructedUrl
 * joins the resolved base path and the parameters into a query string on each read.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Silver.Core;


namespace Silver.Configuration
{
    [Serializable]
    public class UrlConstruction
    {
        private string basePath = "";
        private string target = "";
        private UrlConstructionParameters parameters = new UrlConstructionParameters();
        /// <summary>
        /// Not serialized, so a deserialized instance has no node for the BasePath setter to look
        /// up repositories with.
        /// </summary>
        [NonSerialized]
        private XmlNode configNode;

        private Errors errors = new Errors(); 

        public UrlConstruction()
        {
        }

        public UrlConstruction(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // Stored before BasePath is assigned below, because the setter reads
                // configNode.OwnerDocument whenever the value contains a colon after its first
                // character.
                configNode = nodConfig;

                // Any exception while reading, such as a repository element without a basePath
                // attribute, is recorded in Errors and stops further reading; parameters already
                // added stay in the list.
                try
                {

                    if (nodConfig.Attributes["basePath"] != null)
                        BasePath = (string)nodConfig.Attributes["basePath"].Value;
                    if (nodConfig.Attributes["target"] != null)
                        target = (string)nodConfig.Attributes["target"].Value;

                    XmlNodeList nodParameters = nodConfig.SelectNodes("Parameter");
                    foreach (XmlNode nod in nodParameters)
                    {
                        parameters.Add(new UrlConstructionParameter(nod));
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading UrlConstruction: " + ex.Message));
                }
            }
        }

        public Errors Errors
        {
            set { this.errors = (Errors)value; }
            get { return (Errors)this.errors; }

        }

        public string BasePath
        {
            set
            {

                // A colon at position 0, or no colon at all, stores the value unchanged. Example:
                // "docs:reports/a.pdf" looks up ESERepository[@identifier='docs']. If that
                // repository's basePath is "/files", the result is "/files/reports/a.pdf"; if no
                // such repository exists, the value is stored unchanged.
                if (value.IndexOf(":") > 0)
                {

                    string repID = value.Substring(0, value.IndexOf(":"));
                    string pth = value.Replace(repID + ":", "");

                    // The lookup starts at the document's root element, so the repository must sit
                    // at Domains/ESERepositoryDomains under the root of the document that owns
                    // configNode.
                    XmlNode eseRep = configNode.OwnerDocument.DocumentElement.SelectSingleNode("Domains/ESERepositoryDomains/ESERepository[@identifier='" + repID + "']");

                    if (eseRep != null)
                    {
                        basePath = eseRep.Attributes["basePath"].Value + "/" + pth;

                    }
                    else
                    {
                        basePath = value;
                    }
                }
                else
                {
                    basePath = value;
                }

            }
            get
            {
                return basePath;
            }
        }
        public string Target
        {
            set { this.target = (string)value; }
            get { return (string)this.target; }
        }
        public UrlConstructionParameters Parameters
        {
            set { this.parameters = (UrlConstructionParameters)value; }
            get { return (UrlConstructionParameters)this.parameters; }
        }
        /// <summary>
        /// Example: basePath "p" with parameters a=1 and b=" 2 " gives "p?a=1&amp;b=2". Values are
        /// trimmed but not URL-encoded, a parameter without a value gives "name=", and with no
        /// parameters the result is basePath alone.
        /// </summary>
        public string ConstructedUrl
        {
            get
            {
                    // pCount picks the separator: "?" before the first parameter and "&" before
                    // each later one.
                    int pCount = 0;
                    string myUrl = basePath;
                    foreach (UrlConstructionParameter myPar in parameters)
                    {
                        pCount++;
                        if (pCount == 1)
                            myUrl += "?";
                        else myUrl += "&";
                        myUrl += myPar.Name + "=" + myPar.Value?.Trim();
                    }
                return myUrl;
            }
        }

    }
    [Serializable]
    public class UrlConstructionParameter
    {
        private string name;
        private string value;

        private Errors errors = new Errors(); 

        public UrlConstructionParameter()
        {
        }

        /// <summary>
        /// name is assigned before value. When only the value attribute is missing, the name is
        /// kept, Value stays null, and the failure is recorded in Errors instead of thrown.
        /// </summary>
        public UrlConstructionParameter(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {

                name = (string)nodConfig.Attributes["name"].Value;
                value = (string)nodConfig.Attributes["value"].Value;
            }
                catch (Exception ex)
                {
                    errors.Add(new Error("Error reading UrlConstructionParameter: " + ex.Message));
                }
            }
        }

        public string Name
        {
            set { this.name = (string)value; }
            get { return (string)this.name; }
        }

        public Errors Errors
        {
            set { this.errors = (Errors)value; }
            get { return (Errors)this.errors; }
        }

        public string Value
        {
            set { this.value = (string)value; }
            get { return (string)this.value; }
        }
    }

    [Serializable]
    public class UrlConstructionParameters : List<UrlConstructionParameter>
    {
        public UrlConstructionParameters()
        {
        }
    }
}
