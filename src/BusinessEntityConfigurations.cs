/*
 * Exposes a serializable list of BusinessEntityConfiguration entries as a data-source object. Its
 * default select method returns the list itself, so callers see the live contents rather than a
 * copy.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Silver.Configuration
{
    [System.Serializable()]
    [DataObject(true)]
    public class BusinessEntityConfigurations : List<BusinessEntityConfiguration>
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<BusinessEntityConfiguration> GetConfigurations()
        {
            return this;
        }
    }
}
