/*
 * List of business entity configurations that a data-binding designer can use, with GetEntities
 * returning the list itself as the selection.
 */
using System;
using System.Collections.Generic;
using Silver.Core;
using System.ComponentModel;

namespace Silver.Configuration
{
    [Serializable]
    [DataObject(true)]
    public class SilverBusinessEntityConfigurations : List<SilverBusinessEntityConfiguration>
    {
        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<SilverBusinessEntityConfiguration> GetEntities()
        {
            // The instance itself is returned, so callers change this collection directly.
            return this;
        }
    }
}
