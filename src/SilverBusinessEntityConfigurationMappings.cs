/*
 * Ordered list of business entity mappings with no behaviour of its own.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
    public class SilverBusinessEntityConfigurationMappings : List<SilverBusinessEntityConfigurationMapping>
    {
        public SilverBusinessEntityConfigurationMappings()
        {
        }
    }
}
