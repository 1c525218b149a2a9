/*
 * Collects the per-domain settings of a business entity list. It holds one
 * BusinessEntityListConfiguration each for the ESERepository, ESE, OleDB and OData namespaces, and
 * each is replaced only when its matching child element is present. The constructor then scans the
 * OleDB and ESE where-appends for in and notin operators that name a lookup, and loads each such
 * LookUp from the same document. Read failures are caught and recorded in Errors rather than
 * thrown. SetAppends and QueryExtensionsOrderByAppends let callers visit or gather appends across
 * domains.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Silver.Configuration.ESE;
using Silver.Configuration.ESERepository;
using Silver.Configuration.OData;
using Silver.Configuration.OleDB;
using Silver.Core;
using Silver.Core.Interfaces;

namespace Silver.Configuration
{
    [System.Serializable()]
    public class BusinessEntityListDomains : IBusinessEntityListDomains
    {
        /// <summary>
        /// Each domain starts as an empty instance, so the domain properties return an object even
        /// when the matching child element is missing.
        /// </summary>
        private Silver.Configuration.ESERepository.BusinessEntityListConfiguration eSERepository = new Silver.Configuration.ESERepository.BusinessEntityListConfiguration();
        private Silver.Configuration.ESE.BusinessEntityListConfiguration ese = new Silver.Configuration.ESE.BusinessEntityListConfiguration();
        private Silver.Configuration.OleDB.BusinessEntityListConfiguration oleDB = new Silver.Configuration.OleDB.BusinessEntityListConfiguration();
        private Silver.Configuration.OData.BusinessEntityListConfiguration oData = new Silver.Configuration.OData.BusinessEntityListConfiguration();
        /// <summary>
        /// Filled only by the XML constructor, one entry per qualifying append. A lookup named by
        /// two appends is therefore added twice.
        /// </summary>
        private List<LookUpConfiguration> inLookUpConfigurations = new List<LookUpConfiguration>();

        private Core.Errors errors = new Core.Errors();

        public BusinessEntityListDomains()
        {
        }
        public BusinessEntityListDomains(XmlNode nodConfig)
        {
            if (nodConfig != null)
            {
                // Domains are read in the order ESERepository, ESE, OleDB, OData. An exception
                // stops reading the later domains and leaves them at their defaults, but the
                // lookup scan below still runs because it has its own try block.
                try 
	            {	        
                    if (nodConfig.SelectSingleNode("ESERepository") != null) 
                    {
                        this.eSERepository = new Silver.Configuration.ESERepository.BusinessEntityListConfiguration(nodConfig.SelectSingleNode("ESERepository"));
                    }
                    if (nodConfig.SelectSingleNode("ESE") != null)
                    {
                        this.ese = new Silver.Configuration.ESE.BusinessEntityListConfiguration(nodConfig.SelectSingleNode("ESE"));
                    }
                    if (nodConfig.SelectSingleNode("OleDB") != null)
                    {
                        this.oleDB = new Silver.Configuration.OleDB.BusinessEntityListConfiguration(nodConfig.SelectSingleNode("OleDB"));
                    }
                    if (nodConfig.SelectSingleNode("OData") != null)
                    {
                        this.oData = new Silver.Configuration.OData.BusinessEntityListConfiguration(nodConfig.SelectSingleNode("OData"));
                    }
	            }
	            catch (Exception ex)
	            {
	                errors.Add(new Core.Error("Error reading BusinessEntityListDomain_node: " + ex.Message));
	            }
                try
                {
                    // If SolutionSettings/SolutionName is missing, the NullReferenceException ends
                    // the whole scan and is recorded as an error.
                    string applicationName = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("SolutionSettings/SolutionName").InnerText;
                    foreach (var item in this.OleDB.QueryExtensions.Where.Appends)
                    {
                        LookUpConfiguration lookUpConfiguration = null;
                        // Operator matching ignores case, so "IN" and "NotIn" both qualify, while
                        // an empty InLookUp skips the append. For example, NotIn with InLookUp
                        // "Countries" searches LookUps/LookUp[@name='Countries'] under the
                        // document root and adds the result only if it is not null.
                        if ((item.Operator.ToLower() == "in" || item.Operator.ToLower() == "notin") && item.InLookUp.Length > 0)
                        {
                            var lookUpNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + item.InLookUp + "']");
                            if (lookUpNode != null)
                            {
                                lookUpConfiguration = LookUpConfiguration.GetLookUpConfiguration(applicationName, item.InLookUp, lookUpNode);
                                if (lookUpConfiguration != null)
                                    this.inLookUpConfigurations.Add(lookUpConfiguration);
                            }
                        }
                    }
                    // ESE appends are scanned after all OleDB ones, so OleDB lookups come first in
                    // InLookUpConfigurations; ESERepository and OData where-appends are not
                    // scanned.
                    foreach (var item in this.ESE.QueryExtensions.Where.Appends)
                    {
                        LookUpConfiguration lookUpConfiguration = null;
                        if ((item.Operator.ToLower() == "in" || item.Operator.ToLower() == "notin") && item.InLookUp.Length > 0)
                        {
                            var lookUpNode = nodConfig.OwnerDocument.DocumentElement.SelectSingleNode("LookUps/LookUp[@name='" + item.InLookUp + "']");
                            if (lookUpNode != null)
                            {
                                lookUpConfiguration = LookUpConfiguration.GetLookUpConfiguration(applicationName, item.InLookUp, lookUpNode);
                                if (lookUpConfiguration != null)
                                    this.inLookUpConfigurations.Add(lookUpConfiguration);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(new Core.Error("Error reading additional lookupconfigurations: " + ex.Message));
                }
            }
            else
            {
                errors.Add(new Core.Error("BusinessEntityListDomain not found."));
            }
        }

        /// <summary>
        /// Applies the action to every where-append of all four domains, in the order
        /// ESERepository, ESE, OleDB, OData. A domain whose Appends list is null is skipped.
        /// </summary>
        public void SetAppends(Action<IBusinessEntityListQueryExtensionsWhereAppend> action)
        {
            if (this.ESERepository.QueryExtensions.Where.Appends != null)
                this.ESERepository.QueryExtensions.Where.Appends.ForEach(a => action(a));
            if (this.ESE.QueryExtensions.Where.Appends != null)
                this.ESE.QueryExtensions.Where.Appends.ForEach(a => action(a));
            if (this.OleDB.QueryExtensions.Where.Appends != null)
                this.OleDB.QueryExtensions.Where.Appends.ForEach(a => action(a));
            if (this.OData.QueryExtensions.Where.Appends != null)
                this.OData.QueryExtensions.Where.Appends.ForEach(a => action(a));
        }
        /// <summary>
        /// The order-by overload visits ESE, OleDB and OData only, in that order; ESERepository is
        /// not visited.
        /// </summary>
        public void SetAppends(Action<IBusinessEntityListQueryExtensionsOrderByAppend> action)
        {
            if (this.ESE.QueryExtensions.OrderBy.Appends != null)
                this.ESE.QueryExtensions.OrderBy.Appends.ForEach(a => action(a));
            if (this.OleDB.QueryExtensions.OrderBy.Appends != null)
                this.OleDB.QueryExtensions.OrderBy.Appends.ForEach(a => action(a));
            if (this.OData.QueryExtensions.OrderBy.Appends!= null)
                this.OData.QueryExtensions.OrderBy.Appends.ForEach(a => action(a));
        }

        public Silver.Configuration.ESERepository.BusinessEntityListConfiguration ESERepository
        {
            get { return eSERepository; }
            set { eSERepository = value; }
        }
        public Silver.Configuration.ESE.BusinessEntityListConfiguration ESE
        {
            get { return ese; }
            set { ese = value; }
        }
        public Silver.Configuration.OleDB.BusinessEntityListConfiguration OleDB
        {
            get { return oleDB; }
            set { oleDB = value; }
        }
        public Silver.Configuration.OData.BusinessEntityListConfiguration OData
        {
            get { return oData; }
            set { oData = value; }
        }

        public List<LookUpConfiguration> InLookUpConfigurations
        {
            get { return inLookUpConfigurations; }
        }

        /// <summary>
        /// Builds a new list on every read by concatenating the OleDB, ESE and OData order-by
        /// appends, in that order, which differs from the order SetAppends uses. Adding to the
        /// result does not change the domains.
        /// </summary>
        public List<IBusinessEntityListQueryExtensionsOrderByAppend> QueryExtensionsOrderByAppends
        {
            get {
                List<IBusinessEntityListQueryExtensionsOrderByAppend> orderByAppends = new List<IBusinessEntityListQueryExtensionsOrderByAppend>();
                orderByAppends.AddRange(oleDB.QueryExtensions.OrderBy.Appends);
                orderByAppends.AddRange(ese.QueryExtensions.OrderBy.Appends);
                orderByAppends.AddRange(oData.QueryExtensions.OrderBy.Appends);
                return orderByAppends;
            }
        }

        /// <summary>
        /// Holds the read errors recorded by the XML constructor; the setter replaces the whole
        /// list.
        /// </summary>
        public Core.Errors Errors
        {
            get { return errors; }
            set { errors = value; }
        }
    }
}
