/*
 * Builds one security pre-check from an XML element: a named function with a block message, an
 * optional priority, and comma-separated filter and exception group names. The group names are
 * exposed both as raw strings and as parsed, de-duplicated lists. A function that starts with
 * "BasementCall:" is also resolved to a BasementCallConfiguration against the owning document.
 * Parse failures are recorded in Errors rather than thrown.
 */
using Silver.Core;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Silver.Configuration
{
    [Serializable()]
    public class BusinessEntitySecurityPreCheck
    {
        public BusinessEntitySecurityPreCheck() { }
        /// <summary>
        /// name, function and blockMessage are required. A missing one throws and is recorded in
        /// Errors, and every later attribute is skipped, leaving those fields at their defaults.
        /// </summary>
        public BusinessEntitySecurityPreCheck(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                try
                {
                    this.name = nodConfig.Attributes["name"].Value;
                    this.function = nodConfig.Attributes["function"].Value;
                    this.blockMessage = nodConfig.Attributes["blockMessage"].Value;

                    // This runs before the optional attributes are read, so the call is resolved
                    // even when a later attribute, such as a non-numeric priority, fails.
                    if (this.function.StartsWith("BasementCall:")) this.functionBasementCall = BasementCallConfiguration.GetBasementCallConfiguration(null, this.function, nodConfig.OwnerDocument);

                    if (nodConfig.Attributes["action"] != null) this.action = nodConfig.Attributes["action"].Value; 
                    if (nodConfig.Attributes["basementDomain"] != null) this.domain = nodConfig.Attributes["basementDomain"].Value;
                    if (nodConfig.Attributes["basementDomainIdentifier"] != null) this.identifier = nodConfig.Attributes["basementDomainIdentifier"].Value;
                    if (nodConfig.Attributes["crudMethod"] != null) this.crudMethod = nodConfig.Attributes["crudMethod"].Value;
                    // Int32.Parse throws on text such as "high" or an empty value. The error is
                    // caught, and filterGroups and exceptionGroups are then left empty.
                    if (nodConfig.Attributes["priority"] != null) this.priority = Int32.Parse(nodConfig.Attributes["priority"].Value);
                    if (nodConfig.Attributes["filterGroups"] != null) this.filterGroups = nodConfig.Attributes["filterGroups"].Value;
                    if (nodConfig.Attributes["exceptionGroups"] != null) this.exceptionGroups = nodConfig.Attributes["exceptionGroups"].Value;
                }
                catch (Exception ex)
                {
                    this.errors.Add(new Error("Error reading BusinessEntitySecurityPreCheck: " + ex.Message));
                }
            }
            else
            {
                this.errors.Add(new Error("BusinessEntitySecurityPreCheck not found."));
            }
        }

        #region ConfigMembers
        private string name = "";
        private string domain = "";
        private string identifier = "";
        private string function = "";
        private BasementCallConfiguration functionBasementCall = null;
        private string blockMessage = "";
        private string action = "";
        private string crudMethod = "Retrieve";
        private string filterGroups = "";
        private string exceptionGroups = "";
        /// <summary>
        /// Without a priority attribute the pre-check keeps Int32.MaxValue, the largest possible
        /// int.
        /// </summary>
        private int priority = Int32.MaxValue;
        #endregion

        #region Members
        /// <summary>
        /// Caches for FilterGroupList and ExceptionGroupList; each is null until its property is
        /// first read.
        /// </summary>
        private List<string> filterGroupList = null;
        private List<string> exceptionGroupList = null;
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

        public string Function
        {
            get { return function; }
            set { function = value; }
        }

        /// <summary>
        /// Read-only. It is set only by the XML constructor when function starts with
        /// "BasementCall:", and is otherwise null.
        /// </summary>
        public BasementCallConfiguration FunctionBasementCall
        {
            get { return functionBasementCall; }
        }

        public string Action
        {
            get { return action; }
            set { action = value; }
        }


        public string Blockmessage
        {
            get { return blockMessage; }
            set { blockMessage = value; }
        }

        public string CrudMethod
        {
            get { return crudMethod; }
            set { crudMethod = value; }
        }

        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public string FilterGroups
        {
            get { return filterGroups; }
            set { filterGroups = value; }
        }

            public string ExceptionGroups
        {
            get { return exceptionGroups; }
            set { exceptionGroups = value; }
        }

        public System.Collections.Generic.List<string> FilterGroupList
        {
            get
            {
                // The list is built once from filterGroups and then reused, so setting
                // FilterGroups afterwards does not rebuild it.
                if (this.filterGroupList == null)
                {
                    this.filterGroupList = new System.Collections.Generic.List<string>();
                    foreach (string s in this.filterGroups.Split(','))
                    {
                        // Entries are trimmed, blanks are dropped and each name is kept once, in
                        // first-seen order: " a, b,,a " gives ["a", "b"]. An empty filterGroups
                        // gives an empty list.
                        if (s.Trim().Length > 0) if (!this.filterGroupList.Contains(s.Trim())) this.filterGroupList.Add(s.Trim());
                    }
                }

                return this.filterGroupList;
            }
        }

        public System.Collections.Generic.List<string> ExceptionGroupList
        {
            get
            {
                // Built once from exceptionGroups, with the same trim, skip-blank and de-duplicate
                // rules as FilterGroupList.
                if (this.exceptionGroupList == null)
                {
                    this.exceptionGroupList = new System.Collections.Generic.List<string>();
                    foreach (string s in this.exceptionGroups.Split(','))
                    {
                        if (s.Trim().Length > 0) if (!this.exceptionGroupList.Contains(s.Trim())) this.exceptionGroupList.Add(s.Trim());
                    }
                }

                return this.exceptionGroupList;
            }
        }
        #endregion
    }
}
