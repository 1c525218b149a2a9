#region Using Directives
using System;
using System.ComponentModel;
using Silver.Cache.Interfaces;
using System.Collections.Generic;
using Silver.Core;
using System.Xml.Serialization;
#endregion

namespace Silver.Configuration
{
	/// <summary>
	/// Summary description for BusinessObjectConfigurations.
	/// </summary>
    [Serializable]
    [DataObject(true)]
    public class BusinessObjectConfigurations : List<BusinessObjectConfiguration>
    {
        #region Constructors and Destructors

        public BusinessObjectConfigurations() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Select method for data-bound controls. Returns this list itself, so edits to the result
        /// change the collection.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<BusinessObjectConfiguration> GetConfigurations()
        {
            return this;
        }
        /// <summary>
        /// Hides List.Add when called through this type. A configuration is added unless an entry
        /// with the same name and Domain is already there.
        /// </summary>
        public void Add(BusinessObjectConfiguration boc)
        {
            List<BusinessObjectConfiguration> boc1 = this.FindAll(new Predicate<BusinessObjectConfiguration>(p => p.Name == boc.Name));
            if(boc1.Count == 0)
            {
                base.Add(boc);
            }
            if (boc1.Count > 0)
            {
                var boc2 = boc1.Find(new Predicate<BusinessObjectConfiguration>(p => p.Domain == boc.Domain));
                if (boc2 == null)
                {
                    base.Add(boc);
                }
            }
        }
		#endregion
	}
}
