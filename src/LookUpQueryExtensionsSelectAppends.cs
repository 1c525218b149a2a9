/*
 * A named list type for selected column entries, kept in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace Silver.Configuration
{
    [Serializable]
    public class LookUpQueryExtensionsSelectAppends : List<LookUpQueryExtensionsSelectAppend>
    {
    }
}
