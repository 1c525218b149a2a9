/*
 * A serializable list of ISilverBusinessRulesConfiguration entries that adds no members of its
 * own.
 */
using System;
using System.Collections.Generic;
using Silver.Rules.Interfaces;

namespace Silver.Configuration
{
    [Serializable()]
    public class SilverBusinessRulesConfigurationList : List<ISilverBusinessRulesConfiguration>
    {
    }
}
